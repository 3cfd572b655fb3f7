/*
 * Drives the tool's window end to end through the Ui helpers. Cells are added through the file
 * dialog, the output folder is typed in, the vertical radio button is set when needed, and Run is
 * clicked. The helpers then read the message boxes, the worker's progress reports and the status
 * strip. The produced XML reports are parsed by Report and flattened by Messages, and written
 * overlay cells are read back through Cells.Read. Each test gets its own output folder, except the
 * logging test, which deletes and inspects the shared Logs folder and then restores the settings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Galdara.ENCAnalyzeTool;
using Galdara.S57Objects;
using Xunit;

namespace Galdara.Tests
{
    /// <summary>Runs from the window: Run click, the worker, the checks, the XML and S-57 output.</summary>
    public class RunTests
    {
        /// <summary>Opens the window, adds the cells, sets the output folder and clicks Run.</summary>
        static List<string> Run(string outDir, bool vertical, params string[] cells)
        {
            // Passes a progress list that is never read, so callers that don't care about progress
            // share one code path.
            return Run(outDir, vertical, new List<string>(), cells);
        }

        /// <summary>As Run; progress gets each progress step as "percent status".</summary>
        static List<string> Run(string outDir, bool vertical, List<string> progress, params string[] cells)
        {
            frmTool form = Ui.Open();
            // Horizontal is left as the form's default, and only the vertical choice is clicked.
            if (vertical)
                ((RadioButton)form.Controls.Find("rbVer", true)[0]).Checked = true;
            Ui.Add(form, cells);
            form.Controls.Find("txtDir", true)[0].Text = outDir;
            // The handler is attached to the private worker field through reflection before Run,
            // so it sees every report made during the run.
            Ui.Get<BackgroundWorker>(form, "bgwTests").ProgressChanged += (s, e) => progress.Add(e.ProgressPercentage + " " + e.UserState);
            List<string> messages = Ui.Run(form);
            // The status strip text is read after the run has ended, so the finished run's state
            // becomes the last progress entry.
            progress.Add(((StatusStrip)form.Controls.Find("ssAnalysis", true)[0]).Items["tsslProc"].Text);
            form.Close();
            return messages;
        }

        static XDocument Report(string outDir, string cell1, string cell2, string mode)
        {
            // Reports are found as <out>/<cell1>_<cell2>_<mode>/<cell1>_<cell2>.xml, for example
            // SE4HOR01_SE4HOR02_HOR/SE4HOR01_SE4HOR02.xml.
            return XDocument.Load(Path.Combine(outDir, cell1 + "_" + cell2 + "_" + mode, cell1 + "_" + cell2 + ".xml"));
        }

        /// <summary>The report messages of one section, each with the object classes it names.</summary>
        static string[] Messages(XDocument report, string type, string direction = null)
        {
            // Each result reads "Message:Class1,Class2". A null direction matches every direction
            // of the section.
            return report.Root.Elements("ENCAnalysis")
                .Where(a => (string)a.Attribute("Type") == type && (direction == null || (string)a.Attribute("Direction") == direction))
                .SelectMany(a => a.Descendants("Report"))
                .Select(r => (string)r.Attribute("Message") + ":" + string.Join(",", r.Descendants("ObjectClass").Select(o => (string)o.Attribute("ObjectClass"))))
                .ToArray();
        }

        [Fact]
        public void Horizontal_MisalignedPairsReportWhatWasPlanted()
        {
            string outDir = Cells.NewDir();
            List<string> progress = new List<string>();
            // Cells are added in order, and consecutive cells form the pairs: HOR01 with HOR02,
            // and ABT01 with ABT02.
            List<string> messages = Run(outDir, false, progress, Cells.Get("misaligned", "SE4HOR01"), Cells.Get("misaligned", "SE4HOR02"),
                Cells.Get("misaligned", "SE4ABT01"), Cells.Get("misaligned", "SE4ABT02"));
            Assert.Equal(new[] { "The task has been completed" }, messages);
            // six stages a pair, each named by its pair, then the status of the finished run
            Assert.Equal(Enumerable.Range(1, 12).Select(i => (int)(i / 12.0 * 100) + (i <= 6 ? " SE4HOR01 - SE4HOR02" : " SE4ABT01 - SE4ABT02")).Concat(new[] { "Ready" }), progress);

            XDocument hor = Report(outDir, "SE4HOR01", "SE4HOR02", "HOR");
            // The General section of a horizontal report holds exactly nine Test elements.
            Assert.Equal(9, hor.Root.Elements("ENCAnalysis").First(a => (string)a.Attribute("Type") == "General").Elements("Test").Count());
            Assert.Contains("DEPCNT:No match:", Messages(hor, "General"));
            // Each planted fault must appear in both directions of the overlap, not just from one
            // cell's side.
            foreach (string direction in new[] { "SE4HOR01 : SE4HOR02", "SE4HOR02 : SE4HOR01" })
            {
                string[] found = Messages(hor, "Horizontal", direction);
                Assert.Contains("Intersect:M_COVR", found);
                Assert.Contains("Inconsistent geometry:DEPCNT", found);
                Assert.Contains("Inconsistent attribute values, Inconsistent scamin values:DEPCNT", found);
            }
            // The gap appears in Info2 of the first report of the DataLimit test.
            Assert.Contains("Gap=", hor.Descendants("Test").First(t => (string)t.Attribute("Name") == "DataLimit").Element("Report").Element("Info2").Value);
            Assert.Contains("Sounding density in data coverages:M_COVR", Messages(hor, "Data Density"));

            // For the second pair only one direction is checked.
            Assert.Contains("Inconsistent geometry:DEPCNT", Messages(Report(outDir, "SE4ABT01", "SE4ABT02", "HOR"), "Horizontal", "SE4ABT02 : SE4ABT01"));

            // each overlay cell holds the error objects with the report in INFORM (102)
            foreach (string overlay in new[] { "SE4HOR01", "SE4HOR02" })
            {
                S57Cell cell = Cells.Read(Path.Combine(outDir, "SE4HOR01_SE4HOR02_HOR", overlay + ".000"));
                Assert.Contains(cell.S57Features, f => f.OBJL == 43 && f.AttrDictionary[102].StartsWith("Inconsistent attribute values"));
                Assert.Contains(cell.S57Features, f => f.OBJL == 302 && f.AttrDictionary[102].StartsWith("Intersect"));
            }
        }

        [Fact]
        public void Horizontal_AlignedPairsReportNoFault()
        {
            string outDir = Cells.NewDir();
            // The same pairs as the misaligned test, so a fault reported here would come from the
            // check itself and not from the data.
            Run(outDir, false, Cells.Get("aligned", "SE4HOR01"), Cells.Get("aligned", "SE4HOR02"),
                Cells.Get("aligned", "SE4ABT01"), Cells.Get("aligned", "SE4ABT02"));
            foreach (XDocument report in new[] { Report(outDir, "SE4HOR01", "SE4HOR02", "HOR"), Report(outDir, "SE4ABT01", "SE4ABT02", "HOR") })
            {
                Assert.DoesNotContain(Messages(report, "Horizontal"), m => m.StartsWith("Inconsistent"));
                Assert.DoesNotContain(Messages(report, "General"), m => m.Contains("No match"));
                // Searching the whole document text makes sure no DataLimit gap appears anywhere
                // in the report.
                Assert.DoesNotContain("Gap=", report.ToString());
            }
        }

        [Fact]
        public void Vertical_ShiftedContourIsReportedOnlyWhenPlanted()
        {
            string misaligned = Cells.NewDir(), aligned = Cells.NewDir();
            // Vertical runs pair cells of different usages, here SE3 with SE4.
            Assert.Equal(new[] { "The task has been completed" }, Run(misaligned, true, Cells.Get("misaligned", "SE3VER01"), Cells.Get("misaligned", "SE4VER01")));
            Run(aligned, true, Cells.Get("aligned", "SE3VER01"), Cells.Get("aligned", "SE4VER01"));

            XDocument report = Report(misaligned, "SE3VER01", "SE4VER01", "VER");
            Assert.Contains("Inconsistent geometry:DEPCNT", Messages(report, "Vertical", "SE4VER01 : SE3VER01"));
            // The report names each cell's scale, and 90000 is expected for the SE3 cell.
            Assert.Contains("[SE3VER01] CSCL = 90000", report.ToString());
            // The aligned pair gives an empty Vertical section in the same direction, which shows
            // that the shifted contour alone causes the message.
            Assert.Empty(Messages(Report(aligned, "SE3VER01", "SE4VER01", "VER"), "Vertical", "SE4VER01 : SE3VER01"));
            Assert.Contains(Cells.Read(Path.Combine(misaligned, "SE3VER01_SE4VER01_VER", "SE3VER01.000")).S57Features, f => f.OBJL == 43);
        }

        [Fact]
        public void Run_RefusesIncompleteInput()
        {
            // One form is reused, and each refusal is cleared in turn to reach the next, so the
            // order of these three checks matters.
            frmTool form = Ui.Open();
            Ui.Add(form, Cells.Get("aligned", "SE4HOR01"));
            // A single cell cannot form a pair.
            Assert.Equal(new[] { "Cell list is not complete" }, Ui.Run(form));

            Ui.Add(form, Cells.Get("aligned", "SE4HOR02"));
            // An empty folder is refused even though the cell list is now complete.
            form.Controls.Find("txtDir", true)[0].Text = "";
            Assert.Equal(new[] { "Invalid directory" }, Ui.Run(form));

            form.Controls.Find("txtDir", true)[0].Text = Cells.NewDir();
            foreach (ListViewItem check in ((ListView)form.Controls.Find("lvChecks", true)[0]).Items)
                check.Checked = false;
            Assert.Equal(new[] { "No checks selected" }, Ui.Run(form));
            form.Close();
        }

        [Fact]
        public void Run_RefusesPairsWithAReport()
        {
            // Each run mixes a pair outside the area with a pair that is valid in the other mode,
            // so every refusal lands in its own report folder.
            string outDir = Cells.NewDir();
            Run(outDir, false, Cells.Get("aligned", "FR4OUT01"), Cells.Get("aligned", "FR4OUT02"),
                Cells.Get("aligned", "SE3VER01"), Cells.Get("aligned", "SE4VER01"));
            Run(outDir, true, Cells.Get("aligned", "FR4OUT01"), Cells.Get("aligned", "FR4OUT02"),
                Cells.Get("aligned", "SE4HOR01"), Cells.Get("aligned", "SE4HOR02"));

            // A refused pair's report holds its reason in the first Message element of the first
            // ENCAnalysis.
            string Refusal(string c1, string c2, string mode) => (string)Report(outDir, c1, c2, mode).Root.Element("ENCAnalysis").Element("Message").Attribute("Message");
            Assert.Contains("outside the INTERREG Area", Refusal("FR4OUT01", "FR4OUT02", "HOR"));
            Assert.Contains("outside the INTERREG Area", Refusal("FR4OUT01", "FR4OUT02", "VER"));
            Assert.Equal("SE3VER01 and SE4VER01 not valid for horizontal tests", Refusal("SE3VER01", "SE4VER01", "HOR"));
            Assert.Equal("SE4HOR01 and SE4HOR02 must be different usages", Refusal("SE4HOR01", "SE4HOR02", "VER"));
            // A refused pair gets a report but no overlay cell.
            Assert.False(File.Exists(Path.Combine(outDir, "FR4OUT01_FR4OUT02_HOR", "FR4OUT01.000")));
        }

        [Fact]
        public void Logs_AreWrittenWhenSwitchedOn()
        {
            // Logs are written next to the folder that holds the program's assembly. The folder is
            // deleted first so that logs left by earlier runs cannot satisfy the checks.
            string logDir = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(frmTool).Assembly.Location)), "Logs");
            if (Directory.Exists(logDir))
                Directory.Delete(logDir, true);
            foreach (string log in new[] { "ReadLogs", "WriteLogs", "TestLogs" })
                Ui.Settings[log] = "1";
            try
            {
                Run(Cells.NewDir(), false, Cells.Get("aligned", "SE4HOR01"), Cells.Get("aligned", "SE4HOR02"));
            }
            finally
            {
                // Reload drops the in-memory "1" values and reloads the saved settings, so later
                // tests run without logging even if this run throws.
                Ui.Settings.Reload();
            }
            string[] logs = Directory.GetFiles(logDir).Select(Path.GetFileName).ToArray();
            // The reader log must contain the parsed DSID values, not just exist.
            Assert.Contains(logs, l => l.StartsWith("S57Reader") && File.ReadAllText(Path.Combine(logDir, l)).Contains("INTU="));
            Assert.Contains(logs, l => l.StartsWith("SE4HOR01_Hor_Write "));
            Assert.Contains(logs, l => l.StartsWith("SE4HOR02_Hor_Write "));
            // Write logs are named per cell and mode, and the test log per pair and mode, each
            // followed by a space.
            Assert.Contains(logs, l => l.StartsWith("SE4HOR01_SE4HOR02_HOR "));
        }

        [Fact]
        public void Cancel_StopsAtTheNextStage()
        {
            frmTool form = Ui.Open();
            Ui.Add(form, Cells.Get("aligned", "SE4HOR01"), Cells.Get("aligned", "SE4HOR02"), Cells.Get("aligned", "SE4ABT01"), Cells.Get("aligned", "SE4ABT02"));
            string outDir = Cells.NewDir();
            form.Controls.Find("txtDir", true)[0].Text = outDir;
            List<int> progress = new List<int>();
            // On the first progress report the handler clicks Cancel and tries to close the window
            // while the worker is still busy.
            Ui.Get<BackgroundWorker>(form, "bgwTests").ProgressChanged += delegate(object s, ProgressChangedEventArgs e)
            {
                progress.Add(e.ProgressPercentage);
                if (progress.Count == 1)
                {
                    Ui.Click(form, "btnCancel");
                    form.Close();
                }
            };
            // Ui.Run returns once Run is enabled again, so the cancelled run has ended before the
            // checks below.
            Assert.Equal(new[] { "The task has been cancelled" }, Ui.Run(form));
            // closing was refused while the worker still ran
            Assert.False(form.IsDisposed);
            // The status strip shows the cancel once the run has ended.
            Assert.Equal("Cancelled", ((StatusStrip)form.Controls.Find("ssAnalysis", true)[0]).Items["tsslProc"].Text);
            // The second pair's folder is never created, so cancelling stops the run before that
            // pair starts.
            Assert.False(Directory.Exists(Path.Combine(outDir, "SE4ABT01_SE4ABT02_HOR")));
            form.Close();
        }
    }
}
