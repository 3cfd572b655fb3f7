/*
 * Checks the two writers by reading their output back. An overlay built from a source cell's
 * records is written out and compared with the source field by field. A catalogue is written
 * beside a cell and two extra files, then walked record by record with the ISO 8211 iterator. The
 * dataset's CATD bounds are read back through the cell reader. A last test checks that each writer
 * step returns an error code of its own when it fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galdara.ISO8211;
using Galdara.S57Objects;
using Galdara.S57OverlayWriter;
using Xunit;

namespace Galdara.Tests
{
    public class WriterTests
    {
        [Fact]
        public void Overlay_WritesACellThatReadsBackTheSame()
        {
            S57Cell source = Cells.Read(Cells.Get("aligned", "SE4HOR01"));
            string outPath = Path.Combine(Cells.NewDir(), "SE4HOR01.000");
            // The overlay takes the source's lists as they are, so the written cell holds the same
            // records and numbers.
            S57Overlay overlay = new S57Overlay(outPath, "");
            overlay.MetaObjects = source.MetaObjects;
            overlay.S57IsolatedNodes = source.S57IsolatedNodes;
            overlay.S57IsolatedNodes3D = source.S57IsolatedNodes3D;
            overlay.S57ConnectedNodes = source.S57ConnectedNodes;
            overlay.S57Edges = source.S57Edges;
            overlay.S57Features = source.S57Features;
            // COMF and SOMF come from the source, so coordinates and depths are written with the
            // same scaling they were read with.
            overlay.Comf = source.GetCOMF();
            overlay.Somf = source.GetSOMF();
            overlay.WriteToS57File();

            S57Cell copy = Cells.Read(outPath);
            Assert.Equal(45000u, copy.GetCSCL());
            // Features are compared as sorted "RCID:OBJL:attributes" strings, so record order may
            // differ. A null attribute dictionary counts as empty on both sides.
            Assert.Equal(source.S57Features.Select(f => f.RCID + ":" + f.OBJL + ":" + string.Join(",", f.AttrDictionary ?? new System.Collections.Generic.Dictionary<uint, string>())).OrderBy(s => s),
                copy.S57Features.Select(f => f.RCID + ":" + f.OBJL + ":" + string.Join(",", f.AttrDictionary ?? new System.Collections.Generic.Dictionary<uint, string>())).OrderBy(s => s));
            Assert.Equal(source.S57Features.Single(f => f.RCID == 1).EdgeRCIDs, copy.S57Features.Single(f => f.RCID == 1).EdgeRCIDs);
            Assert.Equal(source.S57IsolatedNodes3D.Select(n => n.NodeCoord.z), copy.S57IsolatedNodes3D.Select(n => n.NodeCoord.z));
            Assert.Equal(source.S57ConnectedNodes.Count, copy.S57ConnectedNodes.Count);
            S57Edge edge = source.S57Edges.Single(e => e.RCID == 1);
            S57Edge edgeCopy = copy.S57Edges.Single(e => e.RCID == 1);
            Assert.Equal(edge.BeginningNodeRCID, edgeCopy.BeginningNodeRCID);
            Assert.Equal(edge.EndNodeRCID, edgeCopy.EndNodeRCID);
            // Each source vertex must have a match within 1e-6 in the copy, and the order of the
            // vertices is not checked.
            foreach (PointCoordinates p in edge.EdgeCoordinates)
                Assert.Contains(edgeCopy.EdgeCoordinates, q => System.Math.Abs(q.x - p.x) < 1e-6 && System.Math.Abs(q.y - p.y) < 1e-6);
        }

        [Fact]
        public void CreateCatalogue_IsFoundByTheReader()
        {
            string dir = Cells.NewDir();
            string cell = Path.Combine(dir, "SE4HOR01.000");
            S57Reader.S57Reader reader = new S57Reader.S57Reader(Cells.Get("aligned", "SE4HOR01"));
            reader.ImportMetadata(out S57MetaCollection meta);
            reader.Close();
            // Bounds are added to the metadata read from the fixture, so the written cell carries
            // a CATD record with them.
            meta.Add("CATD", new S57MetaCATD { WLON = 11.0, ELON = 11.6, SLAT = 57.5, NLAT = 57.8 });

            // 1e7 and 10 match the COMF and SOMF of the fixture cell, so the written values keep
            // their scale.
            S57Writer.S57Writer writer = new S57Writer.S57Writer(1e7, 10) { S57MetaCollection = meta };
            Assert.Equal("S57CNV_SUCCESS", writer.Create8211Writer(cell));
            Assert.Equal("S57CNV_SUCCESS", writer.WriteGeneralRecords(meta, 2, 0, 0, 0, 0, 0));
            Assert.Equal("S57CNV_SUCCESS", writer.CloseFileStream());
            // The extra files sit beside the cell so the catalogue must list every file in the
            // folder, not just the cell.
            File.WriteAllText(Path.Combine(dir, "NOTE.txt"), "note");
            File.WriteAllText(Path.Combine(dir, "VIEW.tif"), "view");
            Assert.Equal("S57CNV_SUCCESS", writer.CreateCatalogue(Path.Combine(dir, "CATALOG.031")));
            writer.CloseFileStream();

            // one record a file, numbered on from the dataset entry, each naming its file only
            List<string> entries = new List<string>();
            using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(dir, "CATALOG.031"))))
            {
                ISO8211RecordIterator it = new ISO8211RecordIterator(new ISO8211Reader(br, new Dictionary<string, ISO8211Converter>()));
                // Records are read until the iterator reports done. Subfields 1 and 2 of each CATD
                // field give the record number and the file name.
                while (!it.ISO8211RecIterStructure.isDone)
                {
                    GeneralRecord record = new GeneralRecord();
                    it.GetRecord(record);
                    List<GeneralSubfield> entry = record.FieldList.Single(f => f.Label == "CATD").SubfieldList;
                    entries.Add(entry[1].Value + " " + entry[2].Value);
                    it.DRNext();
                }
            }
            // The catalogue lists itself first as record 1. The cell and the extra files follow,
            // numbered on from it.
            Assert.Equal(new[] { "1 CATALOG.031", "2 SE4HOR01.000", "3 NOTE.txt", "4 VIEW.tif" }, entries);

            // Read back from the cell, the CATD entry names the cell's own file and keeps the
            // bounds set above.
            reader = new S57Reader.S57Reader(cell);
            reader.ImportMetadata(out S57MetaCollection readBack);
            reader.Close();
            S57MetaCATD catd = (S57MetaCATD)readBack.GetByName("CATD");
            Assert.Equal("SE4HOR01.000", catd.FILE);
            Assert.Equal(11.0, catd.WLON, 6);
            Assert.Equal(57.8, catd.NLAT, 6);
        }

        [Fact]
        public void Writer_ReturnsTheErrorOfTheStepThatFailed()
        {
            string dir = Cells.NewDir();
            S57Writer.S57Writer writer = new S57Writer.S57Writer(1e7, 10) { S57MetaCollection = new S57MetaCollection() };
            // With an empty metadata collection the writer cannot be created.
            Assert.StartsWith("S57CNV_CREATE_ISO8211WRITER_ERR", writer.Create8211Writer(Path.Combine(dir, "X.000")));
            // The catalogue then fails with its own error, not the earlier writer error.
            Assert.StartsWith("S57CNV_CREATE_CAT_ERR", writer.CreateCatalogue(Path.Combine(dir, "CATALOG.031")));
        }
    }
}
