using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galdara.ENCAnalyzeTool;
using Xunit;

namespace Galdara.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// searchAll is needed because the controls sit inside containers. [0] throws if a control
        /// is renamed.
        /// </summary>
        static ListView Cells(frmTool form) { return (ListView)form.Controls.Find("lvCells", true)[0]; }
        static ListView Checks(frmTool form) { return (ListView)form.Controls.Find("lvChecks", true)[0]; }
        static NumericUpDown Nud(frmTool form, string name) { return (NumericUpDown)form.Controls.Find(name, true)[0]; }

        static string[] Rows(frmTool form)
        {
            // Each row joins its subitems with "|" and appends the back colour's name, so colour
            // changes show in the compared strings.
            return Cells(form).Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)) + "|" + i.BackColor.Name).ToArray();
        }

        [Fact]
        public void Window_OpensWithHorizontalChecksAndSettings()
        {
            frmTool form = Ui.Open();
            Assert.True(((RadioButton)form.Controls.Find("rbHor", true)[0]).Checked);
            // Horizontal mode starts with three groups and 12 checks, all ticked.
            Assert.Equal(new[] { "General", "Alignment", "Data Density" }, Checks(form).Groups.Cast<ListViewGroup>().Select(g => g.Name));
            Assert.Equal(12, Checks(form).Items.Count);
            Assert.All(Checks(form).Items.Cast<ListViewItem>(), i => Assert.True(i.Checked));
            Assert.Equal(Ui.Settings["SearchTolerance"], (int)Nud(form, "nudSearch").Value);
            Assert.Equal(Ui.Settings["DifferenceTolerance"], (int)Nud(form, "nudDist").Value);
            Assert.Equal(Ui.Settings["OutDir"], form.Controls.Find("txtDir", true)[0].Text);
            form.Close();
        }

        [Fact]
        public void Add_ShowsTheMetadataOfEachCellAndColoursPairs()
        {
            frmTool form = Ui.Open();
            // Add returns the messages for rejected files, so an empty result means every cell
            // loaded. Rows are coloured in consecutive pairs.
            Assert.Empty(Ui.Add(form, Galdara.Tests.Cells.Get("aligned", "SE3VER01"), Galdara.Tests.Cells.Get("aligned", "SE4VER01"), Galdara.Tests.Cells.Get("aligned", "SE4HOR01")));
            Assert.Equal(new[]
            {
                "SE3VER01|3|90000|WGS 84|10000000|10|Linen",
                "SE4VER01|4|45000|WGS 84|10000000|10|Linen",
                "SE4HOR01|4|45000|WGS 84|10000000|10|LightGoldenrodYellow",
            }, Rows(form));
            // With no catalogue beside the cell, no CATD entry is added.
            Assert.False(((Galdara.S57Objects.S57Cell)Cells(form).Items[0].Tag).MetaObjects.ContainsField("CATD"));

            // a cell whose folder holds a catalogue gets its catalogue entry
            string dir = Galdara.Tests.Cells.NewDir();
            string cell = System.IO.Path.Combine(dir, "SE4HOR01.000");
            System.IO.File.Copy(Galdara.Tests.Cells.Get("aligned", "SE4HOR01"), cell);
            Galdara.S57Objects.S57MetaCollection meta = Galdara.Tests.Cells.Read(cell).MetaObjects;
            meta.Add("CATD", new Galdara.S57Objects.S57MetaCATD { WLON = 11.0, ELON = 11.6, SLAT = 57.5, NLAT = 57.8 });
            // Only the metadata records are written. The cell's stream must be closed before the
            // catalogue is created beside it.
            S57Writer.S57Writer writer = new S57Writer.S57Writer(1e7, 10) { S57MetaCollection = meta };
            writer.Create8211Writer(cell);
            writer.WriteGeneralRecords(meta, 2, 0, 0, 0, 0, 0);
            writer.CloseFileStream();
            writer.CreateCatalogue(System.IO.Path.Combine(dir, "CATALOG.031"));
            writer.CloseFileStream();
            // The new cell becomes the fourth row, index 3.
            Assert.Empty(Ui.Add(form, cell));
            Galdara.S57Objects.S57MetaCATD catd = (Galdara.S57Objects.S57MetaCATD)((Galdara.S57Objects.S57Cell)Cells(form).Items[3].Tag).MetaObjects.GetByName("CATD");
            Assert.Equal(57.8, catd.NLAT, 6);
            form.Close();
        }

        [Fact]
        public void RemoveUpDown_ReorderTheListAndItsColours()
        {
            frmTool form = Ui.Open();
            Ui.Add(form, Galdara.Tests.Cells.Get("aligned", "SE4ABT01"), Galdara.Tests.Cells.Get("aligned", "SE4ABT02"), Galdara.Tests.Cells.Get("aligned", "SE4HOR01"));
            Cells(form).Items[2].Selected = true;
            Ui.Click(form, "btnUp");
            Assert.Equal(new[] { "SE4ABT01", "SE4HOR01", "SE4ABT02" }, Cells(form).Items.Cast<ListViewItem>().Select(i => i.Text));
            // Colours follow the row position, not the cell.
            Assert.Equal(Color.LightGoldenrodYellow, Cells(form).Items[2].BackColor);

            Cells(form).Items[0].Selected = true;
            Ui.Click(form, "btnDown");
            Assert.Equal(new[] { "SE4HOR01", "SE4ABT01", "SE4ABT02" }, Cells(form).Items.Cast<ListViewItem>().Select(i => i.Text));

            // Only the first row is selected. After removal the next row is selected and the
            // colours are recomputed.
            foreach (ListViewItem item in Cells(form).Items) item.Selected = item.Index == 0;
            ((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items["tbtnRemove"].PerformClick();
            Assert.Equal(new[] { "SE4ABT01", "SE4ABT02" }, Cells(form).Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.All(Cells(form).Items.Cast<ListViewItem>(), i => Assert.Equal(Color.Linen, i.BackColor));
            Assert.True(Cells(form).Items[0].Selected);
            form.Close();
        }

        [Fact]
        public void ModeButtons_RebuildTheCheckList()
        {
            frmTool form = Ui.Open();
            ((RadioButton)form.Controls.Find("rbVer", true)[0]).Checked = true;
            Assert.Equal(new[] { "General", "Alignment" }, Checks(form).Groups.Cast<ListViewGroup>().Select(g => g.Name));
            Assert.DoesNotContain("SCAMIN", Checks(form).Items.Cast<ListViewItem>().Select(i => (string)i.Tag));
            Assert.Equal(9, Checks(form).Items.Count);
            Assert.False(Nud(form, "nudSearch").Enabled);

            ((RadioButton)form.Controls.Find("rbHor", true)[0]).Checked = true;
            Assert.Equal(12, Checks(form).Items.Count);
            Assert.Contains("SoundingDensity", Checks(form).Items.Cast<ListViewItem>().Select(i => (string)i.Tag));
            Assert.True(Nud(form, "nudSearch").Enabled);
            form.Close();
        }

        [Fact]
        public void FolderButton_SetsTheOutputFolder()
        {
            frmTool form = Ui.Open();
            string dir = Galdara.Tests.Cells.NewDir();
            // Answer supplies dir to the folder dialog that the click opens.
            Ui.Answer(() => Ui.Click(form, "btnDir"), dir);
            Assert.Equal(dir, form.Controls.Find("txtDir", true)[0].Text);
            form.Close();
        }

        [Fact]
        public void About_OpensOnce()
        {
            frmTool form = Ui.Open();
            ToolStripDropDownButton help = (ToolStripDropDownButton)((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items["tsddbHelp"];
            help.DropDownItems["aboutToolStripMenuItem"].PerformClick();
            // The second click must bring up no second window. DoEvents lets the modeless form
            // register.
            help.DropDownItems["aboutToolStripMenuItem"].PerformClick();
            Application.DoEvents();
            Assert.Single(Application.OpenForms.Cast<Form>(), f => f.Name == "frmAbout");
            Application.OpenForms["frmAbout"].Close();
            form.Close();
        }

        [Fact]
        public void Help_OpensTheHelpFileInTheViewer()
        {
            string dir = Galdara.Tests.Cells.NewDir();
            string viewer = System.IO.Path.Combine(dir, "viewer");
            // A shell script stands in as the viewer and writes its first argument to "shown". The
            // variable is set before the form opens.
            System.IO.File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > " + dir + "/shown\n");
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            System.Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            frmTool form = Ui.Open();
            ToolStripDropDownButton help = (ToolStripDropDownButton)((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items["tsddbHelp"];
            help.DropDownItems["helpStripMenuItem"].PerformClick();
            string shown = System.IO.Path.Combine(dir, "shown");
            // Polls up to 100 × 50 ms = 5 s, then waits 100 ms more so the write can finish.
            for (int i = 0; i < 100 && !System.IO.File.Exists(shown); i++)
                System.Threading.Thread.Sleep(50);
            System.Threading.Thread.Sleep(100);
            // Backslashes become slashes because the path may be built with Windows separators.
            string chm = System.IO.File.ReadAllText(shown).Trim().Replace('\\', '/');
            Assert.EndsWith("/Help/ENC_Harmonization_Checker_1.0.chm", chm);
            Assert.True(System.IO.File.Exists(chm));
            form.Close();
        }

        [Fact]
        public void Close_SavesTolerancesAndFoldersForTheNextStart()
        {
            try
            {
                frmTool form = Ui.Open();
                string dir = Galdara.Tests.Cells.NewDir();
                Ui.Answer(() => Ui.Click(form, "btnDir"), dir);
                Nud(form, "nudSearch").Value = 33;
                Nud(form, "nudDist").Value = 7;
                // Closing saves the settings. Reload discards in-memory values, so the reopened
                // form shows what was stored.
                Ui.Click(form, "btnClose");

                Ui.Settings.Reload();
                form = Ui.Open();
                Assert.Equal(33, Nud(form, "nudSearch").Value);
                Assert.Equal(7, Nud(form, "nudDist").Value);
                Assert.Equal(dir, form.Controls.Find("txtDir", true)[0].Text);
                form.Close();
            }
            finally
            {
                // Reset restores the defaults so other tests see the original settings.
                Ui.Settings.Reset();
            }
        }
    }
}
