namespace Galdara.ENCAnalyzeTool
{
    partial class frmTool
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTool));
            this.lvCells = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chScale = new System.Windows.Forms.ColumnHeader();
            this.chCscl = new System.Windows.Forms.ColumnHeader();
            this.chHdat = new System.Windows.Forms.ColumnHeader();
            this.chComf = new System.Windows.Forms.ColumnHeader();
            this.chSomf = new System.Windows.Forms.ColumnHeader();
            this.rbHor = new System.Windows.Forms.RadioButton();
            this.rbVer = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labTol = new System.Windows.Forms.Label();
            this.btnRun = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nudDist = new System.Windows.Forms.NumericUpDown();
            this.nudSearch = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.gbOutput = new System.Windows.Forms.GroupBox();
            this.btnDir = new System.Windows.Forms.Button();
            this.txtDir = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbButtons = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.ssAnalysis = new System.Windows.Forms.StatusStrip();
            this.tsslProc = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspbProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbtnAdd = new System.Windows.Forms.ToolStripButton();
            this.tbtnRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsddbHelp = new System.Windows.Forms.ToolStripDropDownButton();
            this.helpStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bgwTests = new System.ComponentModel.BackgroundWorker();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.lvChecks = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSearch)).BeginInit();
            this.gbOutput.SuspendLayout();
            this.gbButtons.SuspendLayout();
            this.ssAnalysis.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvCells
            // 
            this.lvCells.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chScale,
            this.chCscl,
            this.chHdat,
            this.chComf,
            this.chSomf});
            this.lvCells.FullRowSelect = true;
            this.lvCells.GridLines = true;
            this.lvCells.Location = new System.Drawing.Point(16, 87);
            this.lvCells.Name = "lvCells";
            this.lvCells.Size = new System.Drawing.Size(557, 265);
            this.lvCells.TabIndex = 0;
            this.lvCells.UseCompatibleStateImageBehavior = false;
            this.lvCells.View = System.Windows.Forms.View.Details;
            // 
            // chName
            // 
            this.chName.Text = "Name";
            this.chName.Width = 90;
            // 
            // chScale
            // 
            this.chScale.Text = "Scale";
            this.chScale.Width = 50;
            // 
            // chCscl
            // 
            this.chCscl.Text = "Compilation Scale";
            this.chCscl.Width = 90;
            // 
            // chHdat
            // 
            this.chHdat.Text = "Horizontal Datum";
            this.chHdat.Width = 180;
            // 
            // chComf
            // 
            this.chComf.Text = "Coordinate MF";
            this.chComf.Width = 80;
            // 
            // chSomf
            // 
            this.chSomf.Text = "Sounding MF";
            // 
            // rbHor
            // 
            this.rbHor.AutoSize = true;
            this.rbHor.Checked = true;
            this.rbHor.Location = new System.Drawing.Point(14, 21);
            this.rbHor.Name = "rbHor";
            this.rbHor.Size = new System.Drawing.Size(111, 17);
            this.rbHor.TabIndex = 4;
            this.rbHor.TabStop = true;
            this.rbHor.Text = "Horizontal Checks";
            this.rbHor.UseVisualStyleBackColor = true;
            this.rbHor.CheckedChanged += new System.EventHandler(this.rbHor_CheckedChanged);
            // 
            // rbVer
            // 
            this.rbVer.AutoSize = true;
            this.rbVer.Location = new System.Drawing.Point(151, 21);
            this.rbVer.Name = "rbVer";
            this.rbVer.Size = new System.Drawing.Size(99, 17);
            this.rbVer.TabIndex = 5;
            this.rbVer.TabStop = true;
            this.rbVer.Text = "Vertical Checks";
            this.rbVer.UseVisualStyleBackColor = true;
            this.rbVer.CheckedChanged += new System.EventHandler(this.rbVer_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbVer);
            this.groupBox1.Controls.Add(this.rbHor);
            this.groupBox1.Location = new System.Drawing.Point(637, 28);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(258, 52);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Test Types";
            // 
            // labTol
            // 
            this.labTol.AutoSize = true;
            this.labTol.Location = new System.Drawing.Point(334, 26);
            this.labTol.Name = "labTol";
            this.labTol.Size = new System.Drawing.Size(170, 13);
            this.labTol.TabIndex = 7;
            this.labTol.Text = "Edge Matching Tolerance (meters)";
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(605, 13);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 28);
            this.btnRun.TabIndex = 8;
            this.btnRun.Text = "Run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nudDist);
            this.groupBox2.Controls.Add(this.nudSearch);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.labTol);
            this.groupBox2.Location = new System.Drawing.Point(16, 358);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(603, 52);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Tolerances";
            // 
            // nudDist
            // 
            this.nudDist.Location = new System.Drawing.Point(520, 22);
            this.nudDist.Name = "nudDist";
            this.nudDist.Size = new System.Drawing.Size(67, 20);
            this.nudDist.TabIndex = 10;
            // 
            // nudSearch
            // 
            this.nudSearch.Location = new System.Drawing.Point(231, 22);
            this.nudSearch.Name = "nudSearch";
            this.nudSearch.Size = new System.Drawing.Size(67, 20);
            this.nudSearch.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(209, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Linear Object Search at Data Limit (meters)";
            // 
            // gbOutput
            // 
            this.gbOutput.Controls.Add(this.btnDir);
            this.gbOutput.Controls.Add(this.txtDir);
            this.gbOutput.Controls.Add(this.label2);
            this.gbOutput.Location = new System.Drawing.Point(16, 28);
            this.gbOutput.Name = "gbOutput";
            this.gbOutput.Size = new System.Drawing.Size(615, 53);
            this.gbOutput.TabIndex = 11;
            this.gbOutput.TabStop = false;
            this.gbOutput.Text = "Output";
            // 
            // btnDir
            // 
            this.btnDir.Location = new System.Drawing.Point(577, 15);
            this.btnDir.Name = "btnDir";
            this.btnDir.Size = new System.Drawing.Size(28, 28);
            this.btnDir.TabIndex = 2;
            this.btnDir.Text = "...";
            this.btnDir.UseVisualStyleBackColor = true;
            this.btnDir.Click += new System.EventHandler(this.btnDir_Click);
            // 
            // txtDir
            // 
            this.txtDir.Location = new System.Drawing.Point(69, 19);
            this.txtDir.Name = "txtDir";
            this.txtDir.Size = new System.Drawing.Size(492, 20);
            this.txtDir.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Directory";
            // 
            // gbButtons
            // 
            this.gbButtons.Controls.Add(this.btnCancel);
            this.gbButtons.Controls.Add(this.btnClose);
            this.gbButtons.Controls.Add(this.btnRun);
            this.gbButtons.Location = new System.Drawing.Point(16, 416);
            this.gbButtons.Name = "gbButtons";
            this.gbButtons.Size = new System.Drawing.Size(879, 47);
            this.gbButtons.TabIndex = 12;
            this.gbButtons.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(696, 13);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(788, 13);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 28);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ssAnalysis
            // 
            this.ssAnalysis.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslProc,
            this.tspbProgress});
            this.ssAnalysis.Location = new System.Drawing.Point(0, 472);
            this.ssAnalysis.Name = "ssAnalysis";
            this.ssAnalysis.Size = new System.Drawing.Size(907, 22);
            this.ssAnalysis.TabIndex = 13;
            this.ssAnalysis.Text = "Status";
            // 
            // tsslProc
            // 
            this.tsslProc.AutoSize = false;
            this.tsslProc.Name = "tsslProc";
            this.tsslProc.Size = new System.Drawing.Size(220, 17);
            // 
            // tspbProgress
            // 
            this.tspbProgress.AutoSize = false;
            this.tspbProgress.Name = "tspbProgress";
            this.tspbProgress.Size = new System.Drawing.Size(660, 16);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnAdd,
            this.tbtnRemove,
            this.toolStripSeparator1,
            this.tsddbHelp});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(907, 25);
            this.toolStrip1.TabIndex = 15;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tbtnAdd
            // 
            this.tbtnAdd.Image = ((System.Drawing.Image)(resources.GetObject("tbtnAdd.Image")));
            this.tbtnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnAdd.Name = "tbtnAdd";
            this.tbtnAdd.Size = new System.Drawing.Size(46, 22);
            this.tbtnAdd.Text = "Add";
            this.tbtnAdd.Click += new System.EventHandler(this.tbtnAdd_Click);
            // 
            // tbtnRemove
            // 
            this.tbtnRemove.Image = ((System.Drawing.Image)(resources.GetObject("tbtnRemove.Image")));
            this.tbtnRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbtnRemove.Name = "tbtnRemove";
            this.tbtnRemove.Size = new System.Drawing.Size(66, 22);
            this.tbtnRemove.Text = "Remove";
            this.tbtnRemove.Click += new System.EventHandler(this.tbtnRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsddbHelp
            // 
            this.tsddbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsddbHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpStripMenuItem,
            this.toolStripSeparator2,
            this.aboutToolStripMenuItem});
            this.tsddbHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsddbHelp.Image")));
            this.tsddbHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbHelp.Name = "tsddbHelp";
            this.tsddbHelp.Size = new System.Drawing.Size(41, 22);
            this.tsddbHelp.Text = "Help";
            // 
            // helpStripMenuItem
            // 
            this.helpStripMenuItem.Name = "helpStripMenuItem";
            this.helpStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.helpStripMenuItem.Text = "ENC Harmonization Checker Help";
            this.helpStripMenuItem.Click += new System.EventHandler(this.helpStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(228, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // bgwTests
            // 
            this.bgwTests.WorkerReportsProgress = true;
            this.bgwTests.WorkerSupportsCancellation = true;
            this.bgwTests.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwTests_DoWork);
            this.bgwTests.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwTests_RunWorkerCompleted);
            this.bgwTests.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwTests_ProgressChanged);
            // 
            // btnDown
            // 
            this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
            this.btnDown.Location = new System.Drawing.Point(591, 164);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(28, 28);
            this.btnDown.TabIndex = 17;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
            this.btnUp.Location = new System.Drawing.Point(591, 112);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(28, 28);
            this.btnUp.TabIndex = 16;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // lvChecks
            // 
            this.lvChecks.BackgroundImage = global::Galdara.ENCAnalyzeTool.Properties.Resources.BlastReg22;
            this.lvChecks.CheckBoxes = true;
            this.lvChecks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvChecks.Location = new System.Drawing.Point(638, 86);
            this.lvChecks.Name = "lvChecks";
            this.lvChecks.Size = new System.Drawing.Size(257, 324);
            this.lvChecks.TabIndex = 14;
            this.lvChecks.UseCompatibleStateImageBehavior = false;
            this.lvChecks.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Tests";
            this.columnHeader1.Width = 300;
            // 
            // frmTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(907, 494);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.lvChecks);
            this.Controls.Add(this.ssAnalysis);
            this.Controls.Add(this.gbButtons);
            this.Controls.Add(this.gbOutput);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lvCells);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmTool";
            this.Text = "ENC Harmonization Checker. Developed with support from EU Interreg IVB North Sea Region Programme";
            this.Load += new System.EventHandler(this.frmTool_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTool_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSearch)).EndInit();
            this.gbOutput.ResumeLayout(false);
            this.gbOutput.PerformLayout();
            this.gbButtons.ResumeLayout(false);
            this.ssAnalysis.ResumeLayout(false);
            this.ssAnalysis.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvCells;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chScale;
        private System.Windows.Forms.RadioButton rbHor;
        private System.Windows.Forms.RadioButton rbVer;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labTol;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.ColumnHeader chCscl;
        private System.Windows.Forms.ColumnHeader chComf;
        private System.Windows.Forms.ColumnHeader chSomf;
        private System.Windows.Forms.ColumnHeader chHdat;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbOutput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDir;
        private System.Windows.Forms.TextBox txtDir;
        private System.Windows.Forms.GroupBox gbButtons;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.StatusStrip ssAnalysis;
        private System.Windows.Forms.ToolStripStatusLabel tsslProc;
        private System.Windows.Forms.ToolStripProgressBar tspbProgress;
        private System.Windows.Forms.NumericUpDown nudSearch;
        private System.Windows.Forms.NumericUpDown nudDist;
        private System.Windows.Forms.ListView lvChecks;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tbtnAdd;
        private System.Windows.Forms.ToolStripButton tbtnRemove;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.ComponentModel.BackgroundWorker bgwTests;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton tsddbHelp;
        private System.Windows.Forms.ToolStripMenuItem helpStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    }
}
