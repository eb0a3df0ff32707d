using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TORNEVAN
{
	/// <summary>
	/// Help -> About: the program's name and version.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOK;

		// -------------------------------------------------------------------
		// name : About
		// desc : constructor of About
		// -------------------------------------------------------------------
		public About()
		{
			InitializeComponent();
		}

		// -------------------------------------------------------------------
		// name : InitializeComponent
		// desc : initialization of the dialog
		// -------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// picIcon
			// 
			this.picIcon.Image = SystemIcons.Information.ToBitmap();
			this.picIcon.Location = new System.Drawing.Point(16, 16);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.TabStop = false;
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(60, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(240, 20);
			this.lblName.Text = AppUtil.ApplicationName;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(60, 40);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(240, 20);
			this.lblVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(220, 76);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(316, 112);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About " + AppUtil.ApplicationName;
			this.ResumeLayout(false);
		}
	}
}
