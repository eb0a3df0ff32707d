/*
 * Modal dialog that edits one playlist step: a file number, a volume and a blank time made of
 * minutes, seconds and milliseconds. The caller sets StepNo, FileNo, FileVol and BlankTimeStr
 * before showing it, and the Load handler copies them into the controls and keeps the starting
 * blank time as a baseline. OK requires a file number, rebuilds BlankTimeStr from the spinners and
 * sets IsDirty when any of the three values differs from its baseline. Cancel clears BlankTimeStr
 * and StepNo. The file-number list and the default volume depend on whether the parent form is a
 * CMPlayListCreation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORNEVAN
{
	public class PlayListStepEdit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblStepNo;
		private System.Windows.Forms.Label lblFileNo;
		private System.Windows.Forms.Label lblBlank;
		private System.Windows.Forms.Label lblFileVol;
		private System.Windows.Forms.Label lblMin;
		private System.Windows.Forms.Label lblSec;
		private System.Windows.Forms.Label lblMSec;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cboFileNo;
		private System.Windows.Forms.ComboBox cboFileVol;
		private System.Windows.Forms.NumericUpDown numMin;
		private System.Windows.Forms.NumericUpDown numSec;
		private System.Windows.Forms.NumericUpDown numMSec;
		private System.ComponentModel.Container components = null;
		private int _stepNo;
		private string _blankTimeStr;
		/// <summary>
		/// Blank time as it was when the dialog loaded; UpdateDirtyStatus compares the rebuilt
		/// string against it.
		/// </summary>
		private string _oldBlankTimeStr;
		/// <summary>
		/// Backs FileNo and is also the baseline for the dirty check; OK overwrites it with the
		/// chosen text, so the property returns the new selection afterwards.
		/// </summary>
		private string _oldFileNo;
		private string _oldFileVol;
		private System.Windows.Forms.Label lblStep;
		private bool _isDirty;
		private bool _isLoading;

		// Declaration of references to parent
		private CommonForm _refPlaylistCreation;

		public int StepNo
		{
			get {return _stepNo;}
			set {_stepNo = value;}
		}

		public string FileNo
		{
			get {return _oldFileNo;}
			set {_oldFileNo = value;}
		}

		public string FileVol
		{
			get {return _oldFileVol;}
			set {_oldFileVol = value;}
		}

		public string BlankTimeStr
		{
			get {return _blankTimeStr;}
			set {_blankTimeStr = value;}
		}

		public bool IsDirty
		{
			get {return _isDirty;}
			set {_isDirty = value;}
		}

		/// <summary>
		/// Caption text of lblStepNo; the step number itself is shown in lblStep, which Load places
		/// directly to the right of this label.
		/// </summary>
		public string StepLabel
		{
			get {return lblStepNo.Text;}
			set {lblStepNo.Text = value;}
		}

		public PlayListStepEdit(CommonForm parentWnd)
		{
			InitializeComponent();

			_blankTimeStr = "00:00:00";
			_refPlaylistCreation = parentWnd;
			// The list is filled in the constructor, so SetDefaultValues can select index 0 before
			// the dialog is shown.
			PopulateFileNumbers();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlayListStepEdit));
			this.lblStepNo = new System.Windows.Forms.Label();
			this.lblFileNo = new System.Windows.Forms.Label();
			this.lblBlank = new System.Windows.Forms.Label();
			this.lblFileVol = new System.Windows.Forms.Label();
			this.cboFileNo = new System.Windows.Forms.ComboBox();
			this.cboFileVol = new System.Windows.Forms.ComboBox();
			this.numMin = new System.Windows.Forms.NumericUpDown();
			this.numSec = new System.Windows.Forms.NumericUpDown();
			this.numMSec = new System.Windows.Forms.NumericUpDown();
			this.lblMin = new System.Windows.Forms.Label();
			this.lblSec = new System.Windows.Forms.Label();
			this.lblMSec = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblStep = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMSec)).BeginInit();
			this.SuspendLayout();
			// 
			// lblStepNo
			// 
			this.lblStepNo.AccessibleDescription = resources.GetString("lblStepNo.AccessibleDescription");
			this.lblStepNo.AccessibleName = resources.GetString("lblStepNo.AccessibleName");
			this.lblStepNo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStepNo.Anchor")));
			this.lblStepNo.AutoSize = ((bool)(resources.GetObject("lblStepNo.AutoSize")));
			this.lblStepNo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStepNo.Dock")));
			this.lblStepNo.Enabled = ((bool)(resources.GetObject("lblStepNo.Enabled")));
			this.lblStepNo.Font = ((System.Drawing.Font)(resources.GetObject("lblStepNo.Font")));
			this.lblStepNo.Image = ((System.Drawing.Image)(resources.GetObject("lblStepNo.Image")));
			this.lblStepNo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStepNo.ImageAlign")));
			this.lblStepNo.ImageIndex = ((int)(resources.GetObject("lblStepNo.ImageIndex")));
			this.lblStepNo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStepNo.ImeMode")));
			this.lblStepNo.Location = ((System.Drawing.Point)(resources.GetObject("lblStepNo.Location")));
			this.lblStepNo.Name = "lblStepNo";
			this.lblStepNo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStepNo.RightToLeft")));
			this.lblStepNo.Size = ((System.Drawing.Size)(resources.GetObject("lblStepNo.Size")));
			this.lblStepNo.TabIndex = ((int)(resources.GetObject("lblStepNo.TabIndex")));
			this.lblStepNo.Text = resources.GetString("lblStepNo.Text");
			this.lblStepNo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStepNo.TextAlign")));
			this.lblStepNo.Visible = ((bool)(resources.GetObject("lblStepNo.Visible")));
			// 
			// lblFileNo
			// 
			this.lblFileNo.AccessibleDescription = resources.GetString("lblFileNo.AccessibleDescription");
			this.lblFileNo.AccessibleName = resources.GetString("lblFileNo.AccessibleName");
			this.lblFileNo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFileNo.Anchor")));
			this.lblFileNo.AutoSize = ((bool)(resources.GetObject("lblFileNo.AutoSize")));
			this.lblFileNo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFileNo.Dock")));
			this.lblFileNo.Enabled = ((bool)(resources.GetObject("lblFileNo.Enabled")));
			this.lblFileNo.Font = ((System.Drawing.Font)(resources.GetObject("lblFileNo.Font")));
			this.lblFileNo.Image = ((System.Drawing.Image)(resources.GetObject("lblFileNo.Image")));
			this.lblFileNo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFileNo.ImageAlign")));
			this.lblFileNo.ImageIndex = ((int)(resources.GetObject("lblFileNo.ImageIndex")));
			this.lblFileNo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFileNo.ImeMode")));
			this.lblFileNo.Location = ((System.Drawing.Point)(resources.GetObject("lblFileNo.Location")));
			this.lblFileNo.Name = "lblFileNo";
			this.lblFileNo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFileNo.RightToLeft")));
			this.lblFileNo.Size = ((System.Drawing.Size)(resources.GetObject("lblFileNo.Size")));
			this.lblFileNo.TabIndex = ((int)(resources.GetObject("lblFileNo.TabIndex")));
			this.lblFileNo.Text = resources.GetString("lblFileNo.Text");
			this.lblFileNo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFileNo.TextAlign")));
			this.lblFileNo.Visible = ((bool)(resources.GetObject("lblFileNo.Visible")));
			// 
			// lblBlank
			// 
			this.lblBlank.AccessibleDescription = resources.GetString("lblBlank.AccessibleDescription");
			this.lblBlank.AccessibleName = resources.GetString("lblBlank.AccessibleName");
			this.lblBlank.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBlank.Anchor")));
			this.lblBlank.AutoSize = ((bool)(resources.GetObject("lblBlank.AutoSize")));
			this.lblBlank.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBlank.Dock")));
			this.lblBlank.Enabled = ((bool)(resources.GetObject("lblBlank.Enabled")));
			this.lblBlank.Font = ((System.Drawing.Font)(resources.GetObject("lblBlank.Font")));
			this.lblBlank.Image = ((System.Drawing.Image)(resources.GetObject("lblBlank.Image")));
			this.lblBlank.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBlank.ImageAlign")));
			this.lblBlank.ImageIndex = ((int)(resources.GetObject("lblBlank.ImageIndex")));
			this.lblBlank.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBlank.ImeMode")));
			this.lblBlank.Location = ((System.Drawing.Point)(resources.GetObject("lblBlank.Location")));
			this.lblBlank.Name = "lblBlank";
			this.lblBlank.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBlank.RightToLeft")));
			this.lblBlank.Size = ((System.Drawing.Size)(resources.GetObject("lblBlank.Size")));
			this.lblBlank.TabIndex = ((int)(resources.GetObject("lblBlank.TabIndex")));
			this.lblBlank.Text = resources.GetString("lblBlank.Text");
			this.lblBlank.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBlank.TextAlign")));
			this.lblBlank.Visible = ((bool)(resources.GetObject("lblBlank.Visible")));
			// 
			// lblFileVol
			// 
			this.lblFileVol.AccessibleDescription = resources.GetString("lblFileVol.AccessibleDescription");
			this.lblFileVol.AccessibleName = resources.GetString("lblFileVol.AccessibleName");
			this.lblFileVol.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFileVol.Anchor")));
			this.lblFileVol.AutoSize = ((bool)(resources.GetObject("lblFileVol.AutoSize")));
			this.lblFileVol.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFileVol.Dock")));
			this.lblFileVol.Enabled = ((bool)(resources.GetObject("lblFileVol.Enabled")));
			this.lblFileVol.Font = ((System.Drawing.Font)(resources.GetObject("lblFileVol.Font")));
			this.lblFileVol.Image = ((System.Drawing.Image)(resources.GetObject("lblFileVol.Image")));
			this.lblFileVol.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFileVol.ImageAlign")));
			this.lblFileVol.ImageIndex = ((int)(resources.GetObject("lblFileVol.ImageIndex")));
			this.lblFileVol.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFileVol.ImeMode")));
			this.lblFileVol.Location = ((System.Drawing.Point)(resources.GetObject("lblFileVol.Location")));
			this.lblFileVol.Name = "lblFileVol";
			this.lblFileVol.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFileVol.RightToLeft")));
			this.lblFileVol.Size = ((System.Drawing.Size)(resources.GetObject("lblFileVol.Size")));
			this.lblFileVol.TabIndex = ((int)(resources.GetObject("lblFileVol.TabIndex")));
			this.lblFileVol.Text = resources.GetString("lblFileVol.Text");
			this.lblFileVol.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFileVol.TextAlign")));
			this.lblFileVol.Visible = ((bool)(resources.GetObject("lblFileVol.Visible")));
			// 
			// cboFileNo
			// 
			this.cboFileNo.AccessibleDescription = resources.GetString("cboFileNo.AccessibleDescription");
			this.cboFileNo.AccessibleName = resources.GetString("cboFileNo.AccessibleName");
			this.cboFileNo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboFileNo.Anchor")));
			this.cboFileNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboFileNo.BackgroundImage")));
			this.cboFileNo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboFileNo.Dock")));
			this.cboFileNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFileNo.Enabled = ((bool)(resources.GetObject("cboFileNo.Enabled")));
			this.cboFileNo.Font = ((System.Drawing.Font)(resources.GetObject("cboFileNo.Font")));
			this.cboFileNo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboFileNo.ImeMode")));
			this.cboFileNo.IntegralHeight = ((bool)(resources.GetObject("cboFileNo.IntegralHeight")));
			this.cboFileNo.ItemHeight = ((int)(resources.GetObject("cboFileNo.ItemHeight")));
			this.cboFileNo.Location = ((System.Drawing.Point)(resources.GetObject("cboFileNo.Location")));
			this.cboFileNo.MaxDropDownItems = ((int)(resources.GetObject("cboFileNo.MaxDropDownItems")));
			this.cboFileNo.MaxLength = ((int)(resources.GetObject("cboFileNo.MaxLength")));
			this.cboFileNo.Name = "cboFileNo";
			this.cboFileNo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboFileNo.RightToLeft")));
			this.cboFileNo.Size = ((System.Drawing.Size)(resources.GetObject("cboFileNo.Size")));
			this.cboFileNo.TabIndex = ((int)(resources.GetObject("cboFileNo.TabIndex")));
			this.cboFileNo.Text = resources.GetString("cboFileNo.Text");
			this.cboFileNo.Visible = ((bool)(resources.GetObject("cboFileNo.Visible")));
			// 
			// cboFileVol
			// 
			this.cboFileVol.AccessibleDescription = resources.GetString("cboFileVol.AccessibleDescription");
			this.cboFileVol.AccessibleName = resources.GetString("cboFileVol.AccessibleName");
			this.cboFileVol.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboFileVol.Anchor")));
			this.cboFileVol.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboFileVol.BackgroundImage")));
			this.cboFileVol.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboFileVol.Dock")));
			this.cboFileVol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFileVol.Enabled = ((bool)(resources.GetObject("cboFileVol.Enabled")));
			this.cboFileVol.Font = ((System.Drawing.Font)(resources.GetObject("cboFileVol.Font")));
			this.cboFileVol.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboFileVol.ImeMode")));
			this.cboFileVol.IntegralHeight = ((bool)(resources.GetObject("cboFileVol.IntegralHeight")));
			this.cboFileVol.ItemHeight = ((int)(resources.GetObject("cboFileVol.ItemHeight")));
			this.cboFileVol.Items.AddRange(new object[] {
															resources.GetString("cboFileVol.Items"),
															resources.GetString("cboFileVol.Items1"),
															resources.GetString("cboFileVol.Items2"),
															resources.GetString("cboFileVol.Items3"),
															resources.GetString("cboFileVol.Items4"),
															resources.GetString("cboFileVol.Items5"),
															resources.GetString("cboFileVol.Items6"),
															resources.GetString("cboFileVol.Items7"),
															resources.GetString("cboFileVol.Items8"),
															resources.GetString("cboFileVol.Items9"),
															resources.GetString("cboFileVol.Items10")});
			this.cboFileVol.Location = ((System.Drawing.Point)(resources.GetObject("cboFileVol.Location")));
			this.cboFileVol.MaxDropDownItems = ((int)(resources.GetObject("cboFileVol.MaxDropDownItems")));
			this.cboFileVol.MaxLength = ((int)(resources.GetObject("cboFileVol.MaxLength")));
			this.cboFileVol.Name = "cboFileVol";
			this.cboFileVol.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboFileVol.RightToLeft")));
			this.cboFileVol.Size = ((System.Drawing.Size)(resources.GetObject("cboFileVol.Size")));
			this.cboFileVol.TabIndex = ((int)(resources.GetObject("cboFileVol.TabIndex")));
			this.cboFileVol.Text = resources.GetString("cboFileVol.Text");
			this.cboFileVol.Visible = ((bool)(resources.GetObject("cboFileVol.Visible")));
			// 
			// numMin
			// 
			this.numMin.AccessibleDescription = resources.GetString("numMin.AccessibleDescription");
			this.numMin.AccessibleName = resources.GetString("numMin.AccessibleName");
			this.numMin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numMin.Anchor")));
			this.numMin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numMin.Dock")));
			this.numMin.Enabled = ((bool)(resources.GetObject("numMin.Enabled")));
			this.numMin.Font = ((System.Drawing.Font)(resources.GetObject("numMin.Font")));
			this.numMin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numMin.ImeMode")));
			this.numMin.Location = ((System.Drawing.Point)(resources.GetObject("numMin.Location")));
			this.numMin.Maximum = new System.Decimal(new int[] {
																   99,
																   0,
																   0,
																   0});
			this.numMin.Name = "numMin";
			this.numMin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numMin.RightToLeft")));
			this.numMin.Size = ((System.Drawing.Size)(resources.GetObject("numMin.Size")));
			this.numMin.TabIndex = ((int)(resources.GetObject("numMin.TabIndex")));
			this.numMin.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numMin.TextAlign")));
			this.numMin.ThousandsSeparator = ((bool)(resources.GetObject("numMin.ThousandsSeparator")));
			this.numMin.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numMin.UpDownAlign")));
			this.numMin.Visible = ((bool)(resources.GetObject("numMin.Visible")));
			this.numMin.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numMin_KeyUp);
			this.numMin.ValueChanged += new System.EventHandler(this.numMin_ValueChanged);
			// 
			// numSec
			// 
			this.numSec.AccessibleDescription = resources.GetString("numSec.AccessibleDescription");
			this.numSec.AccessibleName = resources.GetString("numSec.AccessibleName");
			this.numSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numSec.Anchor")));
			this.numSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numSec.Dock")));
			this.numSec.Enabled = ((bool)(resources.GetObject("numSec.Enabled")));
			this.numSec.Font = ((System.Drawing.Font)(resources.GetObject("numSec.Font")));
			this.numSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numSec.ImeMode")));
			this.numSec.Location = ((System.Drawing.Point)(resources.GetObject("numSec.Location")));
			this.numSec.Maximum = new System.Decimal(new int[] {
																   59,
																   0,
																   0,
																   0});
			this.numSec.Name = "numSec";
			this.numSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numSec.RightToLeft")));
			this.numSec.Size = ((System.Drawing.Size)(resources.GetObject("numSec.Size")));
			this.numSec.TabIndex = ((int)(resources.GetObject("numSec.TabIndex")));
			this.numSec.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numSec.TextAlign")));
			this.numSec.ThousandsSeparator = ((bool)(resources.GetObject("numSec.ThousandsSeparator")));
			this.numSec.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numSec.UpDownAlign")));
			this.numSec.Visible = ((bool)(resources.GetObject("numSec.Visible")));
			this.numSec.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numSec_KeyUp);
			// 
			// numMSec
			// 
			this.numMSec.AccessibleDescription = resources.GetString("numMSec.AccessibleDescription");
			this.numMSec.AccessibleName = resources.GetString("numMSec.AccessibleName");
			this.numMSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numMSec.Anchor")));
			this.numMSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numMSec.Dock")));
			this.numMSec.Enabled = ((bool)(resources.GetObject("numMSec.Enabled")));
			this.numMSec.Font = ((System.Drawing.Font)(resources.GetObject("numMSec.Font")));
			this.numMSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numMSec.ImeMode")));
			this.numMSec.Increment = new System.Decimal(new int[] {
																	  500,
																	  0,
																	  0,
																	  0});
			this.numMSec.Location = ((System.Drawing.Point)(resources.GetObject("numMSec.Location")));
			this.numMSec.Maximum = new System.Decimal(new int[] {
																	500,
																	0,
																	0,
																	0});
			this.numMSec.Name = "numMSec";
			this.numMSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numMSec.RightToLeft")));
			this.numMSec.Size = ((System.Drawing.Size)(resources.GetObject("numMSec.Size")));
			this.numMSec.TabIndex = ((int)(resources.GetObject("numMSec.TabIndex")));
			this.numMSec.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numMSec.TextAlign")));
			this.numMSec.ThousandsSeparator = ((bool)(resources.GetObject("numMSec.ThousandsSeparator")));
			this.numMSec.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numMSec.UpDownAlign")));
			this.numMSec.Visible = ((bool)(resources.GetObject("numMSec.Visible")));
			this.numMSec.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numMSec_KeyUp);
			this.numMSec.ValueChanged += new System.EventHandler(this.numMSec_ValueChanged);
			// 
			// lblMin
			// 
			this.lblMin.AccessibleDescription = resources.GetString("lblMin.AccessibleDescription");
			this.lblMin.AccessibleName = resources.GetString("lblMin.AccessibleName");
			this.lblMin.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMin.Anchor")));
			this.lblMin.AutoSize = ((bool)(resources.GetObject("lblMin.AutoSize")));
			this.lblMin.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMin.Dock")));
			this.lblMin.Enabled = ((bool)(resources.GetObject("lblMin.Enabled")));
			this.lblMin.Font = ((System.Drawing.Font)(resources.GetObject("lblMin.Font")));
			this.lblMin.Image = ((System.Drawing.Image)(resources.GetObject("lblMin.Image")));
			this.lblMin.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMin.ImageAlign")));
			this.lblMin.ImageIndex = ((int)(resources.GetObject("lblMin.ImageIndex")));
			this.lblMin.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMin.ImeMode")));
			this.lblMin.Location = ((System.Drawing.Point)(resources.GetObject("lblMin.Location")));
			this.lblMin.Name = "lblMin";
			this.lblMin.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMin.RightToLeft")));
			this.lblMin.Size = ((System.Drawing.Size)(resources.GetObject("lblMin.Size")));
			this.lblMin.TabIndex = ((int)(resources.GetObject("lblMin.TabIndex")));
			this.lblMin.Text = resources.GetString("lblMin.Text");
			this.lblMin.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMin.TextAlign")));
			this.lblMin.Visible = ((bool)(resources.GetObject("lblMin.Visible")));
			// 
			// lblSec
			// 
			this.lblSec.AccessibleDescription = resources.GetString("lblSec.AccessibleDescription");
			this.lblSec.AccessibleName = resources.GetString("lblSec.AccessibleName");
			this.lblSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSec.Anchor")));
			this.lblSec.AutoSize = ((bool)(resources.GetObject("lblSec.AutoSize")));
			this.lblSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSec.Dock")));
			this.lblSec.Enabled = ((bool)(resources.GetObject("lblSec.Enabled")));
			this.lblSec.Font = ((System.Drawing.Font)(resources.GetObject("lblSec.Font")));
			this.lblSec.Image = ((System.Drawing.Image)(resources.GetObject("lblSec.Image")));
			this.lblSec.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSec.ImageAlign")));
			this.lblSec.ImageIndex = ((int)(resources.GetObject("lblSec.ImageIndex")));
			this.lblSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSec.ImeMode")));
			this.lblSec.Location = ((System.Drawing.Point)(resources.GetObject("lblSec.Location")));
			this.lblSec.Name = "lblSec";
			this.lblSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSec.RightToLeft")));
			this.lblSec.Size = ((System.Drawing.Size)(resources.GetObject("lblSec.Size")));
			this.lblSec.TabIndex = ((int)(resources.GetObject("lblSec.TabIndex")));
			this.lblSec.Text = resources.GetString("lblSec.Text");
			this.lblSec.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSec.TextAlign")));
			this.lblSec.Visible = ((bool)(resources.GetObject("lblSec.Visible")));
			// 
			// lblMSec
			// 
			this.lblMSec.AccessibleDescription = resources.GetString("lblMSec.AccessibleDescription");
			this.lblMSec.AccessibleName = resources.GetString("lblMSec.AccessibleName");
			this.lblMSec.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMSec.Anchor")));
			this.lblMSec.AutoSize = ((bool)(resources.GetObject("lblMSec.AutoSize")));
			this.lblMSec.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMSec.Dock")));
			this.lblMSec.Enabled = ((bool)(resources.GetObject("lblMSec.Enabled")));
			this.lblMSec.Font = ((System.Drawing.Font)(resources.GetObject("lblMSec.Font")));
			this.lblMSec.Image = ((System.Drawing.Image)(resources.GetObject("lblMSec.Image")));
			this.lblMSec.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMSec.ImageAlign")));
			this.lblMSec.ImageIndex = ((int)(resources.GetObject("lblMSec.ImageIndex")));
			this.lblMSec.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMSec.ImeMode")));
			this.lblMSec.Location = ((System.Drawing.Point)(resources.GetObject("lblMSec.Location")));
			this.lblMSec.Name = "lblMSec";
			this.lblMSec.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMSec.RightToLeft")));
			this.lblMSec.Size = ((System.Drawing.Size)(resources.GetObject("lblMSec.Size")));
			this.lblMSec.TabIndex = ((int)(resources.GetObject("lblMSec.TabIndex")));
			this.lblMSec.Text = resources.GetString("lblMSec.Text");
			this.lblMSec.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMSec.TextAlign")));
			this.lblMSec.Visible = ((bool)(resources.GetObject("lblMSec.Visible")));
			// 
			// btnOk
			// 
			this.btnOk.AccessibleDescription = resources.GetString("btnOk.AccessibleDescription");
			this.btnOk.AccessibleName = resources.GetString("btnOk.AccessibleName");
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOk.Anchor")));
			this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOk.Dock")));
			this.btnOk.Enabled = ((bool)(resources.GetObject("btnOk.Enabled")));
			this.btnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOk.FlatStyle")));
			this.btnOk.Font = ((System.Drawing.Font)(resources.GetObject("btnOk.Font")));
			this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
			this.btnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.ImageAlign")));
			this.btnOk.ImageIndex = ((int)(resources.GetObject("btnOk.ImageIndex")));
			this.btnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOk.ImeMode")));
			this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
			this.btnOk.Name = "btnOk";
			this.btnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOk.RightToLeft")));
			this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
			this.btnOk.TabIndex = ((int)(resources.GetObject("btnOk.TabIndex")));
			this.btnOk.Text = resources.GetString("btnOk.Text");
			this.btnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.TextAlign")));
			this.btnOk.Visible = ((bool)(resources.GetObject("btnOk.Visible")));
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
			this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
			this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
			this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
			this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
			this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
			this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
			this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
			this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
			this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
			this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
			this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblStep
			// 
			this.lblStep.AccessibleDescription = resources.GetString("lblStep.AccessibleDescription");
			this.lblStep.AccessibleName = resources.GetString("lblStep.AccessibleName");
			this.lblStep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblStep.Anchor")));
			this.lblStep.AutoSize = ((bool)(resources.GetObject("lblStep.AutoSize")));
			this.lblStep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblStep.Dock")));
			this.lblStep.Enabled = ((bool)(resources.GetObject("lblStep.Enabled")));
			this.lblStep.Font = ((System.Drawing.Font)(resources.GetObject("lblStep.Font")));
			this.lblStep.Image = ((System.Drawing.Image)(resources.GetObject("lblStep.Image")));
			this.lblStep.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStep.ImageAlign")));
			this.lblStep.ImageIndex = ((int)(resources.GetObject("lblStep.ImageIndex")));
			this.lblStep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblStep.ImeMode")));
			this.lblStep.Location = ((System.Drawing.Point)(resources.GetObject("lblStep.Location")));
			this.lblStep.Name = "lblStep";
			this.lblStep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblStep.RightToLeft")));
			this.lblStep.Size = ((System.Drawing.Size)(resources.GetObject("lblStep.Size")));
			this.lblStep.TabIndex = ((int)(resources.GetObject("lblStep.TabIndex")));
			this.lblStep.Text = resources.GetString("lblStep.Text");
			this.lblStep.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblStep.TextAlign")));
			this.lblStep.Visible = ((bool)(resources.GetObject("lblStep.Visible")));
			// 
			// PlayListStepEdit
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btnCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.lblStep);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblMSec);
			this.Controls.Add(this.lblSec);
			this.Controls.Add(this.lblMin);
			this.Controls.Add(this.numMSec);
			this.Controls.Add(this.numSec);
			this.Controls.Add(this.numMin);
			this.Controls.Add(this.cboFileVol);
			this.Controls.Add(this.cboFileNo);
			this.Controls.Add(this.lblFileVol);
			this.Controls.Add(this.lblBlank);
			this.Controls.Add(this.lblFileNo);
			this.Controls.Add(this.lblStepNo);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PlayListStepEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.PlayListStepEdit_Load);
			((System.ComponentModel.ISupportInitialize)(this.numMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMSec)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void PlayListStepEdit_Load(object sender, System.EventArgs e)
		{
			_isLoading = true;
			lblStep.Left = lblStepNo.Left + lblStepNo.Width;
			_oldBlankTimeStr = _blankTimeStr;
			cboFileNo.Text = _oldFileNo;
			cboFileVol.Text = _oldFileVol;
			lblStep.Text = _stepNo.ToString();

			int[] blankTimeArr;
			blankTimeArr = ParseBlankTimeStr();
			// Milliseconds and seconds are filled before minutes, so numMin_ValueChanged applies
			// its zero limits and disabling after them when minutes are 99. A milliseconds value
			// of 250 or more snaps to 500 and a lower one to 0 through numMSec_ValueChanged.
			numMSec.Value = blankTimeArr[2];
			numSec.Value = blankTimeArr[1];
			numMin.Value = blankTimeArr[0];

			// The programmatic control changes above do not count as user edits.
			_isDirty = false;
			_isLoading = false;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if( !ValidateData() ) return;
			UpdateDirtyStatus();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Only blank time and step number are cleared; FileNo and FileVol keep their incoming
			// values because they change only on OK.
			_blankTimeStr = string.Empty;
			_stepNo = 0;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Pulls a typed value back into the spinner's range once the key is released.
		/// </summary>
		private void numMin_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( numMin.Value > numMin.Maximum )
				numMin.Value = numMin.Maximum;
			else if( numMin.Value < numMin.Minimum )
				numMin.Value = numMin.Minimum;
		}

		private void numSec_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( numSec.Value > numSec.Maximum )
				numSec.Value = numSec.Maximum;
			else if( numSec.Value < numSec.Minimum )
				numSec.Value = numSec.Minimum;
		}

		private void numMSec_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( numMSec.Value > numMSec.Maximum )
				numMSec.Value = numMSec.Maximum;
			else if( numMSec.Value < numMSec.Minimum )
				numMSec.Value = numMSec.Minimum;
		}

		private void numMSec_ValueChanged(object sender, System.EventArgs e)
		{
			// Rounds to one of two steps: with Maximum 500 the midpoint is 250, so 249 becomes 0
			// and 250 becomes 500. When minutes are at 99, Maximum is 0 and every value becomes 0.
			// Setting Value here raises the event again, but that second pass lands on the same
			// value.
			if( numMSec.Value >= 0 && 
				numMSec.Value < numMSec.Maximum / 2  )
				numMSec.Value = numMSec.Minimum;
			else
				numMSec.Value = numMSec.Maximum;
		}

		private void numMin_ValueChanged(object sender, System.EventArgs e)
		{
			// At 99 minutes, seconds and milliseconds are pinned to zero and disabled, so the
			// longest blank time is 99:00:000. The literals 59 and 500 restored below must match
			// the designer maxima.
			if( numMin.Value == numMin.Maximum )
			{
				numSec.Maximum = numSec.Minimum;
				numMSec.Maximum = numMSec.Minimum;
				numSec.Enabled = false;
				numMSec.Enabled = false;
			}
			else
			{
				numSec.Maximum = 59;
				numMSec.Maximum = 500;
				numSec.Enabled = true;
				numMSec.Enabled = true;
			}
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// Create the list of file number strings for the combo box that allows the user 
		/// to select a file number.
		/// </summary>
		private void PopulateFileNumbers()
		{
			cboFileNo.Items.Clear();

			// Any parent that is not a CMPlayListCreation gets the BGM file count and format.
			if( _refPlaylistCreation is CMPlayListCreation )
			{
				for( int i = 1; i <= CMPlayListCreation.MaxCMFiles; ++i )
					cboFileNo.Items.Add(string.Format(CMPlayListCreation.FileNumFmt, i ));
			}
			else
			{
				for( int i = 1; i <= BGMPlayListCreation.MaxBGMFiles; ++i )
					cboFileNo.Items.Add(string.Format(BGMPlayListCreation.FileNumFmt, i ));
			}
		}

		private void UpdateDirtyStatus()
		{
			_isDirty = false;

			// For example, 1 minute, 5 seconds and 500 ms give "01:05:500". The comparison is
			// textual, so an incoming "00:00:00" against a rebuilt "00:00:000" counts as a change.
			_blankTimeStr = string.Format("{0:00}:{1:00}:{2:000}",
				numMin.Value, numSec.Value, numMSec.Value);
			if( _blankTimeStr.CompareTo(_oldBlankTimeStr) != 0 )
				_isDirty = true;

			// FileNo and FileVol must have been set before OK, because CompareTo is called on
			// them.
			if( _oldFileNo.CompareTo(cboFileNo.Text) != 0 )
			{
				_oldFileNo = cboFileNo.Text;
				_isDirty = true;
			}

			if( _oldFileVol.CompareTo(cboFileVol.Text) != 0 )
			{
				_oldFileVol = cboFileVol.Text;
				_isDirty = true;
			}
		}

		private int[] ParseBlankTimeStr()
		{
			int[] retTimeComps = new int[3];

			if( _blankTimeStr != null && _blankTimeStr.Length > 0 )
			{
				// "02:30:500" yields 2, 30 and 500. Missing parts stay 0, and a non-numeric part
				// makes Convert.ToInt32 throw.
				string[] blankTimeComps = _blankTimeStr.Split(':');
				if( blankTimeComps.Length > 0 )
				{
					if( blankTimeComps.Length >= 1 )
					{
						retTimeComps[0] = Convert.ToInt32(blankTimeComps[0]);
					}
					if( blankTimeComps.Length >= 2 )
					{
						retTimeComps[1] = Convert.ToInt32(blankTimeComps[1]);
					}
					if( blankTimeComps.Length >= 3 )
					{
						retTimeComps[2] = Convert.ToInt32(blankTimeComps[2]);
					}
				}
			}
			return retTimeComps;
		}

		/// <summary>
		/// Validate the input values in the controls
		/// </summary>
		/// <returns>Flag indicating whether form is ready for OK/Close, or if user attention is
		/// required.</returns>
		bool ValidateData()
		{
			bool ret = false;
			// The file-number box is a drop-down list, so its text is empty only while nothing is
			// selected; volume and time are not checked.
			if( cboFileNo.Text.Length > 0 )
			{
				ret = true;
			}
			return ret;
		}

		public void SetDefaultValues()
		{
			lblStep.Text = string.Empty;
			// Relies on PopulateFileNumbers having added at least one entry.
			cboFileNo.SelectedIndex = 0;
			if( _refPlaylistCreation is CMPlayListCreation )
			{
				cboFileVol.Text = CMPlayListCreation.DefaultStepVolume;
			}
			else
			{
				cboFileVol.Text = BGMPlayListCreation.DefaultStepVolume;
			}
			numMin.Value = numMin.Minimum;
			numSec.Value = numSec.Minimum;
			numMSec.Value = numMSec.Minimum;
		}
		#endregion
	}
}
