using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ErrorLogger;
using FileManager;

namespace TORNEVAN
{
	/// <summary>
	/// Asks for a project name and folder and creates the project there. DialogResult: OK = the
	/// new project is active, Abort = creating it failed (the previous project stays active),
	/// Cancel = nothing done.
	/// </summary>
	public class NewProject : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private bool _reloadsOLBar;

		// -------------------------------------------------------------------
		// name : NewProject
		// desc : constructor; the project folder starts at the DA600 working folder
		// -------------------------------------------------------------------
		public NewProject() : this(true)
		{
		}

		// -------------------------------------------------------------------
		// name : NewProject
		// desc : reloadsOLBar = false keeps the outlook bar (DeviceAccess import)
		// -------------------------------------------------------------------
		public NewProject(bool reloadsOLBar)
		{
			InitializeComponent();
			_reloadsOLBar = reloadsOLBar;
			txtPath.Text = AppUtil.GetFolderSettings().DA600WorkingDir;
		}

		// -------------------------------------------------------------------
		// name : InitializeComponent
		// desc : initialization of the dialog
		// -------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblPath = new System.Windows.Forms.Label();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(12, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(100, 20);
			this.lblName.Text = AppUtil.GetMessage("ID_MF_PROJECT_NAME");
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(116, 14);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(312, 20);
			this.txtName.TabIndex = 0;
			// 
			// lblPath
			// 
			this.lblPath.Location = new System.Drawing.Point(12, 50);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(100, 20);
			this.lblPath.Text = AppUtil.GetMessage("ID_MF_PROJECT_PATH");
			// 
			// txtPath
			// 
			this.txtPath.Location = new System.Drawing.Point(116, 48);
			this.txtPath.Name = "txtPath";
			this.txtPath.ReadOnly = true;
			this.txtPath.Size = new System.Drawing.Size(224, 20);
			this.txtPath.TabStop = false;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(348, 46);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(80, 24);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = AppUtil.GetMessage("ID_OCM_BROWSE");
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(260, 92);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(348, 92);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// NewProject
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(440, 128);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewProject";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Project";
			this.ResumeLayout(false);
		}

		// -------------------------------------------------------------------
		// name : btnBrowse_Click
		// desc : picks the folder the project folder is made in
		// -------------------------------------------------------------------
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.SelectedPath = txtPath.Text;
			if(fbd.ShowDialog(this) == DialogResult.OK)
			{
				txtPath.Text = fbd.SelectedPath;
			}
		}

		// -------------------------------------------------------------------
		// name : btnOK_Click
		// desc : refuses an empty or invalid name and an existing project
		//        (IsExists shows its message), then runs Apply; the dialog
		//        stays open on a refusal or an error
		// -------------------------------------------------------------------
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string name = txtName.Text;
			try
			{
				if(name.Trim().Length == 0 || name.IndexOfAny(@"\/:*?""<>|".ToCharArray()) >= 0)
				{
					MessageBox.Show(AppUtil.GetMessage("MSG_INVALID_NAME"), AppUtil.ApplicationName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if(!AppUtil.GetMainForm().IsExists(name, txtPath.Text))
				{
					this.DialogResult = Apply(name, txtPath.Text);
				}
			}
			catch(PathTooLongException)
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_LONG_PATH"), AppUtil.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(Exception ex)
			{
				ErrorLog.Write(LogType.FILE, ex);
				ErrorLog.Show(LogType.FILE, ex);
			}
			txtName.Focus();
		}

		// -------------------------------------------------------------------
		// name : Apply
		// desc : creates the project; CreateProject reports its own failure and
		//        leaves the previous project active, which gives Abort
		// -------------------------------------------------------------------
		protected virtual DialogResult Apply(string name, string path)
		{
			Project previous = AppUtil.GetActiveProject();
			AppUtil.GetMainForm().CreateProject(name, FileManagerUtil.GetMessage("ID_PADA600_MODEL"), path, _reloadsOLBar);
			Project created = AppUtil.GetActiveProject();
			return (created != null && created != previous) ? DialogResult.OK : DialogResult.Abort;
		}
	}
}
