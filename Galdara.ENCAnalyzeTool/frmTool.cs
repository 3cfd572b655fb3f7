/*
 * Runs harmonization checks on pairs of S-57 chart cells from a Windows Forms window. Cells are
 * added to a list where rows 0–1, 2–3 and so on form pairs, the user picks horizontal or vertical
 * mode and ticks checks, and Run packs those choices into a dictionary for a BackgroundWorker. On
 * the worker thread each pair is fully imported, screened (usage, area polygon, then data limit
 * lines or coverage overlap), checked in both directions, and written out as two S-57 overlay
 * files plus one XML report in a folder of its own. The load handler must run first, because it
 * sets up m_s57Search, the log paths and the check lists that later steps read. m_checkType, set
 * by the radio buttons, picks the branch when the worker starts and again when results are written
 * and controls re-enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Directory = System.IO.Directory;
using System.Reflection;
using Galdara.Geometries;
using Galdara.S57Objects;
using Galdara.S57Reader;
using Galdara.S57AdjChecks;
using Galdara.DotNetRoutines;
using Galdara.S57OverlayWriter;
using Point = Galdara.Geometries.Point;

namespace Galdara.ENCAnalyzeTool
{
    public partial class frmTool : Form
    {
        private Dictionary<string, S57Cell> m_s57Cells = new Dictionary<string, S57Cell>();
        /// <summary>
        /// Internal check keys; they are stored in the check items' Tags and matched by exact text
        /// in RunHorTests and RunVerTests. Each key list is parallel by index to its description
        /// list below.
        /// </summary>
        private List<string> m_lstGenChecks = new List<string>();
        private List<string> m_lstHorChecks = new List<string>();
        private List<string> m_lstVerChecks = new List<string>();
        private List<string> m_lstDataDensChecks = new List<string>();

        /// <summary>
        /// Display texts for the check list; entry i labels the key at index i of the matching key
        /// list, so both lists must be filled in the same order.
        /// </summary>
        private List<string> m_lstGenChecksDesc = new List<string>();
        private List<string> m_lstHorChecksDesc = new List<string>();
        private List<string> m_lstVerChecksDesc = new List<string>();
        private List<string> m_lstDataDensChecksDesc = new List<string>();

        private List<S57Cell[]> m_s57CellPair = new List<S57Cell[]>();
        private List<string[]> m_s57CellPath = new List<string[]>();
        /// <summary>
        /// 0 means horizontal mode and 1 vertical; it is set only by the radio button handlers and
        /// read by btnRun, the worker, the XML output and the completion handler.
        /// </summary>
        private short m_checkType;
        private Dictionary<int, List<S57Cell>> m_dctCellPairs = new Dictionary<int,List<S57Cell>>();

        /// <summary>
        /// Last folder used to pick cells; it is replaced from settings at load and by each Add,
        /// and saved back to settings on close.
        /// </summary>
        private string m_initDir = @"C:\\";
        /// <summary>
        /// Output root folder; each analysed pair gets its own subfolder under it.
        /// </summary>
        private string m_outDir = @"C:\\";
        /// <summary>
        /// Folder named S57 one level above the exe's folder; it is handed to S57ObjectSearch and
        /// must exist for lookups to work.
        /// </summary>
        private string m_catdir;
        private string m_logDir = "";
        /// <summary>
        /// Reader log shared by every cell opened in this session; it is only created and assigned
        /// to readers when the ReadLogs setting is "1".
        /// </summary>
        private string m_readLogPath = "";
        /// <summary>
        /// Recommended SCAMIN and compilation scale values parsed from comma-separated settings at
        /// load, then passed to GeneralChecks on every run.
        /// </summary>
        private List<string> m_lstRecmdScamins = new List<string>();
        private List<string> m_lstRecmdCscls = new List<string>();
        /// <summary>
        /// True from Run until the worker completes or Cancel is pressed; FormClosing refuses to
        /// close while it, or the worker itself, is busy.
        /// </summary>
        bool m_procRun = false;
        /// <summary>
        /// Polygon that at least one cell of each pair must lie fully inside before any checks run;
        /// built once at load.
        /// </summary>
        private IPolygon m_aoi;
        /// <summary>
        /// Shared lookup built from the S57 folder; used for enum text in the cell list, given to
        /// every check object, and passed to the XML writer.
        /// </summary>
        private S57ObjectSearch m_s57Search;
        /// <summary>
        /// Factor that turns meter values into the units the checks work in; for example a 10 m
        /// tolerance becomes 10 × 0.000009 = 0.00009.
        /// </summary>
        private const double c_DDpM = 0.000009;
        private const double c_MpDD = 111000.0;
        /// <summary>
        /// Meters searched from data limit line ends; CalcDataLimits scales it by c_DDpM and then
        /// doubles it.
        /// </summary>
        private const double c_tolDataLimitSearch = 30;

        public frmTool()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restores tolerances, folders and the recommended value lists from settings, builds the
        /// check list, prepares the log and catalog folders, then creates the shared search object
        /// and the area polygon. The designer code checks rbHor before attaching its handler, so
        /// the horizontal list is built here directly, which matches the default m_checkType of 0.
        /// </summary>
        private void frmTool_Load(object sender, EventArgs e)
        {
            // NumericUpDown throws when assigned a value outside its Minimum and Maximum, so the
            // stored tolerances must stay within the control's range.
            nudSearch.Value = Galdara.ENCAnalyzeTool.Properties.Settings.Default.SearchTolerance;
            nudDist.Value = Galdara.ENCAnalyzeTool.Properties.Settings.Default.DifferenceTolerance;

            m_initDir = Galdara.ENCAnalyzeTool.Properties.Settings.Default.ENCDir;
            m_outDir = Galdara.ENCAnalyzeTool.Properties.Settings.Default.OutDir;

            char[] splitChar = { ',' };

            // The settings hold comma-separated text, so "1,2,3" becomes three entries; an empty
            // setting yields a list with one empty string rather than an empty list.
            m_lstRecmdScamins = Galdara.ENCAnalyzeTool.Properties.Settings.Default.SCAMIN.Split(splitChar).ToList<string>();
            m_lstRecmdCscls = Galdara.ENCAnalyzeTool.Properties.Settings.Default.CSCL.Split(splitChar).ToList<string>();

            txtDir.Text = m_outDir;
            // Fills the fixed alignment and density lists exactly once; calling it again would
            // append duplicate entries, so it belongs only in the load handler.
            PermanentCheckList();
            // Builds the list for horizontal mode, the state the radio buttons start in.
            PopulateHorTestList();

            string exePath = Assembly.GetExecutingAssembly().Location;
            // The exe path names a file, so Parent is the exe's folder and Parent.Parent the
            // folder above it; the Logs, S57 and Help folders are all looked up there.
            DirectoryInfo thisFileInfo = new DirectoryInfo(exePath);
            DirectoryInfo appLayerDir = thisFileInfo.Parent.Parent;
            m_logDir = appLayerDir.FullName + @"\Logs";
            if (!Directory.Exists(m_logDir))
            {
                Directory.CreateDirectory(m_logDir);
            }
            // The name carries only the time of day, for example S57Reader143005.log when the form
            // loads at 14:30:05.
            m_readLogPath = m_logDir + @"\S57Reader" + DateTime.Now.Hour.ToString("00") +
                            DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".log";

            if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.ReadLogs == "1")
            {
                // The file is created empty now so readers can write to it later; CreateS57Cell is
                // where readers are pointed at this path.
                FileStream fs = File.Create(m_readLogPath);
                fs.Close();
            }



            // The catalog folder feeds S57ObjectSearch, which every later lookup, check and report
            // depends on.
            m_catdir = appLayerDir.FullName + @"\S57";
            if (!Directory.Exists(m_catdir))
            {
                MessageBox.Show("Missing directory\r\n" + m_catdir,
                                "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            m_s57Search = new S57ObjectSearch(m_catdir);

            // Built once and reused for every pair of every run.
            m_aoi = CreateAreaOfInterest();
        }

        /// <summary>
        /// Validates the cell list, output folder and check selection, collects ticked check keys
        /// per group, pairs consecutive rows, then locks the window and starts the worker. The
        /// dictionary keys built here are read back by name in the Analyze methods.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            // An even, non-zero count is required because rows are consumed two at a time when the
            // pairs are built below.
            if (IsListComplete() == false)
            {
                MessageBox.Show("Cell list is not complete", "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            m_outDir = this.txtDir.Text;
            // Path.GetDirectoryName of a bare name such as "out" is empty, so such input is
            // rejected; "D:\Reports" gives "D:\" and passes.
            string parentDir = string.IsNullOrWhiteSpace(m_outDir) ? string.Empty : Path.GetDirectoryName(m_outDir);
            if (parentDir == string.Empty)
            {
                MessageBox.Show("Invalid directory", "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The output root is created on demand; each pair's subfolder is created later by the
            // worker.
            if (Directory.Exists(m_outDir) == false)
            {
                Directory.CreateDirectory(m_outDir);
            }

            // Both tolerances stay in meters here; the worker converts them with c_DDpM.
            double tolerance = Convert.ToDouble(this.nudDist.Value);
            double searchTolerance = Convert.ToDouble(this.nudSearch.Value);

            List<string> lstGenChecks = new List<string>();
            // Tags hold the check keys, not the shown descriptions; the group names looked up here
            // must match those given in PopulateHorTestList and PopulateVerTestList.
            foreach (ListViewItem lvi in this.lvChecks.Groups["General"].Items)
            {
                if (lvi.Checked == true)
                {
                    lstGenChecks.Add(lvi.Tag.ToString());
                }
            }

            List<string> lstHorChecks = new List<string>();
            List<string> lstVerChecks = new List<string>();
            List<string> lstDataDensChecks = new List<string>();


            // The Data Density group exists only when the horizontal list was built, so it is read
            // only in this branch.
            if (m_checkType == 0)
            {
                foreach (ListViewItem lvi in this.lvChecks.Groups["Alignment"].Items)
                {
                    if (lvi.Checked == true)
                    {
                        lstHorChecks.Add(lvi.Tag.ToString());
                    }
                }

                foreach (ListViewItem lvi in this.lvChecks.Groups["Data Density"].Items)
                {
                    if (lvi.Checked == true)
                    {
                        lstDataDensChecks.Add(lvi.Tag.ToString());
                    }
                }

                // The run is refused when no box in any group is ticked; one ticked box anywhere
                // is enough.
                if (lstGenChecks.Count == 0 && lstHorChecks.Count == 0 && lstDataDensChecks.Count == 0)
                {
                    MessageBox.Show("No checks selected", "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                // In vertical mode the Alignment group holds the vertical checks, so the same
                // group name fills lstVerChecks instead.
                foreach (ListViewItem lvi in this.lvChecks.Groups["Alignment"].Items)
                {
                    if (lvi.Checked == true)
                    {
                        lstVerChecks.Add(lvi.Tag.ToString());
                    }
                }

                if (lstGenChecks.Count == 0 && lstVerChecks.Count == 0)
                {
                    MessageBox.Show("No checks selected", "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            List<List<S57Cell>> lst = new List<List<S57Cell>>();

            // Rows i and i+1 form a pair and the first row becomes Cell1; with six rows the pairs
            // are 0–1, 2–3 and 4–5. Moving rows with Up or Down changes both the pairing and the
            // direction of each pair.
            for (int i = 0; i < this.lvCells.Items.Count; i += 2)
            {
                List<S57Cell> tmp = new List<S57Cell>();
                tmp.Add((S57Cell)this.lvCells.Items[i].Tag);
                tmp.Add((S57Cell)this.lvCells.Items[i + 1].Tag);

                lst.Add(tmp);
            }

            // Keys and value types here must match the casts in AnalyzeHorCells and
            // AnalyzeVerCells; both tolerances go in as doubles in meters, and the lists are
            // passed by reference rather than copied.
            Dictionary<string, object> dctInputArgs = new Dictionary<string, object>();
            dctInputArgs.Add("CellPairs", lst);
            dctInputArgs.Add("GenChecks", lstGenChecks);
            dctInputArgs.Add("HorChecks", lstHorChecks);
            dctInputArgs.Add("VerChecks", lstVerChecks);
            dctInputArgs.Add("DenChecks", lstDataDensChecks);
            dctInputArgs.Add("Tol", tolerance);
            dctInputArgs.Add("SearchTol", searchTolerance);
            dctInputArgs.Add("OutDir", m_outDir);
            dctInputArgs.Add("LogDir", m_logDir);
            dctInputArgs.Add("Scamin", m_lstRecmdScamins);
            dctInputArgs.Add("Cscl", m_lstRecmdCscls);

            // Locks the controls whose values feed the run; RunWorkerCompleted undoes each of
            // these steps.
            btnRun.Enabled = false;
            btnClose.Enabled = false;
            nudDist.Enabled = false;
            nudSearch.Enabled = false;
            gbOutput.Enabled = false;
            lvChecks.Enabled = false;
            toolStrip1.Enabled = false;
            btnCancel.Enabled = true;

            // Set before the worker starts so a close request arriving in between is refused.
            m_procRun = true;
            bgwTests.RunWorkerAsync(dctInputArgs);
        }

        /// <summary>
        /// Lets the user pick one or more .000 files, reads only their metadata into S57Cell
        /// objects, and appends one row per file; the full import is left to the worker. The folder
        /// of the first chosen file becomes the starting folder of the next pick and is saved on
        /// close.
        /// </summary>
        private void tbtnAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog S57FileDialog = new OpenFileDialog();
            // An empty stored folder falls back to the C drive root.
            if (m_initDir.Length == 0)
            {
                S57FileDialog.InitialDirectory = "c:\\";
            }
            else
            {
                S57FileDialog.InitialDirectory = m_initDir;
            }
            S57FileDialog.Filter = "000 files (*.000)|*.000|All files (*.*)|*.*";
            S57FileDialog.FilterIndex = 1;
            S57FileDialog.RestoreDirectory = false;
            S57FileDialog.Multiselect = true;

            if (S57FileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string[] files = S57FileDialog.FileNames;

                    if (files.Length > 0)
                    {
                        m_initDir = Path.GetDirectoryName(files[0]);
                    }

                    // Any failure stops the loop and shows the message; rows already added for
                    // earlier files stay in the list.
                    foreach (string file in files)
                    {
                        string cellName = Path.GetFileNameWithoutExtension(file);

                        S57Cell s57Cell = CreateS57Cell(file, cellName);

                        // The S57Cell travels in the row's Tag; btnRun reads it back from there
                        // when building pairs.
                        ListViewItem lvi = lvCells.Items.Add(cellName);
                        lvi.Tag = s57Cell;

                        PopulateCellList(lvi, s57Cell);
                        // Coloring relies on earlier rows already being colored, which holds here
                        // because rows are appended in order.
                        SetBackColor(lvi);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Removes every selected row, recolors the rest, and reselects the row that moved into the
        /// first removed position, or the new last row.
        /// </summary>
        private void tbtnRemove_Click(object sender, EventArgs e)
        {
            if (this.lvCells.SelectedItems.Count == 0)
            {
                return;
            }

            // Remembered before removal, since the selection is gone afterwards.
            int index = lvCells.SelectedItems[0].Index;
            // Walks the selection from its end so removing one item does not shift the positions
            // of the ones still to be removed.
            for (int i = lvCells.SelectedIndices.Count - 1; i > -1; i--)
            {
                lvCells.Items.Remove(lvCells.SelectedItems[i]);
            }
            // Every row is recolored because removal can move rows into different pairs.
            foreach (ListViewItem lvi in lvCells.Items)
            {
                SetBackColor(lvi);
            }

            lvCells.Focus();

            // Example: with four rows and only row 3 removed, index 3 equals the new count, so row
            // 2 is selected; removing the only row selects nothing because index is 0.
            if (index < lvCells.Items.Count)
            {
                lvCells.Items[index].Selected = true;
            }
            else if (index == lvCells.Items.Count && index > 0)
            {
                lvCells.Items[index - 1].Selected = true;
            }
        }

        /// <summary>
        /// Moves only the first selected row up one place; this can move it into the previous pair
        /// or swap the order inside a pair, which changes which cell is treated as Cell1.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            if (this.lvCells.SelectedItems.Count == 0)
            {
                return;
            }

            ListViewItem selItem = this.lvCells.SelectedItems[0];

            if (selItem.Index > 0)
            {
                int index = selItem.Index;
                // RemoveAt then Insert keeps the same item object, so its Tag and subitems move
                // with it.
                lvCells.Items.RemoveAt(index);
                lvCells.Items.Insert(index - 1, selItem);
                // Every row is recolored from the top because pair membership may have shifted.
                foreach (ListViewItem lvi in lvCells.Items)
                {
                    SetBackColor(lvi);
                }

                lvCells.Focus();
                // Focus is set first so the selection is visible after the move.
                selItem.Selected = true;
            }
        }

        /// <summary>
        /// Moves only the first selected row down one place, with the same effect on pairing and
        /// cell order as moving up.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (this.lvCells.SelectedItems.Count == 0)
            {
                return;
            }

            ListViewItem selItem = this.lvCells.SelectedItems[0];

            // The last row cannot move further down.
            if (selItem.Index < lvCells.Items.Count - 1)
            {
                int index = selItem.Index;
                lvCells.Items.RemoveAt(index);
                lvCells.Items.Insert(index + 1, selItem);
                // Every row is recolored from the top because pair membership may have shifted.
                foreach (ListViewItem lvi in lvCells.Items)
                {
                    SetBackColor(lvi);
                }

                lvCells.Focus();
                selItem.Selected = true;
            }
        }

        /// <summary>
        /// Colors rows so both cells of a pair share a color and neighbouring pairs alternate. Rows
        /// 0 and 1 are Linen; an even row looks at the row just above it, the last of the previous
        /// pair, and an odd row looks two rows up, and each takes the other color. Trace: row 2
        /// sees row 1 Linen and turns yellow, row 3 sees row 1 and turns yellow, row 4 sees row 3
        /// yellow and turns Linen, row 5 sees row 3 and turns Linen. Rows must be colored in index
        /// order for this to hold.
        /// </summary>
        private void SetBackColor(ListViewItem lvi)
        {
            if (lvi.Index == 0 || lvi.Index == 1)
            {
                lvi.BackColor = Color.Linen;
            }
            else
            {
                int paircell = lvi.Index - 2;
                if (lvi.Index % 2 == 0)
                {
                    paircell = lvi.Index - 1;
                }

                if (lvCells.Items[paircell].BackColor == Color.Linen)
                {
                    lvi.BackColor = Color.LightGoldenrodYellow;
                }
                else
                {
                    lvi.BackColor = Color.Linen;
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closing is refused while a run is active, also after Cancel until the worker has
        /// stopped, but settings are still saved. The tolerances
        /// are stored as whole numbers, so 12.7 is saved as 13.
        /// </summary>
        private void frmTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_procRun == true || bgwTests.IsBusy)
            {
                e.Cancel = true;

            }

            Galdara.ENCAnalyzeTool.Properties.Settings.Default.SearchTolerance = Convert.ToInt32(this.nudSearch.Value);
            Galdara.ENCAnalyzeTool.Properties.Settings.Default.DifferenceTolerance = Convert.ToInt32(this.nudDist.Value);
            Galdara.ENCAnalyzeTool.Properties.Settings.Default.ENCDir = m_initDir;
            Galdara.ENCAnalyzeTool.Properties.Settings.Default.OutDir = m_outDir;
            Galdara.ENCAnalyzeTool.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Copies the chosen folder into the text box and m_outDir; btnRun reads the text box
        /// again, so a path typed afterwards replaces this choice.
        /// </summary>
        private void btnDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                string folder = dialog.SelectedPath;
                this.txtDir.Text = folder;
                m_outDir = folder;
            }
        }

        /// <summary>
        /// CancelAsync only raises CancellationPending; the worker sees it at its next check
        /// between stages, so the running stage finishes first and RunWorkerCompleted then reports
        /// the cancellation.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            bgwTests.CancelAsync();
            btnCancel.Enabled = false;
            m_procRun = false;
        }

        /// <summary>
        /// CheckedChanged fires on both radio buttons when the choice switches; only the one that
        /// became checked rebuilds the list. Groups are cleared along with items so group names are
        /// not duplicated when the list is refilled.
        /// </summary>
        private void rbVer_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            if (rb.Checked == true)
            {
                //Recreate ListView
                lvChecks.Items.Clear();
                lvChecks.Groups.Clear();
                PopulateVerTestList();
                m_checkType = 1;
                // The search tolerance is read only by horizontal runs, so its box is disabled in
                // vertical mode.
                nudSearch.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the horizontal check list when this button becomes checked, re-ticking every
        /// box, and re-enables the search tolerance that vertical mode disabled.
        /// </summary>
        private void rbHor_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            if (rb.Checked == true)
            {
                //Recreate ListView
                lvChecks.Items.Clear();
                lvChecks.Groups.Clear();
                PopulateHorTestList();
                m_checkType = 0;
                nudSearch.Enabled = true;
            }
        }

        /// <summary>
        /// Opens at most one About window, found by its form name among the open forms, and shows
        /// it without blocking this window.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool IsOpen = false;
            foreach (Form frm in Application.OpenForms)
            {
                if (frm.Name == "frmAbout")
                {
                    IsOpen = true;
                    break;
                }
            }

            if (!IsOpen)
            {
                frmAbout frmAboutBox = new frmAbout();
                frmAboutBox.Show();
            }
        }

        /// <summary>
        /// Opens the help file from a Help folder located one level above the exe's folder, like
        /// the log and catalog folders; the HelpProvider only holds the path here.
        /// </summary>
        private void helpStripMenuItem_Click(object sender, EventArgs e)
        {
            HelpProvider hp = new HelpProvider();

            string exePath = Assembly.GetExecutingAssembly().Location;
            DirectoryInfo thisFileInfo = new DirectoryInfo(exePath);
            DirectoryInfo appLayerDir = thisFileInfo.Parent.Parent;

            hp.HelpNamespace = appLayerDir.FullName + @"\Help\ENC_Harmonization_Checker_1.0.chm";

            hp.SetHelpNavigator(this, HelpNavigator.Topic);
            Help.ShowHelp(this, hp.HelpNamespace);
        }

        #region UserRoutines

        /// <summary>
        /// Fills the alignment and density key and description lists, which stay the same whichever
        /// mode is chosen.
        /// </summary>
        private void PermanentCheckList()
        {
            m_lstHorChecks.Add("DataLimit");
            m_lstHorChecks.Add("DataAlignment");
            m_lstHorChecksDesc.Add("Data Limit");
            m_lstHorChecksDesc.Add("Data Alignment");


            m_lstDataDensChecks.Add("SoundingDensity");
            m_lstDataDensChecksDesc.Add("Sounding Density");


            m_lstVerChecks.Add("DataAlignment");
            m_lstVerChecksDesc.Add("Data Alignment");
        }

        /// <summary>
        /// Rebuilds the general key and description lists (nine entries, including plain SCAMIN)
        /// and adds three groups of ticked items: General, Alignment (data limit and data
        /// alignment) and Data Density. Each item shows a description and carries the key at the
        /// same index in its Tag.
        /// </summary>
        private void PopulateHorTestList()
        {
            // Cleared first because both populate methods refill these lists on every mode switch.
            m_lstGenChecks.Clear();
            m_lstGenChecksDesc.Clear();

            m_lstGenChecks.Add("CompilationScale");
            m_lstGenChecks.Add("HorizontalGeodeticDatum");
            m_lstGenChecks.Add("SoundingDatum");
            m_lstGenChecks.Add("CoordinateMultiplicationFactor");
            m_lstGenChecks.Add("3DMultiplicationFactor");
            m_lstGenChecks.Add("DepthAreaIntervals");
            m_lstGenChecks.Add("SCAMIN");
            m_lstGenChecks.Add("NotEncodedSCAMIN");
            m_lstGenChecks.Add("SCAMINSteps");


            m_lstGenChecksDesc.Add("Compilation Scale");
            m_lstGenChecksDesc.Add("Horizontal Geodetic Datum");
            m_lstGenChecksDesc.Add("Sounding Datum");
            m_lstGenChecksDesc.Add("Coordinate Multiplication Factor");
            m_lstGenChecksDesc.Add("3D Multiplication Factor");
            m_lstGenChecksDesc.Add("Depth Area Intervals");
            m_lstGenChecksDesc.Add("SCAMIN");
            m_lstGenChecksDesc.Add("Not encoded SCAMIN");
            m_lstGenChecksDesc.Add("SCAMIN S-65 Recommendations");

            ListViewGroup lvGroup;
            ListViewItem lvi;

            // The group's Name is what btnRun uses to find its items, so it must stay "General".
            lvGroup = new ListViewGroup("General", HorizontalAlignment.Left);
            lvGroup.Header = "General";
            lvGroup.Name = "General";
            lvChecks.Groups.Add(lvGroup);

            int icnt = 0;
            foreach (string strName in m_lstGenChecksDesc)
            {
                lvi = new ListViewItem(strName, lvGroup);
                lvi.Checked = true;
                lvi.Tag = m_lstGenChecks[icnt];
                lvChecks.Items.Add(lvi);
                icnt++;
            }

            // This constructor sets both key and header to the same text; btnRun looks the group
            // up by that key.
            lvGroup = new ListViewGroup("Alignment", "Alignment");
            lvChecks.Groups.Add(lvGroup);

            icnt = 0;
            foreach (string strName in m_lstHorChecksDesc)
            {
                lvi = new ListViewItem(strName, lvGroup);
                lvi.Checked = true;
                lvi.Tag = m_lstHorChecks[icnt];
                lvChecks.Items.Add(lvi);
                icnt++;
            }

            lvGroup = new ListViewGroup("Data Density", "Data Density");
            lvChecks.Groups.Add(lvGroup);

            icnt = 0;
            foreach (string strName in m_lstDataDensChecksDesc)
            {
                lvi = new ListViewItem(strName, lvGroup);
                lvi.Checked = true;
                lvi.Tag = m_lstDataDensChecks[icnt];
                lvChecks.Items.Add(lvi);
                icnt++;
            }
        }

        /// <summary>
        /// Same layout as the horizontal list but the general lists lack plain SCAMIN (eight
        /// entries), Alignment holds only data alignment, and no Data Density group is added.
        /// </summary>
        private void PopulateVerTestList()
        {
            m_lstGenChecks.Clear();
            m_lstGenChecksDesc.Clear();

            m_lstGenChecks.Add("CompilationScale");
            m_lstGenChecks.Add("HorizontalGeodeticDatum");
            m_lstGenChecks.Add("SoundingDatum");
            m_lstGenChecks.Add("CoordinateMultiplicationFactor");
            m_lstGenChecks.Add("3DMultiplicationFactor");
            m_lstGenChecks.Add("DepthAreaIntervals");
            m_lstGenChecks.Add("NotEncodedSCAMIN");
            m_lstGenChecks.Add("SCAMINSteps");


            m_lstGenChecksDesc.Add("Compilation Scale");
            m_lstGenChecksDesc.Add("Horizontal Geodetic Datum");
            m_lstGenChecksDesc.Add("Sounding Datum");
            m_lstGenChecksDesc.Add("Coordinate Multiplication Factor");
            m_lstGenChecksDesc.Add("3D Multiplication Factor");
            m_lstGenChecksDesc.Add("Depth Area Intervals");
            m_lstGenChecksDesc.Add("Not encoded SCAMIN");
            m_lstGenChecksDesc.Add("SCAMIN S-65 Recommendations");

            ListViewGroup lvGroup;
            ListViewItem lvi;

            lvGroup = new ListViewGroup("General", HorizontalAlignment.Left);
            lvGroup.Header = "General";
            lvGroup.Name = "General";
            lvChecks.Groups.Add(lvGroup);

            int icnt = 0;
            foreach (string strName in m_lstGenChecksDesc)
            {
                lvi = new ListViewItem(strName, lvGroup);
                lvi.Checked = true;
                lvi.Tag = m_lstGenChecks[icnt];
                lvChecks.Items.Add(lvi);
                icnt++;
            }

            lvGroup = new ListViewGroup("Alignment", "Alignment");
            lvChecks.Groups.Add(lvGroup);

            icnt = 0;
            foreach (string strName in m_lstVerChecksDesc)
            {
                lvi = new ListViewItem(strName, lvGroup);
                lvi.Checked = true;
                lvi.Tag = m_lstVerChecks[icnt];
                lvChecks.Items.Add(lvi);
                icnt++;
            }

        }

        /// <summary>
        /// Adds five subitems under the designer's columns in order: INTU under Scale, then CSCL,
        /// the HDAT text, COMF and SOMF. A missing DSID or DSPM record leaves the matching values
        /// at 0.
        /// </summary>
        private void PopulateCellList(ListViewItem lvi, S57Cell s57Cell)
        {
            ushort intu = 0;
            ushort hdat = 0;
            uint cscl = 0;
            uint comf = 0;
            uint somf = 0;

            if (s57Cell.MetaObjects.ContainsField("DSID"))
            {
                S57MetaDSID dsid = (S57MetaDSID)s57Cell.MetaObjects.GetByName("DSID");
                intu = dsid.INTU;
            }

            if (s57Cell.MetaObjects.ContainsField("DSPM"))
            {
                S57MetaDSPM dspm = (S57MetaDSPM)s57Cell.MetaObjects.GetByName("DSPM");
                cscl = dspm.CSCL;
                comf = dspm.COMF;
                somf = dspm.SOMF;
                hdat = dspm.HDAT;
            }

            lvi.SubItems.Add(intu.ToString());
            lvi.SubItems.Add(cscl.ToString());
            // The HDAT number is turned into display text through the shared search object rather
            // than shown as a raw number.
            string datumStr = m_s57Search.GetEnumString(400, hdat.ToString());
            lvi.SubItems.Add(datumStr);
            lvi.SubItems.Add(comf.ToString());
            lvi.SubItems.Add(somf.ToString());
        }

        /// <summary>
        /// True only for a non-empty, even row count: 4 rows give true, 3 and 0 give false.
        /// </summary>
        private bool IsListComplete()
        {
            if (lvCells.Items.Count == 0)
            {
                return false;
            }
            else if (lvCells.Items.Count % 2 == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Reads only the metadata of one file; when a CATALOG.031 lies in the same folder it is
        /// handed to the reader too. The reader is closed before the cell is returned, and the
        /// worker opens the file again later for the full import.
        /// </summary>
        private S57Cell CreateS57Cell(string cellPath, string cellName)
        {
            S57Reader.S57Reader reader = null;
            string dirName = Path.GetDirectoryName(cellPath);
            string catPath = dirName + @"\CATALOG.031";
            if (!File.Exists(catPath))
            {
                reader = new S57Reader.S57Reader(cellPath);
            }
            else
            {
                reader = new S57Reader.S57Reader(cellPath, catPath);
            }
            // Points the reader at the session log created at load, so all cells share one read
            // log.
            if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.ReadLogs == "1")
            {
                reader.LogPath = m_readLogPath;
            }

            S57MetaCollection objs;
            reader.ImportMetadata(out objs);
            reader.Close();

            S57Cell s57Cell = new S57Cell(cellPath);
            s57Cell.MetaObjects = objs;
            return s57Cell;
        }

        /// <summary>
        /// Finds the data limit lines two cells share and pairs them into DataLimitMatch entries
        /// for the horizontal checks. Whether SharedCellBoundaryLine returns a line chooses one of
        /// two paths; both narrow the cells' data limit dictionaries and drop parts lying on land.
        /// On failure rep gets one message and err a code: 4 when the cells don't meet, 1 when a
        /// cell has no data limit, 3 when nothing is shared, 2 when lines are entirely on land.
        /// Each later step runs only while rep is empty, so at most one message is written. Both
        /// cells are changed in place.
        /// </summary>
        private static List<DataLimitMatch> CalcDataLimits(S57Cell s57Cell1, S57Cell s57Cell2, double tolerance, out string rep, out int err)
        {
            rep = "";
            err = 0;
            List<DataLimitMatch> lstDataLimitMatch = new List<DataLimitMatch>();
            //Data Limit analysis
            bool catcovTest = false;
            string bndsTest = "";
            ILine dataCovIntersect = DataLimitLine.SharedCellBoundaryLine(s57Cell1, s57Cell2, out bndsTest, out catcovTest);

            // No shared boundary line was found directly, so the fallback works from each cell's
            // own data limit lines.
            if (dataCovIntersect == null)
            {
                if (s57Cell1.EnvelopesOverlap(s57Cell2) == false)
                {
                    rep += s57Cell1.CellName + " and " + s57Cell2.CellName + " do not intersect";
                    err = 4;
                }
                if (rep.Length == 0)
                {
                    if (DataLimitLine.CheckDataLimitExists(s57Cell1) == false || DataLimitLine.CheckDataLimitExists(s57Cell2) == false)
                    {
                        rep += "No data limit line found between " + s57Cell1.CellName + " and " + s57Cell2.CellName;
                        err = 1;
                    }
                    if (rep.Length == 0)
                    {
                        DataLimitLine.MakeCatcovUnion(s57Cell1);
                        DataLimitLine.MakeCatcovUnion(s57Cell2);

                        // 30 × 0.000009 = 0.00027; the removals below use twice that, 0.00054,
                        // which is 60 m in the same units.
                        double tolLinearSearch = c_tolDataLimitSearch * c_DDpM;          //30 meter search from ends
                        // Each call is made once per direction so both cells keep only geometries
                        // near the other cell.
                        DataLimitLine.RemoveDistantGeometries(s57Cell1, s57Cell2, 2 * tolLinearSearch, 1);
                        DataLimitLine.RemoveDistantGeometries(s57Cell2, s57Cell1, 2 * tolLinearSearch, 1);
                        DataLimitLine.SplitMultipartGeometries(ref s57Cell1);
                        DataLimitLine.SplitMultipartGeometries(ref s57Cell2);

                        // Nothing left after removal and splitting is reported the same way as
                        // non-overlapping envelopes.
                        if (s57Cell1.DctDataLimitEdgeRcids.Count == 0 || s57Cell2.DctDataLimitEdgeRcids.Count == 0)
                        {
                            rep += s57Cell1.CellName + " and " + s57Cell2.CellName + " do not intersect";
                            err = 4;
                        }

                        if (rep.Length == 0)
                        {
                            // Each cell's lines are clipped against the envelopes of both cells.
                            DataLimitLine.TrimDataLimitLines(s57Cell1.CellEnvelope, s57Cell2.CellEnvelope, s57Cell1);
                            DataLimitLine.TrimDataLimitLines(s57Cell2.CellEnvelope, s57Cell1.CellEnvelope, s57Cell2);

                            if (s57Cell1.DctDataLimitEdgeRcids.Count > 0 && s57Cell2.DctDataLimitEdgeRcids.Count > 0)
                            {
                                bool landCut1, landCut2;
                                DataLimitLine.RemoveDataLimitsOnLand(s57Cell1, out landCut1);
                                DataLimitLine.RemoveDataLimitsOnLand(s57Cell2, out landCut2);

                                // An on-land report needs both an emptied dictionary and the land
                                // flag; a dictionary emptied without the flag produces no message
                                // here.
                                if (s57Cell1.DctDataLimitEdgeRcids.Count == 0 && landCut1 == true && s57Cell2.DctDataLimitEdgeRcids.Count == 0 && landCut2 == true)
                                {
                                    rep += s57Cell1.CellName + " and " + s57Cell2.CellName + " data coverage limit line is completely on land";
                                    err = 2;
                                }
                                else if (s57Cell1.DctDataLimitEdgeRcids.Count == 0 && landCut1 == true)
                                {
                                    rep += s57Cell1.CellName + " data coverage limit line is completely on land";
                                    err = 2;
                                }
                                else if (s57Cell2.DctDataLimitEdgeRcids.Count == 0 && landCut2 == true)
                                {
                                    rep += s57Cell2.CellName + " data coverage limit line is completely on land";
                                    err = 2;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With a shared line found, previously collected entries are emptied but their
                // keys are kept, so the edges below are rebuilt from the shared boundary only.
                foreach (RcidPair c in s57Cell1.DctDataLimitEdgeRcids.Keys)
                {
                    s57Cell1.DctDataLimitEdgeRcids[c].Clear();
                    s57Cell1.DctDataLimitVtxs[c] = new Multipoint();
                    s57Cell1.DctDataLimitEdgeSegm[c].Clear();
                }

                foreach (RcidPair p in s57Cell2.DctDataLimitEdgeRcids.Keys)
                {
                    s57Cell2.DctDataLimitEdgeRcids[p].Clear();
                    s57Cell2.DctDataLimitVtxs[p] = new Multipoint();
                    s57Cell2.DctDataLimitEdgeSegm[p].Clear();
                }

                List<S57Edge> lstS57Edge1;
                List<S57Edge> lstS57Edge2;
                uint idx1;
                uint idx2;
                ILine sharedCatcov = DataLimitLine.SharedDatCovCellBoundary(s57Cell1, s57Cell2, dataCovIntersect, catcovTest, out lstS57Edge1, out lstS57Edge2, out idx1, out idx2);

                // No shared coverage boundary means nothing to pair, reported with code 3.
                if (sharedCatcov == null)
                {
                    rep += s57Cell1.CellName + " and " + s57Cell2.CellName + "  have no shared data limit lines";
                    err = 3;
                }

                if (rep.Length == 0)
                {
                    // Fills each cell's data limit dictionaries with the edges lying along the
                    // shared boundary.
                    DataLimitLine.SharedCellBoundaryEdges(s57Cell1, sharedCatcov, lstS57Edge1, idx1, catcovTest);
                    DataLimitLine.SharedCellBoundaryEdges(s57Cell2, sharedCatcov, lstS57Edge2, idx2, catcovTest);

                    // Either cell ending with no edges is also reported as nothing shared.
                    if (s57Cell1.DctDataLimitEdgeRcids.Count == 0 || s57Cell2.DctDataLimitEdgeRcids.Count == 0)
                    {
                        rep += s57Cell1.CellName + " and " + s57Cell2.CellName + "  have no shared data limit lines";
                        err = 3;
                    }

                    if (rep.Length == 0)
                    {
                        bool landCut1, landCut2;
                        DataLimitLine.RemoveDataLimitsOnLand(s57Cell1, out landCut1);
                        DataLimitLine.RemoveDataLimitsOnLand(s57Cell2, out landCut2);

                        if (s57Cell1.DctDataLimitEdgeRcids.Count == 0 && landCut1 == true && s57Cell2.DctDataLimitEdgeRcids.Count == 0 && landCut2 == true)
                        {
                            rep += s57Cell1.CellName + " and " + s57Cell2.CellName + " data coverage limit line is completely on land";
                            err = 2;
                        }
                        else if (s57Cell1.DctDataLimitEdgeRcids.Count == 0 && landCut1 == true)
                        {
                            rep += s57Cell1.CellName + " data coverage limit line is completely on land";
                            err = 2;
                        }
                        else if (s57Cell2.DctDataLimitEdgeRcids.Count == 0 && landCut2 == true)
                        {
                            rep += s57Cell2.CellName + " data coverage limit line is completely on land";
                            err = 2;
                        }
                    }
                }
            }

            // Reached on either path; pairing runs only when no error has been recorded.
            if (rep.Length == 0)
            {
                DataLimitLine.PairDataLimitLines2(s57Cell1, s57Cell2, out lstDataLimitMatch);

                // An empty pairing sets code 3; the arranging loop below then has nothing to do.
                if (lstDataLimitMatch.Count == 0)
                {
                    rep += s57Cell1.CellName + " and " + s57Cell2.CellName + "  have no shared data limit lines";
                    err = 3;
                }

                Dictionary<uint, IPolygon> dctDataCovCell1 = s57Cell1.GetDataCovGeometries();
                Dictionary<uint, IPolygon> dctDataCovCell2 = s57Cell2.GetDataCovGeometries();

                // Orders each match's segments against the data coverage polygons of both cells.
                foreach (DataLimitMatch currGpr in lstDataLimitMatch)
                {
                    currGpr.ArrangeSegments(dctDataCovCell1, dctDataCovCell2);
                }
            }
            return lstDataLimitMatch;
        }

        /// <summary>
        /// Runs the ticked checks in a fixed order: general checks once for the pair, then data
        /// limit and alignment for Cell1 against Cell2 in horChecks, then the same for Cell2
        /// against Cell1 in horChecks2 with segments, vertices and record ids swapped, then
        /// sounding density. Results stay inside the check objects and are read by the caller
        /// afterwards.
        /// </summary>
        private void RunHorTests(double tolerance, double searchTolerance, List<string> lstGenChecks, List<string> lstHorChecks, List<string> lstDataDensChecks, S57Cell s57Cell1, S57Cell s57Cell2, List<DataLimitMatch> lstDataLimitMatch, ref GeneralChecks genChecks, ref HorizontalChecks horChecks, ref HorizontalChecks horChecks2, ref DataDensityChecks densChecks)
        {
            if (lstGenChecks.Contains("CompilationScale"))
            {
                genChecks.CheckCompilationScale();
            }
            if (lstGenChecks.Contains("SCAMIN"))
            {
                genChecks.CheckScamin();
            }

            if (lstGenChecks.Contains("NotEncodedSCAMIN"))
            {
                genChecks.CheckNotEncodedScamin();
            }

            if (lstGenChecks.Contains("SCAMINSteps"))
            {
                genChecks.CheckScaminSteps();
            }

            // Either datum box runs the one combined datum check; the same holds for the two
            // multiplication factor boxes below.
            if (lstGenChecks.Contains("HorizontalGeodeticDatum") || lstGenChecks.Contains("SoundingDatum"))
            {
                genChecks.CheckDatums();
            }

            if (lstGenChecks.Contains("CoordinateMultiplicationFactor") || lstGenChecks.Contains("3DMultiplicationFactor"))
            {
                genChecks.CheckMultiplicationFact();
            }
            if (lstGenChecks.Contains("DepthAreaIntervals"))
            {
                genChecks.CheckDepthAreaIntervals();
            }

            if (lstHorChecks.Contains("DataLimit"))
            {
                // One call per matched data limit pair, using Cell1's side of the match and
                // Cell1's vertices.
                foreach (DataLimitMatch currGpr in lstDataLimitMatch)
                {
                    horChecks.CheckDataLimits2(s57Cell1, s57Cell2, currGpr.DLSegments1, currGpr.DLSegments2, currGpr.Vertexes1.ToPointCollection(),
                                               currGpr.DataLimitRcid1, currGpr.DataLimitRcid2);
                }
            }

            if (lstHorChecks.Contains("DataAlignment"))
            {
                // true marks the Cell1-to-Cell2 direction; horChecks2 is run with false.
                horChecks.CheckFeatureAlignment(true);
            }

            if (lstHorChecks.Contains("DataLimit"))
            {
                foreach (DataLimitMatch currGpr in lstDataLimitMatch)
                {
                    // Arguments are swapped so this object checks Cell2 against Cell1 with Cell2's
                    // vertices.
                    horChecks2.CheckDataLimits2(s57Cell2, s57Cell1, currGpr.DLSegments2, currGpr.DLSegments1, currGpr.Vertexes2.ToPointCollection(),
                                                currGpr.DataLimitRcid2, currGpr.DataLimitRcid1);
                }
            }

            if (lstHorChecks.Contains("DataAlignment"))
            {
                horChecks2.CheckFeatureAlignment(false);
            }

            if (lstDataDensChecks.Contains("SoundingDensity"))
            {
                densChecks.CheckSoundingDensity();
            }
        }

        /// <summary>
        /// Runs the general checks available in vertical mode, then data alignment in both
        /// directions: verChecks with true for Cell1 against Cell2, verChecks2 with false for the
        /// reverse. There is no data limit or density stage in this mode.
        /// </summary>
        private void RunVerTests(double tolerance, List<string> lstGenChecks, List<string> lstVerChecks, S57Cell s57Cell1, S57Cell s57Cell2, ref GeneralChecks genChecks, ref VerticalChecks verChecks, ref VerticalChecks verChecks2)
        {
            if (lstGenChecks.Contains("CompilationScale"))
            {
                genChecks.CheckCompilationScale();
            }

            if (lstGenChecks.Contains("SCAMINSteps"))
            {
                genChecks.CheckScaminSteps();
            }

            if (lstGenChecks.Contains("NotEncodedSCAMIN"))
            {
                genChecks.CheckNotEncodedScamin();
            }

            if (lstGenChecks.Contains("HorizontalGeodeticDatum") || lstGenChecks.Contains("SoundingDatum"))
            {
                genChecks.CheckDatums();
            }
            if (lstGenChecks.Contains("CoordinateMultiplicationFactor") || lstGenChecks.Contains("3DMultiplicationFactor"))
            {
                genChecks.CheckMultiplicationFact();
            }
            if (lstGenChecks.Contains("DepthAreaIntervals"))
            {
                genChecks.CheckDepthAreaIntervals();
            }

            if (lstVerChecks.Contains("DataAlignment"))
            {
                verChecks.CheckFeatureAlignment(true);
            }
            if (lstVerChecks.Contains("DataAlignment"))
            {
                verChecks2.CheckFeatureAlignment(false);
            }
        }


        /// <summary>
        /// Collects the alignment errors of both directions from the check objects and writes two
        /// overlay files: one carrying Cell1's metadata and multiplication factors with the first
        /// direction's errors, and one for Cell2 with the second direction's. The name takes three
        /// characters from its own cell and five from the other, so AB4X1234 with CD5Y5678 gives
        /// AB4Y5678.000 and CD5X1234.000; names shorter than eight characters make Substring throw.
        /// </summary>
        private void OutputToS57Ver(S57Cell s57Cell1, S57Cell s57Cell2, string outDir, string logDir, VerticalChecks checks, VerticalChecks checks2)
        {
            //Collect the correct errors first in insuing sequential order 
            List<S57Feature> s57Feat;
            List<S57Edge> s57Edges;
            List<S57ConnectedNode> s57ConNds;
            List<S57IsolatedNode> s57IsoNds;
            List<S57IsolatedNode3D> s57IsoNds3D;
            // The true flag matches the direction used when these checks ran.
            checks.WriteAligntErrToS57(out s57Feat, out s57Edges, out s57ConNds, out s57IsoNds, out s57IsoNds3D, true);

            List<S57Feature> s57Feat2;
            List<S57Edge> s57Edges2;
            List<S57ConnectedNode> s57ConNds2;
            List<S57IsolatedNode> s57IsoNds2;
            List<S57IsolatedNode3D> s57IsoNds3D2;
            checks2.WriteAligntErrToS57(out s57Feat2, out s57Edges2, out s57ConNds2, out s57IsoNds2, out s57IsoNds3D2, false);

            string newName1 = s57Cell1.CellName.Substring(0, 3) + s57Cell2.CellName.Substring(3, 5) + ".000";
            string outPath = outDir + "\\" + newName1;

            string logPath = "";
            if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.WriteLogs == "1")
            {
                // When WriteLogs is "1" a fresh log is created, named after the cell and stamped
                // with year, month, day, hour, minute and second.
                logPath = logDir + "\\" + s57Cell1.CellName + "_Ver_Write " + DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + "_" + DateTime.Now.Hour.ToString("00") +
                          DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".log";

                FileStream fs = File.Create(logPath);
                fs.Close();

                LogHandler.WriteLogLine(logPath, "WRITE S57 file", "");
                LogHandler.WriteLogLine2Dash(logPath, newName1, "VERTICAL CHECKS");
            }


            // logPath stays empty when write logging is off.
            S57Overlay sov = new S57Overlay(outPath, logPath);
            sov.MetaObjects = s57Cell1.MetaObjects;
            sov.S57IsolatedNodes = s57IsoNds;
            sov.S57IsolatedNodes3D = s57IsoNds3D;
            sov.S57ConnectedNodes = s57ConNds;
            sov.S57Edges = s57Edges;
            sov.S57Features = s57Feat;
            sov.Comf = s57Cell1.GetCOMF();
            sov.Somf = s57Cell1.GetSOMF();
            sov.WriteToS57File();

            string newName2 = s57Cell2.CellName.Substring(0, 3) + s57Cell1.CellName.Substring(3, 5) + ".000";
            string outPath2 = outDir + "\\" + newName2;
            {

                string logPath2 = "";
                if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.WriteLogs == "1")
                {
                    logPath2 = logDir + "\\" + s57Cell2.CellName + "_Ver_Write " + DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + "_" + DateTime.Now.Hour.ToString("00") +
                               DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".log";

                    FileStream fs2 = File.Create(logPath2);
                    fs2.Close();

                    LogHandler.WriteLogLine(logPath2, "WRITE S57 file", "");
                    LogHandler.WriteLogLine2Dash(logPath2, newName2, "VERTICAL CHECKS");
                }


                // Same steps as the first overlay, with Cell2's metadata and factors and the
                // second direction's errors.
                S57Overlay sov2 = new S57Overlay(outPath2, logPath2);
                sov2.MetaObjects = s57Cell2.MetaObjects;
                sov2.S57IsolatedNodes = s57IsoNds2;
                sov2.S57IsolatedNodes3D = s57IsoNds3D2;
                sov2.S57ConnectedNodes = s57ConNds2;
                sov2.S57Edges = s57Edges2;
                sov2.S57Features = s57Feat2;
                sov2.Comf = s57Cell2.GetCOMF();
                sov2.Somf = s57Cell2.GetSOMF();
                sov2.WriteToS57File();
            }
        }

        /// <summary>
        /// Writes the horizontal error overlays exactly as the vertical version does, but with log
        /// names marked Hor and headed HORIZONTAL CHECKS. The true and false flags passed to
        /// WriteAligntErrToS57 match the direction flags used when the checks ran.
        /// </summary>
        private void OutputToS57Hor(S57Cell s57Cell1, S57Cell s57Cell2, string outDir, string logDir, HorizontalChecks checks, HorizontalChecks checks2)
        {
            //Collect the correct errors first in insuing Hierarchical sequential order 
            List<S57Feature> s57Feat;
            List<S57Edge> s57Edges;
            List<S57ConnectedNode> s57ConNds;
            List<S57IsolatedNode> s57IsoNds;
            List<S57IsolatedNode3D> s57IsoNds3D;
            // Errors of the Cell1-to-Cell2 direction go into the overlay named after Cell1.
            checks.WriteAligntErrToS57(out s57Feat, out s57Edges, out s57ConNds, out s57IsoNds, out s57IsoNds3D, true);

            List<S57Feature> s57Feat2;
            List<S57Edge> s57Edges2;
            List<S57ConnectedNode> s57ConNds2;
            List<S57IsolatedNode> s57IsoNds2;
            List<S57IsolatedNode3D> s57IsoNds3D2;
            checks2.WriteAligntErrToS57(out s57Feat2, out s57Edges2, out s57ConNds2, out s57IsoNds2, out s57IsoNds3D2, false);

            string newName1 = s57Cell1.CellName.Substring(0, 3) + s57Cell2.CellName.Substring(3, 5) + ".000";
            string outPath = outDir + "\\" + newName1;

            string logPath = "";
            if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.WriteLogs == "1")
            {
                logPath = logDir + "\\" + s57Cell1.CellName + "_Hor_Write " + DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + "_" + DateTime.Now.Hour.ToString("00") +
                          DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".log";
                FileStream fs = File.Create(logPath);
                fs.Close();

                LogHandler.WriteLogLine(logPath, " WRITE S57 file", "");
                LogHandler.WriteLogLine2Dash(logPath, newName1, "HORIZONTAL CHECKS");
            }

            S57Overlay sov = new S57Overlay(outPath, logPath);
            sov.MetaObjects = s57Cell1.MetaObjects;
            sov.S57IsolatedNodes = s57IsoNds;
            sov.S57IsolatedNodes3D = s57IsoNds3D;
            sov.S57ConnectedNodes = s57ConNds;
            sov.S57Edges = s57Edges;
            sov.S57Features = s57Feat;
            sov.Comf = s57Cell1.GetCOMF();
            sov.Somf = s57Cell1.GetSOMF();
            sov.WriteToS57File();

            string newName2 = s57Cell2.CellName.Substring(0, 3) + s57Cell1.CellName.Substring(3, 5) + ".000";
            string outPath2 = outDir + "\\" + newName2;
            {
                string logPath2 = "";
                if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.WriteLogs == "1")
                {
                    logPath2 = logDir + "\\" + s57Cell2.CellName + "_Hor_Write " + DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + "_" + DateTime.Now.Hour.ToString("00") +
                               DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".log";

                    FileStream fs2 = File.Create(logPath2);
                    fs2.Close();

                    LogHandler.WriteLogLine(logPath2, " WRITE S57 file", "");
                    LogHandler.WriteLogLine2Dash(logPath2, newName2, "HORIZONTAL CHECKS");
                }

                // Second overlay for Cell2 with the reverse direction's errors and Cell2's
                // factors.
                S57Overlay sov2 = new S57Overlay(outPath2, logPath2);
                sov2.MetaObjects = s57Cell2.MetaObjects;
                sov2.S57IsolatedNodes = s57IsoNds2;
                sov2.S57IsolatedNodes3D = s57IsoNds3D2;
                sov2.S57ConnectedNodes = s57ConNds2;
                sov2.S57Edges = s57Edges2;
                sov2.S57Features = s57Feat2;
                sov2.Comf = s57Cell2.GetCOMF();
                sov2.Somf = s57Cell2.GetSOMF();
                sov2.WriteToS57File();
            }
        }

        /// <summary>
        /// Writes one XML report per pair: general results, then alignment for each direction, with
        /// the name order flipped to match. The density section appears only when it has results.
        /// m_checkType is read here, so the mode must not change during a run; btnRun disables the
        /// controls for that reason.
        /// </summary>
        private void OutputToXMLDoc(List<string> lstGenChecks, List<string> lstHorChecks, List<string> lstDenChecks, S57Cell s57Cell1, S57Cell s57Cell2, string outDir, List<S57AdjCheckResults> lstGenCheckRes, List<S57AdjCheckResults> lstAlignCheckRes1, List<S57AdjCheckResults> lstAlignCheckRes2, List<S57AdjCheckResults> lstDenCheckRes, string tol, string lin_tol)
        {
            // 0 maps to Horizontal and 1 to Vertical in the report text.
            string checkType = "Horizontal";
            if (m_checkType == 1)
            {
                checkType = "Vertical";
            }

            ENCAnalysisXMLOutput xmlOut = new ENCAnalysisXMLOutput(m_s57Search);
            System.Xml.XmlTextWriter xw = xmlOut.XMLDocStart(outDir, s57Cell1.CellName, s57Cell2.CellName);
            xmlOut.GeneralChecksToXML(xw, lstGenCheckRes, lstGenChecks);
            // In vertical runs this list holds the vertical check keys, because AnalyzeVerCells
            // passes them in this slot, and lin_tol is empty.
            xmlOut.AlignmentChecksToXML(xw, lstAlignCheckRes1, lstHorChecks, s57Cell1.CellName + " : " + s57Cell2.CellName, tol, lin_tol, checkType);
            xmlOut.AlignmentChecksToXML(xw, lstAlignCheckRes2, lstHorChecks, s57Cell2.CellName + " : " + s57Cell1.CellName, tol, lin_tol, checkType);
            if (lstDenCheckRes.Count > 0)
            {
                xmlOut.DataDensityChecksToXML(xw, lstDenCheckRes, lstDenChecks);
            }
            xmlOut.XMLDocStop(xw);
        }

        /// <summary>
        /// Writes a short report for a pair that was skipped, containing only the given entries,
        /// which the Analyze methods fill with one message, into the pair's folder.
        /// </summary>
        private void CancelToXMLDoc(string s57CellName1, string s57CellName2, string outDir, List<S57AdjCheckResults> lstGenCheckRes)
        {
            ENCAnalysisXMLOutput xmlOut = new ENCAnalysisXMLOutput(m_s57Search);
            System.Xml.XmlTextWriter xw = xmlOut.XMLDocStart(outDir, s57CellName1, s57CellName2);
            xmlOut.CancelationToXML(xw, lstGenCheckRes);
            xmlOut.XMLDocStop(xw);
        }

        /// <summary>
        /// Swaps cell name, feature record id and FOID between sides 1 and 2 on the first result
        /// named DataLimit, editing that object in place. The list is expected to contain such an
        /// entry.
        /// </summary>
        private static void FlipDataLimitCheckResultProps(List<S57AdjCheckResults> lstHorCheckRes2)
        {
            S57AdjCheckResults lstDataLimitErrRes = lstHorCheckRes2.Find(
            delegate(S57AdjCheckResults s57res)
            {
                return s57res.CheckName == "DataLimit";
            }
            );
            int nof = lstHorCheckRes2.IndexOf(lstDataLimitErrRes);

            string fid_tmp = lstDataLimitErrRes.FOID1;
            string cell_tmp = lstDataLimitErrRes.CellName1;
            uint rcid_tmp = lstDataLimitErrRes.FeatureRcid1;

            lstHorCheckRes2[nof].CellName1 = lstHorCheckRes2[nof].CellName2;
            lstHorCheckRes2[nof].FeatureRcid1 = lstHorCheckRes2[nof].FeatureRcid2;
            lstHorCheckRes2[nof].FOID1 = lstHorCheckRes2[nof].FOID2;

            lstHorCheckRes2[nof].CellName2 = cell_tmp;
            lstHorCheckRes2[nof].FeatureRcid2 = rcid_tmp;
            lstHorCheckRes2[nof].FOID2 = fid_tmp;
        }



        /// <summary>
        /// Builds a one-ring polygon from a fixed list of points given as x then y, in the order
        /// listed.
        /// </summary>
        private static IPolygon CreateAreaOfInterest()
        {
            IPolygon shpAoi = new Polygon();
            List<IPoint> aoiPts = new List<IPoint>();

            aoiPts.Add(new Point(16.055, 53.475));
            aoiPts.Add(new Point(17.23, 55.33));
            aoiPts.Add(new Point(17.845, 57.285));
            aoiPts.Add(new Point(18.075, 58.96));
            aoiPts.Add(new Point(16.255, 61.62));
            aoiPts.Add(new Point(18.51, 63.92));
            aoiPts.Add(new Point(21.835, 66.2));
            aoiPts.Add(new Point(39.845, 71.21));
            aoiPts.Add(new Point(29.825, 75.425));
            aoiPts.Add(new Point(4.905, 70.64));
            aoiPts.Add(new Point(-7.755, 64.54));
            aoiPts.Add(new Point(-11, 60.155));
            aoiPts.Add(new Point(-8.5, 57.05));
            aoiPts.Add(new Point(-2.25, 50.325));
            aoiPts.Add(new Point(2.76, 49.435));
            aoiPts.Add(new Point(16.05, 53.475));

            IRing aoiRing = new Ring();
            ((IPointCollection)aoiRing).AddPoints(aoiPts);
            shpAoi.AddRing(aoiRing);

            return shpAoi;
        }

        /// <summary>
        /// A pair passes when all four envelope corners of at least one cell lie inside m_aoi, and
        /// a polygon without rings lets every pair pass. Example: Cell1 fully inside and Cell2 with
        /// one corner outside gives true; both with a corner outside gives false.
        /// </summary>
        private bool CellsInAOI(S57Cell s57Cell1, S57Cell s57Cell2)
        {
            if (m_aoi.RingCollection.Count == 0) return true;

            bool llc1inAOI = Point.PointInPolygon(s57Cell1.LLCorner, m_aoi);
            bool ulc1inAOI = Point.PointInPolygon(s57Cell1.ULCorner, m_aoi);
            bool urc1inAOI = Point.PointInPolygon(s57Cell1.URCorner, m_aoi);
            bool lrc1inAOI = Point.PointInPolygon(s57Cell1.LRCorner, m_aoi);

            bool llc2inAOI = Point.PointInPolygon(s57Cell2.LLCorner, m_aoi);
            bool ulc2inAOI = Point.PointInPolygon(s57Cell2.ULCorner, m_aoi);
            bool urc2inAOI = Point.PointInPolygon(s57Cell2.URCorner, m_aoi);
            bool lrc2inAOI = Point.PointInPolygon(s57Cell2.LRCorner, m_aoi);

            bool in1Cell = true;
            bool in2Cell = true;

            if (llc1inAOI == false || ulc1inAOI == false || urc1inAOI == false || lrc1inAOI == false)
            {
                in1Cell = false;
            }

            if (llc2inAOI == false || ulc2inAOI == false || urc2inAOI == false || lrc2inAOI == false)
            {
                in2Cell = false;
            }

            if (in1Cell == true || in2Cell == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region "Main Task Routines"

        /// <summary>
        /// Worker-thread loop over the cell pairs in horizontal mode. For each pair it creates the
        /// folder outDir\Cell1_Cell2_HOR, optionally a test log, screens the usages, imports both
        /// cells fully, tests the area, computes data limits, runs the checks and writes overlays
        /// and the XML report. Returns "Ready", or "Cancelled" after setting e.Cancel at any stage
        /// boundary.
        /// </summary>
        private string AnalyzeHorCells(BackgroundWorker bgw, Dictionary<string, object> dctInputArgs, DoWorkEventArgs e)
        {
            string retVal = "Ready";
            List<List<S57Cell>> cellPairs = (List<List<S57Cell>>)dctInputArgs["CellPairs"];
            List<string> lstGenChecks = (List<string>)dctInputArgs["GenChecks"];
            List<string> lstHorChecks = (List<string>)dctInputArgs["HorChecks"];
            List<string> lstDataDensChecks = (List<string>)dctInputArgs["DenChecks"];
            string outDir = (string)dctInputArgs["OutDir"];
            string logDir = (string)dctInputArgs["LogDir"];
            string tol = dctInputArgs["Tol"].ToString() + " meters";
            string lin_tol = dctInputArgs["SearchTol"].ToString() + " meters";
            // Text copies keep meters for the report while the numbers are converted, so 10 gives
            // "10 meters" and 0.00009.
            double tolerance = (double)dctInputArgs["Tol"] * c_DDpM;
            double searchTolerance = (double)dctInputArgs["SearchTol"] * c_DDpM;
            List<string> lstRecmdScamin = (List<string>)dctInputArgs["Scamin"];
            List<string> lstRecmdCscl = (List<string>)dctInputArgs["Cscl"];
            // Six stages per pair; cnt starts at 1, so with one pair the reports are 16, 33, 50,
            // 66, 83 and 100 percent.
            double totStages = cellPairs.Count * 6.0;
            int cnt = 1;

            if (bgw.CancellationPending)
            {
                e.Cancel = true;
                return "Cancelled";
            }
            for (int h = 0; h < cellPairs.Count; h++)
            {
                List<S57AdjCheckResults> lstGenCheckRes = new List<S57AdjCheckResults>();
                List<S57AdjCheckResults> lstHorCheckRes1 = new List<S57AdjCheckResults>();
                List<S57AdjCheckResults> lstHorCheckRes2 = new List<S57AdjCheckResults>();
                List<S57AdjCheckResults> lstDataDensCheckRes = new List<S57AdjCheckResults>();


                List<S57Cell> cellPair = cellPairs[h];
                S57Cell s57Cell1 = cellPair[0];
                S57Cell s57Cell2 = cellPair[1];

                string outDirPath = outDir + "\\" + s57Cell1.CellName + "_" + s57Cell2.CellName + "_HOR";
                if (Directory.Exists(outDirPath) == false)
                {
                    Directory.CreateDirectory(outDirPath);
                }

                string logPath1 = "";
                if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.TestLogs == "1")
                {
                    logPath1 = logDir + "\\" + s57Cell1.CellName + "_" + s57Cell2.CellName + "_HOR " + DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + "_" + DateTime.Now.Hour.ToString("00") +
                                        DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".log";
                    FileStream fs = File.Create(logPath1);
                    fs.Close();

                    LogHandler.WriteLogLine(logPath1, "HORIZONTAL CHECKS", "");
                    LogHandler.WriteLogLine2Dash(logPath1, s57Cell1.CellName + "_" + s57Cell2.CellName, "");
                }

                S57MetaDSID dsid1 = (S57MetaDSID)s57Cell1.MetaObjects.GetByName("DSID");
                S57MetaDSID dsid2 = (S57MetaDSID)s57Cell2.MetaObjects.GetByName("DSID");
                // Pairs whose cells share Identificator but differ in INTU are skipped with a
                // report instead of being checked.
                if (dsid1.INTU != dsid2.INTU && s57Cell1.Identificator == s57Cell2.Identificator)
                {
                    System.Windows.Forms.Application.DoEvents();
                    S57AdjCheckResults cell_err = new S57AdjCheckResults("", s57Cell1.CellName, s57Cell2.CellName);
                    cell_err.GeneralReport = s57Cell1.CellName + " and " + s57Cell2.CellName + " not valid for horizontal tests";
                    lstGenCheckRes.Add(cell_err);

                    CancelToXMLDoc(s57Cell1.CellName, s57Cell2.CellName, outDirPath, lstGenCheckRes);

                    // A skipped pair still advances cnt by six in total, here five plus the
                    // report's own increment, so the bar stays aligned with totStages.
                    cnt += 5;

                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                    continue;

                }
                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }

                //Load file lists
                S57Reader.S57Reader reader = null;
                // Full import into the S57Cell objects that so far hold only metadata; the reader
                // is closed even when Import throws, and the exception then ends the run and
                // reaches RunWorkerCompleted as e.Error.
                for (int j = 0; j < 2; j++)
                {
                    S57Cell s57Cell = cellPair[j];
                    reader = new S57Reader.S57Reader(s57Cell.CellPath);
                    try
                    {
                        reader.Import(s57Cell);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }

                //Check if the cells are within the project area
                if (CellsInAOI(s57Cell1, s57Cell2) == false)
                {
                    System.Windows.Forms.Application.DoEvents();
                    S57AdjCheckResults cell_err = new S57AdjCheckResults("", s57Cell1.CellName, s57Cell2.CellName);
                    cell_err.GeneralReport = "The ENC cells you are trying to process are outside the INTERREG Area. You need a licensed version of this software to proceed. www.chartvendor.example";
                    lstGenCheckRes.Add(cell_err);

                    CancelToXMLDoc(s57Cell1.CellName, s57Cell2.CellName, outDirPath, lstGenCheckRes);

                    // One stage has already been reported, so four plus one completes the six.
                    cnt += 4;
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                    continue;
                }
                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }

                //Data Limit or Adjacency analysis
                string rep;
                int err;
                // Mutates both cells' data limit dictionaries, which the check objects below then
                // read.
                List<DataLimitMatch> lstDataLimitMatch = CalcDataLimits(s57Cell1, s57Cell2, tolerance, out rep, out err);

                if (err > 0)
                {
                    // Trailing spaces and commas are stripped before the message goes into the
                    // report.
                    rep = rep.TrimEnd().TrimEnd(',');
                    S57AdjCheckResults cell_err = new S57AdjCheckResults("", s57Cell1.CellName, s57Cell2.CellName);
                    cell_err.GeneralReport = rep;
                    lstGenCheckRes.Add(cell_err);
                    CancelToXMLDoc(s57Cell1.CellName, s57Cell2.CellName, outDirPath, lstGenCheckRes);

                    System.Windows.Forms.Application.DoEvents();
                    // Two stages have already been reported, so three plus one completes the six.
                    cnt += 3;
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);

                    continue;
                }


                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }


                // All check objects share the same cells and search object; the two
                // HorizontalChecks differ only in the direction RunHorTests uses with them.
                GeneralChecks genChecks = new GeneralChecks();
                genChecks.Cell1 = s57Cell1;
                genChecks.Cell2 = s57Cell2;
                genChecks.S57ObjectSearch = m_s57Search;
                genChecks.RecommendedScamin = lstRecmdScamin;
                genChecks.RecommendedCscl = lstRecmdCscl;
                HorizontalChecks horChecks = new HorizontalChecks(tolerance, searchTolerance, 1.0);
                horChecks.Cell1 = s57Cell1;
                horChecks.Cell2 = s57Cell2;
                horChecks.DataLimitMatch = lstDataLimitMatch;
                horChecks.S57ObjectSearch = m_s57Search;

                HorizontalChecks horChecks2 = new HorizontalChecks(tolerance, searchTolerance, 1.0);
                horChecks2.Cell1 = s57Cell1;
                horChecks2.Cell2 = s57Cell2;
                horChecks2.DataLimitMatch = lstDataLimitMatch;
                horChecks2.S57ObjectSearch = m_s57Search;

                DataDensityChecks densChecks = new DataDensityChecks(lstDataLimitMatch, 1.0);
                densChecks.Cell1 = s57Cell1;
                densChecks.Cell2 = s57Cell2;
                densChecks.S57ObjectSearch = m_s57Search;

                // General results are read right after the run; alignment and density results are
                // read after the next cancellation check.
                RunHorTests(tolerance, searchTolerance, lstGenChecks, lstHorChecks, lstDataDensChecks, s57Cell1, s57Cell2, lstDataLimitMatch, ref genChecks, ref horChecks, ref horChecks2, ref densChecks); lstGenCheckRes = genChecks.CheckResults;
                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }


                lstHorCheckRes1 = horChecks.CheckResults;
                lstHorCheckRes2 = horChecks2.CheckResults;
                lstDataDensCheckRes = densChecks.CheckResults;
                // Overlays are written before the XML report, each stage followed by a progress
                // report and a cancellation check.
                OutputToS57Hor(s57Cell1, s57Cell2, outDirPath, logDir, horChecks, horChecks2);
                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }

                OutputToXMLDoc(lstGenChecks, lstHorChecks, lstDataDensChecks, s57Cell1, s57Cell2, outDirPath, lstGenCheckRes, lstHorCheckRes1, lstHorCheckRes2, lstDataDensCheckRes, tol, lin_tol);

                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }
            }
            return retVal;
        }

        /// <summary>
        /// Worker-thread loop over the cell pairs in vertical mode, five stages per pair. Each pair
        /// gets the folder outDir\Cell1_Cell2_VER, then the cells are imported and screened in
        /// order: area test, usages must differ, data coverages must overlap. Pairs that pass get
        /// general and alignment checks, two overlay files and an XML report; no data limit
        /// analysis is done.
        /// </summary>
        private string AnalyzeVerCells(BackgroundWorker bgw, Dictionary<string, object> dctInputArgs, DoWorkEventArgs e)
        {
            string retVal = "Ready";
            List<List<S57Cell>> cellPairs = (List<List<S57Cell>>)dctInputArgs["CellPairs"];
            List<string> lstGenChecks = (List<string>)dctInputArgs["GenChecks"];
            List<string> lstVerChecks = (List<string>)dctInputArgs["VerChecks"];
            string outDir = (string)dctInputArgs["OutDir"];
            string logDir = (string)dctInputArgs["LogDir"];
            string tol = dctInputArgs["Tol"].ToString() + " meters";
            double tolerance = (double)dctInputArgs["Tol"] * c_DDpM;
            List<string> lstRecmdScamin = (List<string>)dctInputArgs["Scamin"];
            List<string> lstRecmdCscl = (List<string>)dctInputArgs["Cscl"];
            // Five stages per pair; with one pair the reports are 20, 40, 60, 80 and 100 percent.
            double totStages = cellPairs.Count * 5.0;
            int cnt = 1;
            if (bgw.CancellationPending)
            {
                e.Cancel = true;
                return "Cancelled";
            }
            for (int h = 0; h < cellPairs.Count; h++)
            {
                List<S57AdjCheckResults> lstGenCheckRes = new List<S57AdjCheckResults>();
                List<S57AdjCheckResults> lstVerCheckRes1 = new List<S57AdjCheckResults>();
                List<S57AdjCheckResults> lstVerCheckRes2 = new List<S57AdjCheckResults>();

                List<S57Cell> cellPair = cellPairs[h];
                S57Cell s57Cell1 = cellPair[0];
                S57Cell s57Cell2 = cellPair[1];


                string outDirPath = outDir + "\\" + s57Cell1.CellName + "_" + s57Cell2.CellName + "_VER";
                if (Directory.Exists(outDirPath) == false)
                {
                    Directory.CreateDirectory(outDirPath);
                }


                string logPath1 = "";
                if (Galdara.ENCAnalyzeTool.Properties.Settings.Default.TestLogs == "1")
                {
                    logPath1 = logDir + "\\" + s57Cell1.CellName + "_" + s57Cell2.CellName + "_VER " + DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + "_" + DateTime.Now.Hour.ToString("00") +
                                        DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + ".log";
                    FileStream fs = File.Create(logPath1);
                    fs.Close();

                    LogHandler.WriteLogLine(logPath1, "VERTICAL CHECKS", "");
                    LogHandler.WriteLogLine2Dash(logPath1, s57Cell1.CellName + "_" + s57Cell2.CellName, "");
                }


                // DSID is read from the metadata loaded at Add time; the usage test only happens
                // after the area test.
                S57MetaDSID dsid1 = (S57MetaDSID)s57Cell1.MetaObjects.GetByName("DSID");
                S57MetaDSID dsid2 = (S57MetaDSID)s57Cell2.MetaObjects.GetByName("DSID");

                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }

                S57Reader.S57Reader reader = null;
                // Full import of both cells; the reader is closed even when Import throws.
                for (int i = 0; i < 2; i++)
                {
                    S57Cell s57Cell = cellPair[i];
                    reader = new S57Reader.S57Reader(s57Cell.CellPath);

                    try
                    {
                        reader.Import(s57Cell);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }

                //Check if the cells are within the project area
                if (CellsInAOI(s57Cell1, s57Cell2) == false)
                {
                    System.Windows.Forms.Application.DoEvents();
                    S57AdjCheckResults cell_err = new S57AdjCheckResults("", s57Cell1.CellName, s57Cell2.CellName);
                    cell_err.GeneralReport = "The ENC cells you are trying to process are outside the INTERREG Area. You need a licensed version of this software to proceed. www.chartvendor.example";
                    lstGenCheckRes.Add(cell_err);

                    CancelToXMLDoc(s57Cell1.CellName, s57Cell2.CellName, outDirPath, lstGenCheckRes);

                    // One stage has already been reported, so three plus one completes the five.
                    cnt += 3;
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                    continue;
                }

                bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                if (bgw.CancellationPending)
                {
                    e.Cancel = true;
                    return "Cancelled";
                }


                // Vertical checks need cells of different usages, the opposite of the horizontal
                // screen.
                if (dsid1.INTU == dsid2.INTU)
                {
                    System.Windows.Forms.Application.DoEvents();
                    S57AdjCheckResults cell_err = new S57AdjCheckResults("", s57Cell1.CellName, s57Cell2.CellName);
                    cell_err.GeneralReport = s57Cell1.CellName + " and " + s57Cell2.CellName + " must be different usages";
                    lstGenCheckRes.Add(cell_err);

                    CancelToXMLDoc(s57Cell1.CellName, s57Cell2.CellName, outDirPath, lstGenCheckRes);

                    // Two stages have already been reported, so two plus one completes the five.
                    cnt += 2;
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);

                    continue;
                }
                //Data Limit analysis
                else if (s57Cell1.DataCovOverlap(s57Cell2) == false)
                {
                    System.Windows.Forms.Application.DoEvents();
                    S57AdjCheckResults cell_err = new S57AdjCheckResults("", s57Cell1.CellName, s57Cell2.CellName);
                    cell_err.GeneralReport = s57Cell1.CellName + " and " + s57Cell2.CellName + " data coverages don't overlap";
                    lstGenCheckRes.Add(cell_err);

                    CancelToXMLDoc(s57Cell1.CellName, s57Cell2.CellName, outDirPath, lstGenCheckRes);

                    cnt += 2;
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                }
                else
                {
                    GeneralChecks genChecks = new GeneralChecks();
                    genChecks.Cell1 = s57Cell1;
                    genChecks.Cell2 = s57Cell2;
                    genChecks.S57ObjectSearch = m_s57Search;
                    genChecks.RecommendedScamin = lstRecmdScamin;
                    genChecks.RecommendedCscl = lstRecmdCscl;
                    Dictionary<uint, IPolygon> dctDataCovCell1 = s57Cell1.GetDataCovGeometries();
                    Dictionary<uint, IPolygon> dctDataCovCell2 = s57Cell2.GetDataCovGeometries();
                    VerticalChecks verChecks = new VerticalChecks(tolerance, 1.0);
                    verChecks.Cell1 = s57Cell1;
                    verChecks.Cell2 = s57Cell2;
                    verChecks.S57ObjectSearch = m_s57Search;
                    // ToList gives each check object its own list, while the polygon objects
                    // themselves are shared.
                    verChecks.DataCovPolygons1 = dctDataCovCell1.Values.ToList<IPolygon>();
                    verChecks.DataCovPolygons2 = dctDataCovCell2.Values.ToList<IPolygon>();
                    VerticalChecks verChecks2 = new VerticalChecks(tolerance, 1.0);
                    verChecks2.Cell1 = s57Cell1;
                    verChecks2.Cell2 = s57Cell2;
                    verChecks2.S57ObjectSearch = m_s57Search;
                    verChecks2.DataCovPolygons1 = dctDataCovCell1.Values.ToList<IPolygon>();
                    verChecks2.DataCovPolygons2 = dctDataCovCell2.Values.ToList<IPolygon>();

                    RunVerTests(tolerance, lstGenChecks, lstVerChecks, s57Cell1, s57Cell2, ref genChecks, ref verChecks, ref verChecks2); lstGenCheckRes = genChecks.CheckResults;
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                    if (bgw.CancellationPending)
                    {
                        e.Cancel = true;
                        return "Cancelled";
                    }


                    lstVerCheckRes1 = verChecks.CheckResults;
                    lstVerCheckRes2 = verChecks2.CheckResults;
                    OutputToS57Ver(s57Cell1, s57Cell2, outDirPath, logDir, verChecks, verChecks2);
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                    if (bgw.CancellationPending)
                    {
                        e.Cancel = true;
                        return "Cancelled";
                    }

                    // Empty density key and result lists plus an empty lin_tol, so the XML report
                    // has no density section.
                    OutputToXMLDoc(lstGenChecks, lstVerChecks, new List<string>(), s57Cell1, s57Cell2, outDirPath, lstGenCheckRes, lstVerCheckRes1, lstVerCheckRes2, new List<S57AdjCheckResults>(), tol, "");
                    bgw.ReportProgress((int)(cnt++ / totStages * 100), s57Cell1.CellName + " - " + s57Cell2.CellName);
                    if (bgw.CancellationPending)
                    {
                        e.Cancel = true;
                        return "Cancelled";
                    }
                }
            }
            return retVal;
        }
        #endregion


        #region "BgWorker Trigger Events"
        /// <summary>
        /// Runs on the worker thread and reads m_checkType as it stands when the worker starts. The
        /// returned string becomes e.Result, and an exception thrown in either Analyze method
        /// surfaces as e.Error in RunWorkerCompleted.
        /// </summary>
        private void bgwTests_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            Dictionary<string, object> dctInputArgs = (Dictionary<string, object>)e.Argument;
            if (m_checkType == 0)
            {
                e.Result = AnalyzeHorCells(worker, dctInputArgs, e);
            }
            else
            {
                e.Result = AnalyzeVerCells(worker, dctInputArgs, e);
            }
        }

        /// <summary>
        /// Runs on the UI thread; UserState carries the "Cell1 - Cell2" label of the pair being
        /// processed.
        /// </summary>
        private void bgwTests_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values of 100 or above are set to 100, the bar's default Maximum.
            if (e.ProgressPercentage < 100)
            {
                this.tspbProgress.Value = e.ProgressPercentage;
            }
            else
            {
                // makes the progress bar to jump to 100%
                this.tspbProgress.Value = 100;
            }

            tsslProc.Text = e.UserState.ToString();

        }

        /// <summary>
        /// Re-enables the controls btnRun locked and reports the outcome. Cancelled is tested
        /// before Error and Result because reading Result of a cancelled or failed run throws.
        /// </summary>
        private void bgwTests_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnRun.Enabled = true;
            btnClose.Enabled = true;
            nudDist.Enabled = true;

            // The search box stays disabled in vertical mode, as rbVer left it.
            if (m_checkType == 0)
            {
                nudSearch.Enabled = true;
            }

            gbOutput.Enabled = true;
            lvChecks.Enabled = true;
            toolStrip1.Enabled = true;
            btnCancel.Enabled = false;
            // Clearing the flag here allows the window to close again.
            m_procRun = false;


            if (e.Cancelled == true)
            {
                this.tspbProgress.Value = 100;
                this.tsslProc.Text = "Cancelled";
                System.Windows.Forms.MessageBox.Show("The task has been cancelled", "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            else if (e.Error != null)
            {
                this.tsslProc.Text = e.Error.Message;
                System.Windows.Forms.MessageBox.Show("Error. Details: " + e.Error.ToString(), "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                this.tsslProc.Text = e.Result.ToString();
                MessageBox.Show("The task has been completed", "ENC Harmonization Checker", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }


        }

        #endregion



    }
}
