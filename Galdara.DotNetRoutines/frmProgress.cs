/*
 * A fixed-border, always-on-top progress window that cannot be maximized. From top to bottom it
 * holds a main label, a secondary label, a progress bar and a status bar. The controls are public
 * fields so that callers can set text and progress directly. The load and status-panel handlers
 * are empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galdara.DotNetRoutines
{
	public class frmProgress : System.Windows.Forms.Form
	{
		/// <summary>
		/// The bar keeps the ProgressBar default range of 0 to 100 unless a caller sets Minimum and
		/// Maximum.
		/// </summary>
		public System.Windows.Forms.ProgressBar pbProgress;
		public System.Windows.Forms.StatusBar sbStatus;
		public System.Windows.Forms.Label lblMainText;
		public System.Windows.Forms.Label lblSecondaryText;
		private System.ComponentModel.Container components;

		public frmProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// pbProgress
			//
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			//
			// sbStatus
			//
			this.sbStatus = new System.Windows.Forms.StatusBar();
			//
			// lblMainText
			//
			this.lblMainText = new System.Windows.Forms.Label();
			//
			// lblSecondaryText
			//
			this.lblSecondaryText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pbProgress
			// 
			this.pbProgress.Location = new System.Drawing.Point(8, 56);
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Size = new System.Drawing.Size(360, 16);
			this.pbProgress.TabIndex = 0;
			// 
			// sbStatus
			// 
			this.sbStatus.Location = new System.Drawing.Point(0, 77);
			this.sbStatus.Name = "sbStatus";
			this.sbStatus.Size = new System.Drawing.Size(376, 16);
			this.sbStatus.TabIndex = 1;
			this.sbStatus.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.sbStatus_PanelClick);
			// 
			// lblMainText
			// 
			this.lblMainText.Location = new System.Drawing.Point(8, 8);
			this.lblMainText.Name = "lblMainText";
			this.lblMainText.Size = new System.Drawing.Size(360, 16);
			this.lblMainText.TabIndex = 2;
			// 
			// lblSecondaryText
			// 
			this.lblSecondaryText.Location = new System.Drawing.Point(8, 32);
			this.lblSecondaryText.Name = "lblSecondaryText";
			this.lblSecondaryText.Size = new System.Drawing.Size(360, 16);
			this.lblSecondaryText.TabIndex = 3;
			// 
			// frmProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(376, 93);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblSecondaryText,
																		  this.lblMainText,
																		  this.sbStatus,
																		  this.pbProgress});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmProgress";
			this.Text = "frmProgress";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.frmProgress_Load);
			this.ResumeLayout(false);
		}
		#endregion
		private void frmProgress_Load(object sender, System.EventArgs e)
		{
		}

		private void sbStatus_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
		
		}
	}
}
