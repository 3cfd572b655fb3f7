using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galdara.ENCAnalyzeTool;
using Galdara.S57AdjChecks;
using Galdara.S57Objects;
using Xunit;

namespace Galdara.Tests
{
    public class ChecksTests
    {
        /// <summary>The catalogue the program reads, at its exe folder's ../S57.</summary>
        static S57ObjectSearch Catalogue()
        {
            // The first GetDirectoryName gives the exe folder and the second its parent, so S57 is
            // looked up beside the exe folder.
            return new S57ObjectSearch(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(frmTool).Assembly.Location)), "S57"));
        }

        /// <summary>
        /// Splits on bare commas without trimming, so any spaces around the commas stay in the
        /// entries.
        /// </summary>
        static List<string> List(string setting)
        {
            return ((string)Ui.Settings[setting]).Split(',').ToList();
        }

        [Fact]
        public void Catalogue_ReadsClassesAttributesEnumsStepsAndPriorities()
        {
            S57ObjectSearch search = Catalogue();
            Assert.Equal(43u, search.GetClassCode("DEPCNT"));
            Assert.Equal("M_COVR", search.GetClassAcronym(302));
            Assert.Equal(133u, search.GetAttributeCode("SCAMIN"));
            Assert.Equal("WGS 84", search.GetEnumString(400, "2"));
            Assert.False(search.HasScaminAttr(302));
            // one step back from the compilation scale's own SCAMIN along the settings' lists
            Assert.Equal(new[] { "89999" }, search.RecommendedScamin(43, 45000, List("CSCL"), List("SCAMIN")));
            Assert.Equal(new[] { "179999" }, search.RecommendedScamin(43, 90000, List("CSCL"), List("SCAMIN")));
            Assert.Empty(search.RecommendedScamin(43, 50000, List("CSCL"), List("SCAMIN")));
            // no step back from the smallest scale
            Assert.Empty(search.RecommendedScamin(43, 10000000, List("CSCL"), List("SCAMIN")));

            Assert.Contains("DEPCNT", search.PriorityClasses("HOR").Keys);
            Assert.DoesNotContain("SOUNDG", search.PriorityClasses("HOR").Keys);
            Assert.Contains("SOUNDG", search.PriorityClasses("VER").Keys);
            Assert.Equal(new[] { "DRVAL1", "DRVAL2" }, search.PriorityClasses("VER")["DEPARE"].attributes);
        }

        [Fact]
        public void GeneralChecks_ReportDifferingScalesAndDatums()
        {
            S57Cell cell1 = Cells.Read(Cells.Get("aligned", "SE3VER01"));
            S57Cell cell2 = Cells.Read(Cells.Get("aligned", "SE4VER01"));
            ((S57MetaDSPM)cell2.MetaObjects.GetByName("DSPM")).HDAT = 1;
            GeneralChecks checks = new GeneralChecks { Cell1 = cell1, Cell2 = cell2, S57ObjectSearch = Catalogue() };
            checks.CheckCompilationScale();
            checks.CheckDatums();
            checks.CheckMultiplicationFact();
            // Results are appended in call order. The first three come from the scale and datum
            // checks, so anything from the multiplication-factor check falls outside Take(3).
            Assert.Equal(new[]
            {
                "Compilation scales differ [SE3VER01] CSCL = 90000",
                "Horizontal geodetic datums differ [SE3VER01] HDAT = 'WGS 84'",
                "Sounding datums identical SDAT = 'Lowest astronomical tide'",
            }, checks.CheckResults.Take(3).Select(r => r.MainReport + " " + r.ReportString1));
            // ReportString2 carries the second cell's side, and index 1 is the horizontal datum
            // result.
            Assert.Equal("[SE4VER01] HDAT = 'WGS 72'", checks.CheckResults[1].ReportString2);
        }

        [Fact]
        public void Report_WritesTheScaminOfBothObjects()
        {
            string dir = Cells.NewDir();
            ENCAnalysisXMLOutput xml = new ENCAnalysisXMLOutput(Catalogue());
            System.Xml.XmlTextWriter writer = xml.XMLDocStart(dir, "SE4HOR01", "SE4HOR02");
            S57AdjCheckResults result = new S57AdjCheckResults("DataAlignment", "SE4HOR01", "SE4HOR02")
            {
                MainReport = "Inconsistent scamin values", ClassCode = 43, FOID1 = "1", FOID2 = "2",
                ScaminReport1 = "[SE4HOR01] SCAMIN=89999", ScaminReport2 = "[SE4HOR02] SCAMIN=179999",
            };
            xml.AlignmentChecksToXML(writer, new List<S57AdjCheckResults> { result }, new List<string> { "DataAlignment" }, "SE4HOR01 : SE4HOR02", "1", "1", "Horizontal");
            xml.XMLDocStop(writer);
            Assert.Equal(new[] { "[SE4HOR01] SCAMIN=89999", "[SE4HOR02] SCAMIN=179999" },
                System.Xml.Linq.XDocument.Load(Path.Combine(dir, "SE4HOR01_SE4HOR02.xml")).Descendants("Scamin").Select(e => e.Value));
        }

        [Fact]
        public void Alignment_ReportsAnAreaDifferingOnlyInScamin()
        {
            S57Cell cell1 = Cells.Read(Cells.Get("aligned", "SE4ABT01"));
            S57Cell cell2 = Cells.Read(Cells.Get("aligned", "SE4ABT02"));
            // Attribute 133 is SCAMIN, as the catalogue test shows. The areas of class 42 then
            // differ from the first cell only in SCAMIN.
            foreach (S57Feature area in cell2.S57Features.Where(f => f.OBJL == 42))
                area.AttrDictionary[133] = "89999";
            // the data limits and tolerances as a horizontal run makes them
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            // The private field is read by reflection, so renaming it breaks this test only at run
            // time.
            double degreesPerMetre = (double)typeof(frmTool).GetField("c_DDpM", Private).GetValue(null);
            // The array is kept so by-ref parameters set by the call can be read back. The
            // tolerance is taken from args[2] afterwards.
            object[] args = { cell1, cell2, (int)Ui.Settings["DifferenceTolerance"] * degreesPerMetre, null, 0 };
            List<DataLimitMatch> matches = (List<DataLimitMatch>)typeof(frmTool).GetMethod("CalcDataLimits", Private).Invoke(null, args);
            HorizontalChecks checks = new HorizontalChecks((double)args[2], (int)Ui.Settings["SearchTolerance"] * degreesPerMetre, 1.0)
            {
                Cell1 = cell1, Cell2 = cell2, DataLimitMatch = matches, S57ObjectSearch = Catalogue(),
            };
            checks.CheckFeatureAlignment(true);
            Assert.Contains(checks.CheckResults, r => r.ClassCode == 42 && r.MainReport.StartsWith("Inconsistent scamin values"));
        }

        [Fact]
        public void SoundingDensity_WithoutDepthAreas()
        {
            S57Cell cell1 = Cells.Read(Cells.Get("aligned", "SE4HOR01"));
            S57Cell cell2 = Cells.Read(Cells.Get("aligned", "SE4HOR02"));
            // Both cells lose every class 42 feature, so the density check runs with no depth
            // areas and reports a zero SPSQM.
            cell1.S57Features.RemoveAll(f => f.OBJL == 42);
            cell2.S57Features.RemoveAll(f => f.OBJL == 42);
            DataLimitLine.PairDataLimitLines2(cell1, cell2, out List<DataLimitMatch> matches);
            DataDensityChecks checks = new DataDensityChecks(matches, 1.0) { Cell1 = cell1, Cell2 = cell2, S57ObjectSearch = Catalogue() };
            checks.CheckSoundingDensity();
            Assert.Contains("SPSQM= 0", checks.CheckResults[0].AttrReport1);
        }

        [Fact]
        public void TestInformation_FillsTheReportAttributesInOrder()
        {
            // Code 300 exists but is empty, so it is still filled in turn. Once the four codes are
            // used, 0 is returned.
            Dictionary<uint, string> attributes = new Dictionary<uint, string> { { 300, "" } };
            Assert.Equal(new uint[] { 102, 300, 158, 304, 0 },
                new[] { "a", "b", "c", "d", "e" }.Select(text => HorizontalChecks.AddTestInformation(text, attributes)));
            // Append joins the new text to the stored text with one space and returns the code it
            // wrote to.
            Assert.Equal(300u, HorizontalChecks.AppendTestInformation("e", attributes, (uint)CodesNAT_TEST_S57Attributes.TEST_ANOM));
            Assert.Equal("b e", attributes[300]);
        }
    }
}
