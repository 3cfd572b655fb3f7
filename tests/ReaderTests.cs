/*
 * Checks the cell reader against fixture cells: the DSID, DSSI and DSPM metadata, the imported
 * nodes, edges, features and envelope, the SDRA metadata XML, the encryption probe, file sharing,
 * a catalogue entry parsed from raw field text, and the refusal of damaged files. Each test builds
 * a reader from a path given by Cells and closes it after import. The XOR-scrambled and damaged
 * variants are written as copies into fresh folders from Cells.NewDir, so the fixture cell itself
 * is never changed.
 */
using System;
using System.IO;
using System.Linq;
using Galdara.S57Objects;
using Galdara.S57Reader;
using Xunit;

namespace Galdara.Tests
{
    public class ReaderTests
    {
        [Fact]
        public void ImportMetadata_ReadsDsidDssiDspm()
        {
            S57Reader.S57Reader reader = new S57Reader.S57Reader(Cells.Get("aligned", "SE4HOR01"));
            // The collection is still read after Close, so it must not depend on the reader
            // staying open.
            reader.ImportMetadata(out S57MetaCollection meta);
            reader.Close();
            S57MetaDSID dsid = (S57MetaDSID)meta.GetByName("DSID");
            Assert.Equal(4, dsid.INTU);
            Assert.Equal("SE4HOR01.000", dsid.DSNM);
            Assert.Equal("1", dsid.EDTN);
            S57MetaDSSI dssi = (S57MetaDSSI)meta.GetByName("DSSI");
            // These counts agree with the geometry test below: 8 connected nodes and 6 edges.
            Assert.Equal(8u, dssi.NOCN);
            Assert.Equal(6u, dssi.NOED);
            S57MetaDSPM dspm = (S57MetaDSPM)meta.GetByName("DSPM");
            // A COMF of 10000000 and a SOMF of 10 are the same two factors the writer tests pass
            // to the S57Writer constructor.
            Assert.Equal(45000u, dspm.CSCL);
            Assert.Equal(2, dspm.HDAT);
            Assert.Equal(3, dspm.VDAT);
            Assert.Equal(23, dspm.SDAT);
            Assert.Equal(10000000u, dspm.COMF);
            Assert.Equal(10u, dspm.SOMF);
            // The cell holds no CATD record, so a lookup by that name is expected to fail here.
            Assert.False(meta.ContainsField("CATD"));
        }

        [Fact]
        public void Import_ReadsNodesEdgesFeaturesAndEnvelope()
        {
            S57Cell cell = Cells.Read(Cells.Get("aligned", "SE4HOR01"));
            Assert.Empty(cell.S57IsolatedNodes);
            // Sounding nodes go to the 3D list and the 2D list stays empty. Depths are rounded to
            // six places so that floating error in the stored values cannot fail the exact
            // sequence comparison.
            Assert.Equal(new[] { 12.3, 8.1, 21.5 }, cell.S57IsolatedNodes3D.Select(n => Math.Round(n.NodeCoord.z, 6)));
            Assert.Equal(11.45, cell.S57IsolatedNodes3D[0].NodeCoord.x, 6);
            Assert.Equal(8, cell.S57ConnectedNodes.Count);
            Assert.Equal(6, cell.S57Edges.Count);
            S57Edge edge = cell.S57Edges.Single(e => e.RCID == 4);
            // Checking the first and last x fixes the order in which the edge's vertices come
            // back, not just which vertices they are.
            Assert.Equal(11.1, edge.EdgeCoordinates.First().x, 6);
            Assert.Equal(11.51, edge.EdgeCoordinates.Last().x, 6);

            Assert.Equal(7, cell.S57Features.Count);
            S57Feature cover = cell.S57Features.Single(f => f.RCID == 1);
            Assert.Equal(302u, cover.OBJL);
            Assert.Equal("2", cover.AttrDictionary[18]);
            // The order 3 then 1 is asserted, so the edge references keep their order in the
            // record.
            Assert.Equal(new uint[] { 3, 1 }, cover.EdgeRCIDs);
            Assert.Equal("10", cell.S57Features.Single(f => f.RCID == 5).AttrDictionary[174]);
            Assert.Equal(1000u, cell.S57Features.Single(f => f.OBJL == 129).NodeRCID);

            // The envelope, 11.0 to 11.6 by 57.5 to 57.8, matches the bounds the catalogue test
            // writes into CATD.
            Assert.Equal(11.0, cell.LLCorner.X, 6);
            Assert.Equal(57.5, cell.LLCorner.Y, 6);
            Assert.Equal(11.6, cell.URCorner.X, 6);
            Assert.Equal(57.8, cell.URCorner.Y, 6);
            Assert.NotEmpty(cell.DctDataLimitEdgeRcids);
            Assert.NotEmpty(cell.DctDataLimitVtxs);
        }

        [Fact]
        public void MetadataXml_AndEncryptionTest()
        {
            string path = Cells.Get("aligned", "SE4HOR01");
            // The XML is taken from a fresh reader without a prior ImportMetadata call.
            string xml = new S57Reader.S57Reader(path).GetMetadataXML_SDRA();
            Assert.Contains("<CellCode>SE4HOR01</CellCode>", xml);
            Assert.Contains("<NavigationalPurpose>4</NavigationalPurpose>", xml);

            // The return value says that the probe ran, and the out flag carries the verdict.
            Assert.True(S57Reader.S57Reader.IsEncrypted(path, out bool encrypted));
            Assert.False(encrypted);
            string other = Path.Combine(Cells.NewDir(), "SE4HOR01.000");
            // Every byte is XORed with one fixed value, so the copy no longer reads as a plain
            // cell and the probe must flag it as encrypted.
            File.WriteAllBytes(other, File.ReadAllBytes(path).Select(b => (byte)(b ^ 0x5A)).ToArray());
            Assert.True(S57Reader.S57Reader.IsEncrypted(other, out encrypted));
            Assert.True(encrypted);
        }

        [Fact]
        public void Reader_SharesTheFileAndReadsEmptyCatalogueBounds()
        {
            string path = Cells.Get("aligned", "SE4HOR01");
            // The file stays open with read sharing while the reader opens it. This passes only if
            // the reader asks for read access alone and itself shares read.
            using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                S57Reader.S57Reader reader = new S57Reader.S57Reader(path);
                reader.ImportMetadata(out S57MetaCollection meta);
                reader.Close();
                Assert.Equal("SE4HOR01.000", ((S57MetaDSID)meta.GetByName("DSID")).DSNM);
            }

            // a text file's entry has no bounds
            S57MetaCATD catd = BuildMetaObjects.CreateCATDObject("CD0000000003NOTE.TXT\u001f\u001fV01X01\u001fTXT\u001f\u001f\u001f\u001fabc\u001f\u001f\u001e".ToCharArray());
            Assert.Equal(3u, catd.RCID);
            Assert.Equal(0.0, catd.SLAT);
            Assert.Equal("TXT", catd.IMPL);
        }

        [Theory]
        [InlineData("truncated")]
        [InlineData("zero record length")]
        public void ImportMetadata_RefusesABrokenFile(string fault)
        {
            byte[] data = File.ReadAllBytes(Cells.Get("aligned", "SE4HOR01"));
            // The first five characters of an ISO 8211 leader give the record length in ASCII
            // digits, so second is the offset of the second record. The truncated case cuts the
            // file 40 bytes into that record, and the other case overwrites its length with zeros.
            int second = int.Parse(System.Text.Encoding.ASCII.GetString(data, 0, 5));
            if (fault == "truncated")
                data = data.Take(second + 40).ToArray();
            else
                System.Text.Encoding.ASCII.GetBytes("00000").CopyTo(data, second);
            string path = Path.Combine(Cells.NewDir(), "SE4HOR01.000");
            File.WriteAllBytes(path, data);
            S57Reader.S57Reader reader = new S57Reader.S57Reader(path);
            // Throws<Exception> passes only for that exact type, not for a subclass of it.
            Exception ex = Assert.Throws<Exception>(() => reader.ImportMetadata(out S57MetaCollection meta));
            Assert.Contains("Check file format", ex.Message);
            reader.Close();
        }
    }
}
