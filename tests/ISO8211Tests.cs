using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galdara.ISO8211;
using Xunit;

namespace Galdara.Tests
{
    public class ISO8211Tests
    {
        static ISO8211SubfieldFormat Sub(string label, iso8211SubfieldType type, iso8211AsciiDataFormat ascii, iso8211BinDataFormat bin, int length, ISO8211Converter converter)
        {
            return new ISO8211SubfieldFormat { Label = label, Length = length, SubFieldType = type, AsciiDataFormat = ascii, BinDataFormat = bin, Converter = converter };
        }

        static GeneralSubfield Value(string label, object value)
        {
            GeneralSubfield sub = new GeneralSubfield { Label = label };
            // Pattern order matters. The BI16 setter takes an int, so the short is widened first.
            if (value is int i) sub.SetI(ref i);
            else if (value is double r) sub.SetR(ref r);
            else if (value is short s) { int v = s; sub.SetBI16(ref v); }
            else { string a = (string)value; sub.SetA(ref a); }
            return sub;
        }

        [Fact]
        public void Writer_RecordsReadBackTheirValues()
        {
            ISO8211ConverterB lnam = new ISO8211ConverterB { foid_agen = "550" };
            ISO8211FieldFormat format = new ISO8211FieldFormat { DataStructCode = iso8211DataStructCode.vector, DataTypeCode = iso8211DataTypeCode.mixed_data_type, Name = "Test field", Tag = "TEST" };
            format.SubFieldFormatList.AddRange(new[]
            {
                Sub("NUMB", iso8211SubfieldType.fixedLength, iso8211AsciiDataFormat.I, iso8211BinDataFormat.b00, 5, new ISO8211ConverterI()),
                Sub("CODE", iso8211SubfieldType.fixedLength, iso8211AsciiDataFormat.A, iso8211BinDataFormat.b00, 4, new ISO8211ConverterA()),
                Sub("REAL", iso8211SubfieldType.fixedLength, iso8211AsciiDataFormat.R, iso8211BinDataFormat.b00, 8, new ISO8211ConverterR()),
                Sub("SHRT", iso8211SubfieldType.fixedLength, iso8211AsciiDataFormat.BI16, iso8211BinDataFormat.b22, 16, new ISO8211ConverterBI16()),
                Sub("LNAM", iso8211SubfieldType.fixedLength, iso8211AsciiDataFormat.B, iso8211BinDataFormat.b00, 64, lnam),
                Sub("NOTE", iso8211SubfieldType.variableLength, iso8211AsciiDataFormat.A, iso8211BinDataFormat.b00, 0, null),
                Sub("TAIL", iso8211SubfieldType.fixedLength, iso8211AsciiDataFormat.A, iso8211BinDataFormat.b00, 4, new ISO8211ConverterA()),
            });

            string path = Path.Combine(Cells.NewDir(), "TEST.000");
            using (ISO8211StreamWriter stream = new ISO8211StreamWriter(File.Create(path)))
            {
                // the short constructor, with the stream and structure set afterwards
                ISO8211Writer writer = new ISO8211Writer(0, 1) { StreamWriter = stream, ISO8211FieldFormatList = new ArrayList { format }, FileTitle = "TEST" };
                // With reuse on, data records after the first are written with leader identifier
                // 'R' and no directory of their own.
                writer.ReusingLeaderAndDirectory = true;
                // The DDR defines the fields and must be written before any record.
                Assert.True(writer.AddDDR());
                foreach (int n in new[] { -42, 7 })
                {
                    GeneralRecord record = new GeneralRecord();
                    GeneralField field = new GeneralField { Label = "TEST" };
                    field.SubfieldList.AddRange(new[] { Value("NUMB", n), Value("CODE", "AB"), Value("REAL", -1.5), Value("SHRT", (short)-200),
                        Value("LNAM", "550000000012300007"), Value("NOTE", "x"), Value("TAIL", "XYZW") });
                    record.FieldList.Add(field);
                    Assert.True(writer.AddRecord(record));
                }
            }

            List<List<object>> records = new List<List<object>>();
            using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
            {
                ISO8211RecordIterator it = new ISO8211RecordIterator(new ISO8211Reader(br, new Dictionary<string, ISO8211Converter>()));
                // DRNext moves past the current record and sets isDone after the last one.
                while (!it.ISO8211RecIterStructure.isDone)
                {
                    GeneralRecord record = new GeneralRecord();
                    Assert.True(it.GetRecord(record));
                    records.Add(record.FieldList.Single(f => f.Label == "TEST").SubfieldList.Select(s => s.Value).ToList());
                    Assert.True(it.DRNext());
                }
            }
            Assert.Equal(new object[] { -42, "AB  ", -1.5, -200, "550000000012300007", "", "XYZW" }, records[0]);
            Assert.Equal(7, records[1][0]);
            // the second record reuses the first one's leader and directory
            Assert.Equal(2, records.Count);
            // The first 5 bytes hold the DDR's length, so skipping them lands on the first data
            // record. Byte 6 of its leader is the ISO 8211 leader identifier.
            Assert.Equal('R', (char)File.ReadAllBytes(path).Skip(int.Parse(System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 5))).ElementAt(6));

            // The setter can be cleared after an initialiser has set it.
            ISO8211Writer plain = new ISO8211Writer(0, 1) { ReusingLeaderAndDirectory = true };
            plain.ReusingLeaderAndDirectory = false;
            Assert.False(plain.ReusingLeaderAndDirectory);
        }

        [Fact]
        public void Converters_ReadTheirOwnText()
        {
            GeneralSubfield sub = new GeneralSubfield();
            // Leading zeros are accepted.
            new ISO8211ConverterI().MakeFixedSubfield(3, "042".ToCharArray(), sub);
            Assert.Equal(42, sub.Value);
            // The low byte comes first: 0xFF38 read as signed 16-bit is -200.
            new ISO8211ConverterBI16().MakeFixedSubfield(16, new[] { (char)0x38, (char)0xFF }, sub);
            Assert.Equal(-200, sub.Value);
            int i = 0;
            // A subfield filled by the BI16 converter does not answer GetI.
            Assert.False(sub.GetI(ref i));

            ISO8211Field field = new ISO8211Field();
            field.AddData("AB\u001f");
            ISO8211Field copy = field.GetField();
            Assert.Equal("AB\u001f", new string(copy.CharData));
            Assert.Equal(3, copy.BinData.Length);
        }
    }
}
