/*
 * Runs one audio-file treatment per click of the Edit button and records the result in an
 * on-screen log. The input and output paths come only from the open and save dialogs. Checking an
 * option shows its own level control and copies the option's caption and level into two labels.
 * The Edit click checks that both paths and a function label are set, then ProcessFile calls the
 * RiffMgr method for the checked option. GetResultString turns the integer result into a localized
 * message, and DisplayOutput puts that message at the top of the log list. Load picks the silence
 * option and disables the main form's edit menu, and OnClose turns the menu back on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using ErrorLogger;

using Framework.Controls;

namespace TORNEVAN
{
	/// <summary>
	/// VoiceFileEdit の概要の説明です。
	/// </summary>
	public class VoiceFileEdit : CommonForm
	{
		#region "error code"
        /// <summary>
        /// Negative codes are failures returned by RiffMgr and are mapped to messages in
        /// GetResultString.
        /// </summary>
        private const int UnknownErr = -3; //不明なエラー
        private const int UnSegmentableErr = -2; //無音部を検出できない
        private const int FileNotFoundErr = -1; //指定されたWAVEファイル、あるいはフォルダがみつからない
	    #endregion

        #region "Def Result of Operations"
        /// <summary>
        /// Positive and zero results returned by RiffMgr, also mapped in GetResultString.
        /// </summary>
        private const int EditSuccess = 1;
        private const int NotInPA = 0;
        #endregion

		#region Windows フォーム デザイナ生成のコード 
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblInputWave;
		private System.Windows.Forms.Label lblOutputWave;
		private System.Windows.Forms.TextBox txtInputWave;
		private System.Windows.Forms.TextBox txtOutputWave;
		private System.Windows.Forms.Button btnInputWave;
		private System.Windows.Forms.Button btnOutputWave;
		private System.Windows.Forms.GroupBox grpEditFunctions;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.RadioButton optGainCorrection;
		private System.Windows.Forms.RadioButton OptSilentDetection;
		private System.Windows.Forms.RadioButton optDRange;
		private System.Windows.Forms.ListBox lstOutput;
		/// <summary>
		/// The silence slider runs from 1 to the TrackBar default maximum of 10, because Maximum is
		/// not set in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.TrackBar trcLevelSilentCut;
		private System.Windows.Forms.TrackBar trcLevelDCompress;
		/// <summary>
		/// The gain slider is the only one that goes below zero: it spans -10 to 10 and starts at
		/// 0, because its Value is not set.
		/// </summary>
		private System.Windows.Forms.TrackBar trcLevelGain;
		private System.Windows.Forms.RadioButton optLowPassFilter;
		private System.Windows.Forms.RadioButton optLPCMToMew;
		private System.Windows.Forms.RadioButton optHighPassFilter;
		private System.Windows.Forms.RadioButton optMewToLPCM;
		private System.Windows.Forms.RadioButton optStereoToMonaural;
		private System.Windows.Forms.RadioButton opt22To44;
		private System.Windows.Forms.RadioButton opt44To22;
		private System.Windows.Forms.Label lblFn;
		private System.Windows.Forms.Label lblFunctionSelected;
		private System.Windows.Forms.Label lblLevelSelected;
		private System.Windows.Forms.TrackBar trcLevelNoise;
		private System.Windows.Forms.RadioButton optNoiseGate;
		/// <summary>
		/// Both filter lists are filled from resources. ProcessFile parses the high-pass item as a
		/// whole integer, while the low-pass item has its last character cut off first.
		/// </summary>
		private System.Windows.Forms.ComboBox cboHPFilter;
		private System.Windows.Forms.ComboBox cboLPFilter;
		private System.Windows.Forms.ContextMenu cntxtLog;
		private System.Windows.Forms.MenuItem mnuClear;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Only the controls are built here. The default option and the log reset are applied in
		/// VoiceFileEdit_Load.
		/// </summary>
		public VoiceFileEdit(Framework.Controls.Frame wFrame)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナ生成のコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VoiceFileEdit));
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblInputWave = new System.Windows.Forms.Label();
			this.lblOutputWave = new System.Windows.Forms.Label();
			this.txtInputWave = new System.Windows.Forms.TextBox();
			this.txtOutputWave = new System.Windows.Forms.TextBox();
			this.btnInputWave = new System.Windows.Forms.Button();
			this.btnOutputWave = new System.Windows.Forms.Button();
			this.grpEditFunctions = new System.Windows.Forms.GroupBox();
			this.cboLPFilter = new System.Windows.Forms.ComboBox();
			this.cboHPFilter = new System.Windows.Forms.ComboBox();
			this.optStereoToMonaural = new System.Windows.Forms.RadioButton();
			this.opt22To44 = new System.Windows.Forms.RadioButton();
			this.opt44To22 = new System.Windows.Forms.RadioButton();
			this.optHighPassFilter = new System.Windows.Forms.RadioButton();
			this.optMewToLPCM = new System.Windows.Forms.RadioButton();
			this.optLowPassFilter = new System.Windows.Forms.RadioButton();
			this.optLPCMToMew = new System.Windows.Forms.RadioButton();
			this.trcLevelDCompress = new System.Windows.Forms.TrackBar();
			this.trcLevelNoise = new System.Windows.Forms.TrackBar();
			this.trcLevelGain = new System.Windows.Forms.TrackBar();
			this.trcLevelSilentCut = new System.Windows.Forms.TrackBar();
			this.optDRange = new System.Windows.Forms.RadioButton();
			this.optNoiseGate = new System.Windows.Forms.RadioButton();
			this.optGainCorrection = new System.Windows.Forms.RadioButton();
			this.OptSilentDetection = new System.Windows.Forms.RadioButton();
			this.btnEdit = new System.Windows.Forms.Button();
			this.lstOutput = new System.Windows.Forms.ListBox();
			this.cntxtLog = new System.Windows.Forms.ContextMenu();
			this.mnuClear = new System.Windows.Forms.MenuItem();
			this.lblFn = new System.Windows.Forms.Label();
			this.lblFunctionSelected = new System.Windows.Forms.Label();
			this.lblLevelSelected = new System.Windows.Forms.Label();
			this.grpEditFunctions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trcLevelDCompress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trcLevelNoise)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trcLevelGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trcLevelSilentCut)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.AccessibleDescription = resources.GetString("lblTitle.AccessibleDescription");
			this.lblTitle.AccessibleName = resources.GetString("lblTitle.AccessibleName");
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTitle.Anchor")));
			this.lblTitle.AutoSize = ((bool)(resources.GetObject("lblTitle.AutoSize")));
			this.lblTitle.BackColor = System.Drawing.SystemColors.GrayText;
			this.lblTitle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTitle.Dock")));
			this.lblTitle.Enabled = ((bool)(resources.GetObject("lblTitle.Enabled")));
			this.lblTitle.Font = ((System.Drawing.Font)(resources.GetObject("lblTitle.Font")));
			this.lblTitle.Image = ((System.Drawing.Image)(resources.GetObject("lblTitle.Image")));
			this.lblTitle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTitle.ImageAlign")));
			this.lblTitle.ImageIndex = ((int)(resources.GetObject("lblTitle.ImageIndex")));
			this.lblTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTitle.ImeMode")));
			this.lblTitle.Location = ((System.Drawing.Point)(resources.GetObject("lblTitle.Location")));
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTitle.RightToLeft")));
			this.lblTitle.Size = ((System.Drawing.Size)(resources.GetObject("lblTitle.Size")));
			this.lblTitle.TabIndex = ((int)(resources.GetObject("lblTitle.TabIndex")));
			this.lblTitle.Text = resources.GetString("lblTitle.Text");
			this.lblTitle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTitle.TextAlign")));
			this.lblTitle.Visible = ((bool)(resources.GetObject("lblTitle.Visible")));
			// 
			// lblInputWave
			// 
			this.lblInputWave.AccessibleDescription = resources.GetString("lblInputWave.AccessibleDescription");
			this.lblInputWave.AccessibleName = resources.GetString("lblInputWave.AccessibleName");
			this.lblInputWave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblInputWave.Anchor")));
			this.lblInputWave.AutoSize = ((bool)(resources.GetObject("lblInputWave.AutoSize")));
			this.lblInputWave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblInputWave.Dock")));
			this.lblInputWave.Enabled = ((bool)(resources.GetObject("lblInputWave.Enabled")));
			this.lblInputWave.Font = ((System.Drawing.Font)(resources.GetObject("lblInputWave.Font")));
			this.lblInputWave.Image = ((System.Drawing.Image)(resources.GetObject("lblInputWave.Image")));
			this.lblInputWave.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInputWave.ImageAlign")));
			this.lblInputWave.ImageIndex = ((int)(resources.GetObject("lblInputWave.ImageIndex")));
			this.lblInputWave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblInputWave.ImeMode")));
			this.lblInputWave.Location = ((System.Drawing.Point)(resources.GetObject("lblInputWave.Location")));
			this.lblInputWave.Name = "lblInputWave";
			this.lblInputWave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblInputWave.RightToLeft")));
			this.lblInputWave.Size = ((System.Drawing.Size)(resources.GetObject("lblInputWave.Size")));
			this.lblInputWave.TabIndex = ((int)(resources.GetObject("lblInputWave.TabIndex")));
			this.lblInputWave.Text = resources.GetString("lblInputWave.Text");
			this.lblInputWave.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInputWave.TextAlign")));
			this.lblInputWave.Visible = ((bool)(resources.GetObject("lblInputWave.Visible")));
			// 
			// lblOutputWave
			// 
			this.lblOutputWave.AccessibleDescription = resources.GetString("lblOutputWave.AccessibleDescription");
			this.lblOutputWave.AccessibleName = resources.GetString("lblOutputWave.AccessibleName");
			this.lblOutputWave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblOutputWave.Anchor")));
			this.lblOutputWave.AutoSize = ((bool)(resources.GetObject("lblOutputWave.AutoSize")));
			this.lblOutputWave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblOutputWave.Dock")));
			this.lblOutputWave.Enabled = ((bool)(resources.GetObject("lblOutputWave.Enabled")));
			this.lblOutputWave.Font = ((System.Drawing.Font)(resources.GetObject("lblOutputWave.Font")));
			this.lblOutputWave.Image = ((System.Drawing.Image)(resources.GetObject("lblOutputWave.Image")));
			this.lblOutputWave.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblOutputWave.ImageAlign")));
			this.lblOutputWave.ImageIndex = ((int)(resources.GetObject("lblOutputWave.ImageIndex")));
			this.lblOutputWave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblOutputWave.ImeMode")));
			this.lblOutputWave.Location = ((System.Drawing.Point)(resources.GetObject("lblOutputWave.Location")));
			this.lblOutputWave.Name = "lblOutputWave";
			this.lblOutputWave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblOutputWave.RightToLeft")));
			this.lblOutputWave.Size = ((System.Drawing.Size)(resources.GetObject("lblOutputWave.Size")));
			this.lblOutputWave.TabIndex = ((int)(resources.GetObject("lblOutputWave.TabIndex")));
			this.lblOutputWave.Text = resources.GetString("lblOutputWave.Text");
			this.lblOutputWave.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblOutputWave.TextAlign")));
			this.lblOutputWave.Visible = ((bool)(resources.GetObject("lblOutputWave.Visible")));
			// 
			// txtInputWave
			// 
			this.txtInputWave.AccessibleDescription = resources.GetString("txtInputWave.AccessibleDescription");
			this.txtInputWave.AccessibleName = resources.GetString("txtInputWave.AccessibleName");
			this.txtInputWave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtInputWave.Anchor")));
			this.txtInputWave.AutoSize = ((bool)(resources.GetObject("txtInputWave.AutoSize")));
			this.txtInputWave.BackColor = System.Drawing.SystemColors.HighlightText;
			this.txtInputWave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtInputWave.BackgroundImage")));
			this.txtInputWave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtInputWave.Dock")));
			this.txtInputWave.Enabled = ((bool)(resources.GetObject("txtInputWave.Enabled")));
			this.txtInputWave.Font = ((System.Drawing.Font)(resources.GetObject("txtInputWave.Font")));
			this.txtInputWave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtInputWave.ImeMode")));
			this.txtInputWave.Location = ((System.Drawing.Point)(resources.GetObject("txtInputWave.Location")));
			this.txtInputWave.MaxLength = ((int)(resources.GetObject("txtInputWave.MaxLength")));
			this.txtInputWave.Multiline = ((bool)(resources.GetObject("txtInputWave.Multiline")));
			this.txtInputWave.Name = "txtInputWave";
			this.txtInputWave.PasswordChar = ((char)(resources.GetObject("txtInputWave.PasswordChar")));
			this.txtInputWave.ReadOnly = true;
			this.txtInputWave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtInputWave.RightToLeft")));
			this.txtInputWave.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtInputWave.ScrollBars")));
			this.txtInputWave.Size = ((System.Drawing.Size)(resources.GetObject("txtInputWave.Size")));
			this.txtInputWave.TabIndex = ((int)(resources.GetObject("txtInputWave.TabIndex")));
			this.txtInputWave.Text = resources.GetString("txtInputWave.Text");
			this.txtInputWave.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtInputWave.TextAlign")));
			this.txtInputWave.Visible = ((bool)(resources.GetObject("txtInputWave.Visible")));
			this.txtInputWave.WordWrap = ((bool)(resources.GetObject("txtInputWave.WordWrap")));
			// 
			// txtOutputWave
			// 
			this.txtOutputWave.AccessibleDescription = resources.GetString("txtOutputWave.AccessibleDescription");
			this.txtOutputWave.AccessibleName = resources.GetString("txtOutputWave.AccessibleName");
			this.txtOutputWave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtOutputWave.Anchor")));
			this.txtOutputWave.AutoSize = ((bool)(resources.GetObject("txtOutputWave.AutoSize")));
			this.txtOutputWave.BackColor = System.Drawing.SystemColors.HighlightText;
			this.txtOutputWave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtOutputWave.BackgroundImage")));
			this.txtOutputWave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtOutputWave.Dock")));
			this.txtOutputWave.Enabled = ((bool)(resources.GetObject("txtOutputWave.Enabled")));
			this.txtOutputWave.Font = ((System.Drawing.Font)(resources.GetObject("txtOutputWave.Font")));
			this.txtOutputWave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtOutputWave.ImeMode")));
			this.txtOutputWave.Location = ((System.Drawing.Point)(resources.GetObject("txtOutputWave.Location")));
			this.txtOutputWave.MaxLength = ((int)(resources.GetObject("txtOutputWave.MaxLength")));
			this.txtOutputWave.Multiline = ((bool)(resources.GetObject("txtOutputWave.Multiline")));
			this.txtOutputWave.Name = "txtOutputWave";
			this.txtOutputWave.PasswordChar = ((char)(resources.GetObject("txtOutputWave.PasswordChar")));
			this.txtOutputWave.ReadOnly = true;
			this.txtOutputWave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtOutputWave.RightToLeft")));
			this.txtOutputWave.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtOutputWave.ScrollBars")));
			this.txtOutputWave.Size = ((System.Drawing.Size)(resources.GetObject("txtOutputWave.Size")));
			this.txtOutputWave.TabIndex = ((int)(resources.GetObject("txtOutputWave.TabIndex")));
			this.txtOutputWave.Text = resources.GetString("txtOutputWave.Text");
			this.txtOutputWave.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtOutputWave.TextAlign")));
			this.txtOutputWave.Visible = ((bool)(resources.GetObject("txtOutputWave.Visible")));
			this.txtOutputWave.WordWrap = ((bool)(resources.GetObject("txtOutputWave.WordWrap")));
			// 
			// btnInputWave
			// 
			this.btnInputWave.AccessibleDescription = resources.GetString("btnInputWave.AccessibleDescription");
			this.btnInputWave.AccessibleName = resources.GetString("btnInputWave.AccessibleName");
			this.btnInputWave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnInputWave.Anchor")));
			this.btnInputWave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnInputWave.BackgroundImage")));
			this.btnInputWave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnInputWave.Dock")));
			this.btnInputWave.Enabled = ((bool)(resources.GetObject("btnInputWave.Enabled")));
			this.btnInputWave.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnInputWave.FlatStyle")));
			this.btnInputWave.Font = ((System.Drawing.Font)(resources.GetObject("btnInputWave.Font")));
			this.btnInputWave.Image = ((System.Drawing.Image)(resources.GetObject("btnInputWave.Image")));
			this.btnInputWave.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnInputWave.ImageAlign")));
			this.btnInputWave.ImageIndex = ((int)(resources.GetObject("btnInputWave.ImageIndex")));
			this.btnInputWave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnInputWave.ImeMode")));
			this.btnInputWave.Location = ((System.Drawing.Point)(resources.GetObject("btnInputWave.Location")));
			this.btnInputWave.Name = "btnInputWave";
			this.btnInputWave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnInputWave.RightToLeft")));
			this.btnInputWave.Size = ((System.Drawing.Size)(resources.GetObject("btnInputWave.Size")));
			this.btnInputWave.TabIndex = ((int)(resources.GetObject("btnInputWave.TabIndex")));
			this.btnInputWave.Text = resources.GetString("btnInputWave.Text");
			this.btnInputWave.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnInputWave.TextAlign")));
			this.btnInputWave.Visible = ((bool)(resources.GetObject("btnInputWave.Visible")));
			this.btnInputWave.Click += new System.EventHandler(this.btnInputWave_Click);
			// 
			// btnOutputWave
			// 
			this.btnOutputWave.AccessibleDescription = resources.GetString("btnOutputWave.AccessibleDescription");
			this.btnOutputWave.AccessibleName = resources.GetString("btnOutputWave.AccessibleName");
			this.btnOutputWave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOutputWave.Anchor")));
			this.btnOutputWave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOutputWave.BackgroundImage")));
			this.btnOutputWave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOutputWave.Dock")));
			this.btnOutputWave.Enabled = ((bool)(resources.GetObject("btnOutputWave.Enabled")));
			this.btnOutputWave.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOutputWave.FlatStyle")));
			this.btnOutputWave.Font = ((System.Drawing.Font)(resources.GetObject("btnOutputWave.Font")));
			this.btnOutputWave.Image = ((System.Drawing.Image)(resources.GetObject("btnOutputWave.Image")));
			this.btnOutputWave.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOutputWave.ImageAlign")));
			this.btnOutputWave.ImageIndex = ((int)(resources.GetObject("btnOutputWave.ImageIndex")));
			this.btnOutputWave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOutputWave.ImeMode")));
			this.btnOutputWave.Location = ((System.Drawing.Point)(resources.GetObject("btnOutputWave.Location")));
			this.btnOutputWave.Name = "btnOutputWave";
			this.btnOutputWave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOutputWave.RightToLeft")));
			this.btnOutputWave.Size = ((System.Drawing.Size)(resources.GetObject("btnOutputWave.Size")));
			this.btnOutputWave.TabIndex = ((int)(resources.GetObject("btnOutputWave.TabIndex")));
			this.btnOutputWave.Text = resources.GetString("btnOutputWave.Text");
			this.btnOutputWave.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOutputWave.TextAlign")));
			this.btnOutputWave.Visible = ((bool)(resources.GetObject("btnOutputWave.Visible")));
			this.btnOutputWave.Click += new System.EventHandler(this.btnOutputWave_Click);
			// 
			// grpEditFunctions
			// 
			this.grpEditFunctions.AccessibleDescription = resources.GetString("grpEditFunctions.AccessibleDescription");
			this.grpEditFunctions.AccessibleName = resources.GetString("grpEditFunctions.AccessibleName");
			this.grpEditFunctions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpEditFunctions.Anchor")));
			this.grpEditFunctions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpEditFunctions.BackgroundImage")));
			this.grpEditFunctions.Controls.Add(this.cboLPFilter);
			this.grpEditFunctions.Controls.Add(this.cboHPFilter);
			this.grpEditFunctions.Controls.Add(this.optStereoToMonaural);
			this.grpEditFunctions.Controls.Add(this.opt44To22);
			this.grpEditFunctions.Controls.Add(this.optHighPassFilter);
			this.grpEditFunctions.Controls.Add(this.optMewToLPCM);
			this.grpEditFunctions.Controls.Add(this.optLowPassFilter);
			this.grpEditFunctions.Controls.Add(this.optLPCMToMew);
			this.grpEditFunctions.Controls.Add(this.trcLevelDCompress);
			this.grpEditFunctions.Controls.Add(this.trcLevelNoise);
			this.grpEditFunctions.Controls.Add(this.trcLevelGain);
			this.grpEditFunctions.Controls.Add(this.trcLevelSilentCut);
			this.grpEditFunctions.Controls.Add(this.optDRange);
			this.grpEditFunctions.Controls.Add(this.optNoiseGate);
			this.grpEditFunctions.Controls.Add(this.optGainCorrection);
			this.grpEditFunctions.Controls.Add(this.OptSilentDetection);
			this.grpEditFunctions.Controls.Add(this.opt22To44);
			this.grpEditFunctions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpEditFunctions.Dock")));
			this.grpEditFunctions.Enabled = ((bool)(resources.GetObject("grpEditFunctions.Enabled")));
			this.grpEditFunctions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpEditFunctions.Font = ((System.Drawing.Font)(resources.GetObject("grpEditFunctions.Font")));
			this.grpEditFunctions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpEditFunctions.ImeMode")));
			this.grpEditFunctions.Location = ((System.Drawing.Point)(resources.GetObject("grpEditFunctions.Location")));
			this.grpEditFunctions.Name = "grpEditFunctions";
			this.grpEditFunctions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpEditFunctions.RightToLeft")));
			this.grpEditFunctions.Size = ((System.Drawing.Size)(resources.GetObject("grpEditFunctions.Size")));
			this.grpEditFunctions.TabIndex = ((int)(resources.GetObject("grpEditFunctions.TabIndex")));
			this.grpEditFunctions.TabStop = false;
			this.grpEditFunctions.Text = resources.GetString("grpEditFunctions.Text");
			this.grpEditFunctions.Visible = ((bool)(resources.GetObject("grpEditFunctions.Visible")));
			// 
			// cboLPFilter
			// 
			this.cboLPFilter.AccessibleDescription = resources.GetString("cboLPFilter.AccessibleDescription");
			this.cboLPFilter.AccessibleName = resources.GetString("cboLPFilter.AccessibleName");
			this.cboLPFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboLPFilter.Anchor")));
			this.cboLPFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboLPFilter.BackgroundImage")));
			this.cboLPFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboLPFilter.Dock")));
			this.cboLPFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLPFilter.Enabled = ((bool)(resources.GetObject("cboLPFilter.Enabled")));
			this.cboLPFilter.Font = ((System.Drawing.Font)(resources.GetObject("cboLPFilter.Font")));
			this.cboLPFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboLPFilter.ImeMode")));
			this.cboLPFilter.IntegralHeight = ((bool)(resources.GetObject("cboLPFilter.IntegralHeight")));
			this.cboLPFilter.ItemHeight = ((int)(resources.GetObject("cboLPFilter.ItemHeight")));
			this.cboLPFilter.Items.AddRange(new object[] {
															 resources.GetString("cboLPFilter.Items"),
															 resources.GetString("cboLPFilter.Items1"),
															 resources.GetString("cboLPFilter.Items2"),
															 resources.GetString("cboLPFilter.Items3"),
															 resources.GetString("cboLPFilter.Items4"),
															 resources.GetString("cboLPFilter.Items5"),
															 resources.GetString("cboLPFilter.Items6"),
															 resources.GetString("cboLPFilter.Items7"),
															 resources.GetString("cboLPFilter.Items8"),
															 resources.GetString("cboLPFilter.Items9")});
			this.cboLPFilter.Location = ((System.Drawing.Point)(resources.GetObject("cboLPFilter.Location")));
			this.cboLPFilter.MaxDropDownItems = ((int)(resources.GetObject("cboLPFilter.MaxDropDownItems")));
			this.cboLPFilter.MaxLength = ((int)(resources.GetObject("cboLPFilter.MaxLength")));
			this.cboLPFilter.Name = "cboLPFilter";
			this.cboLPFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboLPFilter.RightToLeft")));
			this.cboLPFilter.Size = ((System.Drawing.Size)(resources.GetObject("cboLPFilter.Size")));
			this.cboLPFilter.TabIndex = ((int)(resources.GetObject("cboLPFilter.TabIndex")));
			this.cboLPFilter.Text = resources.GetString("cboLPFilter.Text");
			this.cboLPFilter.Visible = ((bool)(resources.GetObject("cboLPFilter.Visible")));
			this.cboLPFilter.SelectedIndexChanged += new System.EventHandler(this.cboLPFilter_SelectedIndexChanged);
			// 
			// cboHPFilter
			// 
			this.cboHPFilter.AccessibleDescription = resources.GetString("cboHPFilter.AccessibleDescription");
			this.cboHPFilter.AccessibleName = resources.GetString("cboHPFilter.AccessibleName");
			this.cboHPFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboHPFilter.Anchor")));
			this.cboHPFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboHPFilter.BackgroundImage")));
			this.cboHPFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboHPFilter.Dock")));
			this.cboHPFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboHPFilter.Enabled = ((bool)(resources.GetObject("cboHPFilter.Enabled")));
			this.cboHPFilter.Font = ((System.Drawing.Font)(resources.GetObject("cboHPFilter.Font")));
			this.cboHPFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboHPFilter.ImeMode")));
			this.cboHPFilter.IntegralHeight = ((bool)(resources.GetObject("cboHPFilter.IntegralHeight")));
			this.cboHPFilter.ItemHeight = ((int)(resources.GetObject("cboHPFilter.ItemHeight")));
			this.cboHPFilter.Items.AddRange(new object[] {
															 resources.GetString("cboHPFilter.Items"),
															 resources.GetString("cboHPFilter.Items1"),
															 resources.GetString("cboHPFilter.Items2"),
															 resources.GetString("cboHPFilter.Items3"),
															 resources.GetString("cboHPFilter.Items4"),
															 resources.GetString("cboHPFilter.Items5"),
															 resources.GetString("cboHPFilter.Items6"),
															 resources.GetString("cboHPFilter.Items7"),
															 resources.GetString("cboHPFilter.Items8"),
															 resources.GetString("cboHPFilter.Items9"),
															 resources.GetString("cboHPFilter.Items10")});
			this.cboHPFilter.Location = ((System.Drawing.Point)(resources.GetObject("cboHPFilter.Location")));
			this.cboHPFilter.MaxDropDownItems = ((int)(resources.GetObject("cboHPFilter.MaxDropDownItems")));
			this.cboHPFilter.MaxLength = ((int)(resources.GetObject("cboHPFilter.MaxLength")));
			this.cboHPFilter.Name = "cboHPFilter";
			this.cboHPFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboHPFilter.RightToLeft")));
			this.cboHPFilter.Size = ((System.Drawing.Size)(resources.GetObject("cboHPFilter.Size")));
			this.cboHPFilter.TabIndex = ((int)(resources.GetObject("cboHPFilter.TabIndex")));
			this.cboHPFilter.Text = resources.GetString("cboHPFilter.Text");
			this.cboHPFilter.Visible = ((bool)(resources.GetObject("cboHPFilter.Visible")));
			this.cboHPFilter.SelectedIndexChanged += new System.EventHandler(this.cboHPFilter_SelectedIndexChanged);
			// 
			// optStereoToMonaural
			// 
			this.optStereoToMonaural.AccessibleDescription = resources.GetString("optStereoToMonaural.AccessibleDescription");
			this.optStereoToMonaural.AccessibleName = resources.GetString("optStereoToMonaural.AccessibleName");
			this.optStereoToMonaural.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optStereoToMonaural.Anchor")));
			this.optStereoToMonaural.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optStereoToMonaural.Appearance")));
			this.optStereoToMonaural.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optStereoToMonaural.BackgroundImage")));
			this.optStereoToMonaural.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optStereoToMonaural.CheckAlign")));
			this.optStereoToMonaural.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optStereoToMonaural.Dock")));
			this.optStereoToMonaural.Enabled = ((bool)(resources.GetObject("optStereoToMonaural.Enabled")));
			this.optStereoToMonaural.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optStereoToMonaural.FlatStyle")));
			this.optStereoToMonaural.Font = ((System.Drawing.Font)(resources.GetObject("optStereoToMonaural.Font")));
			this.optStereoToMonaural.Image = ((System.Drawing.Image)(resources.GetObject("optStereoToMonaural.Image")));
			this.optStereoToMonaural.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optStereoToMonaural.ImageAlign")));
			this.optStereoToMonaural.ImageIndex = ((int)(resources.GetObject("optStereoToMonaural.ImageIndex")));
			this.optStereoToMonaural.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optStereoToMonaural.ImeMode")));
			this.optStereoToMonaural.Location = ((System.Drawing.Point)(resources.GetObject("optStereoToMonaural.Location")));
			this.optStereoToMonaural.Name = "optStereoToMonaural";
			this.optStereoToMonaural.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optStereoToMonaural.RightToLeft")));
			this.optStereoToMonaural.Size = ((System.Drawing.Size)(resources.GetObject("optStereoToMonaural.Size")));
			this.optStereoToMonaural.TabIndex = ((int)(resources.GetObject("optStereoToMonaural.TabIndex")));
			this.optStereoToMonaural.Text = resources.GetString("optStereoToMonaural.Text");
			this.optStereoToMonaural.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optStereoToMonaural.TextAlign")));
			this.optStereoToMonaural.Visible = ((bool)(resources.GetObject("optStereoToMonaural.Visible")));
			this.optStereoToMonaural.CheckedChanged += new System.EventHandler(this.optStereoToMonaural_CheckedChanged);
			// 
			// opt22To44
			// 
			this.opt22To44.AccessibleDescription = resources.GetString("opt22To44.AccessibleDescription");
			this.opt22To44.AccessibleName = resources.GetString("opt22To44.AccessibleName");
			this.opt22To44.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("opt22To44.Anchor")));
			this.opt22To44.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("opt22To44.Appearance")));
			this.opt22To44.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("opt22To44.BackgroundImage")));
			this.opt22To44.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("opt22To44.CheckAlign")));
			this.opt22To44.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("opt22To44.Dock")));
			this.opt22To44.Enabled = ((bool)(resources.GetObject("opt22To44.Enabled")));
			this.opt22To44.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("opt22To44.FlatStyle")));
			this.opt22To44.Font = ((System.Drawing.Font)(resources.GetObject("opt22To44.Font")));
			this.opt22To44.Image = ((System.Drawing.Image)(resources.GetObject("opt22To44.Image")));
			this.opt22To44.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("opt22To44.ImageAlign")));
			this.opt22To44.ImageIndex = ((int)(resources.GetObject("opt22To44.ImageIndex")));
			this.opt22To44.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("opt22To44.ImeMode")));
			this.opt22To44.Location = ((System.Drawing.Point)(resources.GetObject("opt22To44.Location")));
			this.opt22To44.Name = "opt22To44";
			this.opt22To44.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("opt22To44.RightToLeft")));
			this.opt22To44.Size = ((System.Drawing.Size)(resources.GetObject("opt22To44.Size")));
			this.opt22To44.TabIndex = ((int)(resources.GetObject("opt22To44.TabIndex")));
			this.opt22To44.Text = resources.GetString("opt22To44.Text");
			this.opt22To44.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("opt22To44.TextAlign")));
			this.opt22To44.Visible = ((bool)(resources.GetObject("opt22To44.Visible")));
			this.opt22To44.CheckedChanged += new System.EventHandler(this.opt22To44_CheckedChanged);
			// 
			// opt44To22
			// 
			this.opt44To22.AccessibleDescription = resources.GetString("opt44To22.AccessibleDescription");
			this.opt44To22.AccessibleName = resources.GetString("opt44To22.AccessibleName");
			this.opt44To22.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("opt44To22.Anchor")));
			this.opt44To22.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("opt44To22.Appearance")));
			this.opt44To22.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("opt44To22.BackgroundImage")));
			this.opt44To22.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("opt44To22.CheckAlign")));
			this.opt44To22.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("opt44To22.Dock")));
			this.opt44To22.Enabled = ((bool)(resources.GetObject("opt44To22.Enabled")));
			this.opt44To22.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("opt44To22.FlatStyle")));
			this.opt44To22.Font = ((System.Drawing.Font)(resources.GetObject("opt44To22.Font")));
			this.opt44To22.Image = ((System.Drawing.Image)(resources.GetObject("opt44To22.Image")));
			this.opt44To22.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("opt44To22.ImageAlign")));
			this.opt44To22.ImageIndex = ((int)(resources.GetObject("opt44To22.ImageIndex")));
			this.opt44To22.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("opt44To22.ImeMode")));
			this.opt44To22.Location = ((System.Drawing.Point)(resources.GetObject("opt44To22.Location")));
			this.opt44To22.Name = "opt44To22";
			this.opt44To22.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("opt44To22.RightToLeft")));
			this.opt44To22.Size = ((System.Drawing.Size)(resources.GetObject("opt44To22.Size")));
			this.opt44To22.TabIndex = ((int)(resources.GetObject("opt44To22.TabIndex")));
			this.opt44To22.Text = resources.GetString("opt44To22.Text");
			this.opt44To22.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("opt44To22.TextAlign")));
			this.opt44To22.Visible = ((bool)(resources.GetObject("opt44To22.Visible")));
			this.opt44To22.CheckedChanged += new System.EventHandler(this.opt44To22_CheckedChanged);
			// 
			// optHighPassFilter
			// 
			this.optHighPassFilter.AccessibleDescription = resources.GetString("optHighPassFilter.AccessibleDescription");
			this.optHighPassFilter.AccessibleName = resources.GetString("optHighPassFilter.AccessibleName");
			this.optHighPassFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optHighPassFilter.Anchor")));
			this.optHighPassFilter.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optHighPassFilter.Appearance")));
			this.optHighPassFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optHighPassFilter.BackgroundImage")));
			this.optHighPassFilter.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optHighPassFilter.CheckAlign")));
			this.optHighPassFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optHighPassFilter.Dock")));
			this.optHighPassFilter.Enabled = ((bool)(resources.GetObject("optHighPassFilter.Enabled")));
			this.optHighPassFilter.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optHighPassFilter.FlatStyle")));
			this.optHighPassFilter.Font = ((System.Drawing.Font)(resources.GetObject("optHighPassFilter.Font")));
			this.optHighPassFilter.Image = ((System.Drawing.Image)(resources.GetObject("optHighPassFilter.Image")));
			this.optHighPassFilter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optHighPassFilter.ImageAlign")));
			this.optHighPassFilter.ImageIndex = ((int)(resources.GetObject("optHighPassFilter.ImageIndex")));
			this.optHighPassFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optHighPassFilter.ImeMode")));
			this.optHighPassFilter.Location = ((System.Drawing.Point)(resources.GetObject("optHighPassFilter.Location")));
			this.optHighPassFilter.Name = "optHighPassFilter";
			this.optHighPassFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optHighPassFilter.RightToLeft")));
			this.optHighPassFilter.Size = ((System.Drawing.Size)(resources.GetObject("optHighPassFilter.Size")));
			this.optHighPassFilter.TabIndex = ((int)(resources.GetObject("optHighPassFilter.TabIndex")));
			this.optHighPassFilter.Text = resources.GetString("optHighPassFilter.Text");
			this.optHighPassFilter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optHighPassFilter.TextAlign")));
			this.optHighPassFilter.Visible = ((bool)(resources.GetObject("optHighPassFilter.Visible")));
			this.optHighPassFilter.CheckedChanged += new System.EventHandler(this.optHighPassFilter_CheckedChanged);
			// 
			// optMewToLPCM
			// 
			this.optMewToLPCM.AccessibleDescription = resources.GetString("optMewToLPCM.AccessibleDescription");
			this.optMewToLPCM.AccessibleName = resources.GetString("optMewToLPCM.AccessibleName");
			this.optMewToLPCM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optMewToLPCM.Anchor")));
			this.optMewToLPCM.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optMewToLPCM.Appearance")));
			this.optMewToLPCM.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optMewToLPCM.BackgroundImage")));
			this.optMewToLPCM.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optMewToLPCM.CheckAlign")));
			this.optMewToLPCM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optMewToLPCM.Dock")));
			this.optMewToLPCM.Enabled = ((bool)(resources.GetObject("optMewToLPCM.Enabled")));
			this.optMewToLPCM.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optMewToLPCM.FlatStyle")));
			this.optMewToLPCM.Font = ((System.Drawing.Font)(resources.GetObject("optMewToLPCM.Font")));
			this.optMewToLPCM.Image = ((System.Drawing.Image)(resources.GetObject("optMewToLPCM.Image")));
			this.optMewToLPCM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optMewToLPCM.ImageAlign")));
			this.optMewToLPCM.ImageIndex = ((int)(resources.GetObject("optMewToLPCM.ImageIndex")));
			this.optMewToLPCM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optMewToLPCM.ImeMode")));
			this.optMewToLPCM.Location = ((System.Drawing.Point)(resources.GetObject("optMewToLPCM.Location")));
			this.optMewToLPCM.Name = "optMewToLPCM";
			this.optMewToLPCM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optMewToLPCM.RightToLeft")));
			this.optMewToLPCM.Size = ((System.Drawing.Size)(resources.GetObject("optMewToLPCM.Size")));
			this.optMewToLPCM.TabIndex = ((int)(resources.GetObject("optMewToLPCM.TabIndex")));
			this.optMewToLPCM.Text = resources.GetString("optMewToLPCM.Text");
			this.optMewToLPCM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optMewToLPCM.TextAlign")));
			this.optMewToLPCM.Visible = ((bool)(resources.GetObject("optMewToLPCM.Visible")));
			this.optMewToLPCM.CheckedChanged += new System.EventHandler(this.optMewToLPCM_CheckedChanged);
			// 
			// optLowPassFilter
			// 
			this.optLowPassFilter.AccessibleDescription = resources.GetString("optLowPassFilter.AccessibleDescription");
			this.optLowPassFilter.AccessibleName = resources.GetString("optLowPassFilter.AccessibleName");
			this.optLowPassFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optLowPassFilter.Anchor")));
			this.optLowPassFilter.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optLowPassFilter.Appearance")));
			this.optLowPassFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optLowPassFilter.BackgroundImage")));
			this.optLowPassFilter.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optLowPassFilter.CheckAlign")));
			this.optLowPassFilter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optLowPassFilter.Dock")));
			this.optLowPassFilter.Enabled = ((bool)(resources.GetObject("optLowPassFilter.Enabled")));
			this.optLowPassFilter.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optLowPassFilter.FlatStyle")));
			this.optLowPassFilter.Font = ((System.Drawing.Font)(resources.GetObject("optLowPassFilter.Font")));
			this.optLowPassFilter.Image = ((System.Drawing.Image)(resources.GetObject("optLowPassFilter.Image")));
			this.optLowPassFilter.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optLowPassFilter.ImageAlign")));
			this.optLowPassFilter.ImageIndex = ((int)(resources.GetObject("optLowPassFilter.ImageIndex")));
			this.optLowPassFilter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optLowPassFilter.ImeMode")));
			this.optLowPassFilter.Location = ((System.Drawing.Point)(resources.GetObject("optLowPassFilter.Location")));
			this.optLowPassFilter.Name = "optLowPassFilter";
			this.optLowPassFilter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optLowPassFilter.RightToLeft")));
			this.optLowPassFilter.Size = ((System.Drawing.Size)(resources.GetObject("optLowPassFilter.Size")));
			this.optLowPassFilter.TabIndex = ((int)(resources.GetObject("optLowPassFilter.TabIndex")));
			this.optLowPassFilter.Text = resources.GetString("optLowPassFilter.Text");
			this.optLowPassFilter.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optLowPassFilter.TextAlign")));
			this.optLowPassFilter.Visible = ((bool)(resources.GetObject("optLowPassFilter.Visible")));
			this.optLowPassFilter.CheckedChanged += new System.EventHandler(this.optLowPassFilter_CheckedChanged);
			// 
			// optLPCMToMew
			// 
			this.optLPCMToMew.AccessibleDescription = resources.GetString("optLPCMToMew.AccessibleDescription");
			this.optLPCMToMew.AccessibleName = resources.GetString("optLPCMToMew.AccessibleName");
			this.optLPCMToMew.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optLPCMToMew.Anchor")));
			this.optLPCMToMew.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optLPCMToMew.Appearance")));
			this.optLPCMToMew.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optLPCMToMew.BackgroundImage")));
			this.optLPCMToMew.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optLPCMToMew.CheckAlign")));
			this.optLPCMToMew.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optLPCMToMew.Dock")));
			this.optLPCMToMew.Enabled = ((bool)(resources.GetObject("optLPCMToMew.Enabled")));
			this.optLPCMToMew.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optLPCMToMew.FlatStyle")));
			this.optLPCMToMew.Font = ((System.Drawing.Font)(resources.GetObject("optLPCMToMew.Font")));
			this.optLPCMToMew.Image = ((System.Drawing.Image)(resources.GetObject("optLPCMToMew.Image")));
			this.optLPCMToMew.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optLPCMToMew.ImageAlign")));
			this.optLPCMToMew.ImageIndex = ((int)(resources.GetObject("optLPCMToMew.ImageIndex")));
			this.optLPCMToMew.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optLPCMToMew.ImeMode")));
			this.optLPCMToMew.Location = ((System.Drawing.Point)(resources.GetObject("optLPCMToMew.Location")));
			this.optLPCMToMew.Name = "optLPCMToMew";
			this.optLPCMToMew.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optLPCMToMew.RightToLeft")));
			this.optLPCMToMew.Size = ((System.Drawing.Size)(resources.GetObject("optLPCMToMew.Size")));
			this.optLPCMToMew.TabIndex = ((int)(resources.GetObject("optLPCMToMew.TabIndex")));
			this.optLPCMToMew.Text = resources.GetString("optLPCMToMew.Text");
			this.optLPCMToMew.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optLPCMToMew.TextAlign")));
			this.optLPCMToMew.Visible = ((bool)(resources.GetObject("optLPCMToMew.Visible")));
			this.optLPCMToMew.CheckedChanged += new System.EventHandler(this.optLPCMToMew_CheckedChanged);
			// 
			// trcLevelDCompress
			// 
			this.trcLevelDCompress.AccessibleDescription = resources.GetString("trcLevelDCompress.AccessibleDescription");
			this.trcLevelDCompress.AccessibleName = resources.GetString("trcLevelDCompress.AccessibleName");
			this.trcLevelDCompress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("trcLevelDCompress.Anchor")));
			this.trcLevelDCompress.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("trcLevelDCompress.BackgroundImage")));
			this.trcLevelDCompress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("trcLevelDCompress.Dock")));
			this.trcLevelDCompress.Enabled = ((bool)(resources.GetObject("trcLevelDCompress.Enabled")));
			this.trcLevelDCompress.Font = ((System.Drawing.Font)(resources.GetObject("trcLevelDCompress.Font")));
			this.trcLevelDCompress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("trcLevelDCompress.ImeMode")));
			this.trcLevelDCompress.LargeChange = 2;
			this.trcLevelDCompress.Location = ((System.Drawing.Point)(resources.GetObject("trcLevelDCompress.Location")));
			this.trcLevelDCompress.Minimum = 1;
			this.trcLevelDCompress.Name = "trcLevelDCompress";
			this.trcLevelDCompress.Orientation = ((System.Windows.Forms.Orientation)(resources.GetObject("trcLevelDCompress.Orientation")));
			this.trcLevelDCompress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("trcLevelDCompress.RightToLeft")));
			this.trcLevelDCompress.Size = ((System.Drawing.Size)(resources.GetObject("trcLevelDCompress.Size")));
			this.trcLevelDCompress.TabIndex = ((int)(resources.GetObject("trcLevelDCompress.TabIndex")));
			this.trcLevelDCompress.Text = resources.GetString("trcLevelDCompress.Text");
			this.trcLevelDCompress.Value = 1;
			this.trcLevelDCompress.Visible = ((bool)(resources.GetObject("trcLevelDCompress.Visible")));
			this.trcLevelDCompress.ValueChanged += new System.EventHandler(this.trcLevelDCompress_ValueChanged);
			// 
			// trcLevelNoise
			// 
			this.trcLevelNoise.AccessibleDescription = resources.GetString("trcLevelNoise.AccessibleDescription");
			this.trcLevelNoise.AccessibleName = resources.GetString("trcLevelNoise.AccessibleName");
			this.trcLevelNoise.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("trcLevelNoise.Anchor")));
			this.trcLevelNoise.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("trcLevelNoise.BackgroundImage")));
			this.trcLevelNoise.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("trcLevelNoise.Dock")));
			this.trcLevelNoise.Enabled = ((bool)(resources.GetObject("trcLevelNoise.Enabled")));
			this.trcLevelNoise.Font = ((System.Drawing.Font)(resources.GetObject("trcLevelNoise.Font")));
			this.trcLevelNoise.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("trcLevelNoise.ImeMode")));
			this.trcLevelNoise.LargeChange = 2;
			this.trcLevelNoise.Location = ((System.Drawing.Point)(resources.GetObject("trcLevelNoise.Location")));
			this.trcLevelNoise.Minimum = 1;
			this.trcLevelNoise.Name = "trcLevelNoise";
			this.trcLevelNoise.Orientation = ((System.Windows.Forms.Orientation)(resources.GetObject("trcLevelNoise.Orientation")));
			this.trcLevelNoise.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("trcLevelNoise.RightToLeft")));
			this.trcLevelNoise.Size = ((System.Drawing.Size)(resources.GetObject("trcLevelNoise.Size")));
			this.trcLevelNoise.TabIndex = ((int)(resources.GetObject("trcLevelNoise.TabIndex")));
			this.trcLevelNoise.Text = resources.GetString("trcLevelNoise.Text");
			this.trcLevelNoise.Value = 1;
			this.trcLevelNoise.Visible = ((bool)(resources.GetObject("trcLevelNoise.Visible")));
			this.trcLevelNoise.ValueChanged += new System.EventHandler(this.trcLevelNoise_ValueChanged);
			// 
			// trcLevelGain
			// 
			this.trcLevelGain.AccessibleDescription = resources.GetString("trcLevelGain.AccessibleDescription");
			this.trcLevelGain.AccessibleName = resources.GetString("trcLevelGain.AccessibleName");
			this.trcLevelGain.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("trcLevelGain.Anchor")));
			this.trcLevelGain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("trcLevelGain.BackgroundImage")));
			this.trcLevelGain.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("trcLevelGain.Dock")));
			this.trcLevelGain.Enabled = ((bool)(resources.GetObject("trcLevelGain.Enabled")));
			this.trcLevelGain.Font = ((System.Drawing.Font)(resources.GetObject("trcLevelGain.Font")));
			this.trcLevelGain.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("trcLevelGain.ImeMode")));
			this.trcLevelGain.LargeChange = 2;
			this.trcLevelGain.Location = ((System.Drawing.Point)(resources.GetObject("trcLevelGain.Location")));
			this.trcLevelGain.Minimum = -10;
			this.trcLevelGain.Name = "trcLevelGain";
			this.trcLevelGain.Orientation = ((System.Windows.Forms.Orientation)(resources.GetObject("trcLevelGain.Orientation")));
			this.trcLevelGain.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("trcLevelGain.RightToLeft")));
			this.trcLevelGain.Size = ((System.Drawing.Size)(resources.GetObject("trcLevelGain.Size")));
			this.trcLevelGain.TabIndex = ((int)(resources.GetObject("trcLevelGain.TabIndex")));
			this.trcLevelGain.Text = resources.GetString("trcLevelGain.Text");
			this.trcLevelGain.Visible = ((bool)(resources.GetObject("trcLevelGain.Visible")));
			this.trcLevelGain.ValueChanged += new System.EventHandler(this.trcLevelGain_ValueChanged);
			// 
			// trcLevelSilentCut
			// 
			this.trcLevelSilentCut.AccessibleDescription = resources.GetString("trcLevelSilentCut.AccessibleDescription");
			this.trcLevelSilentCut.AccessibleName = resources.GetString("trcLevelSilentCut.AccessibleName");
			this.trcLevelSilentCut.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("trcLevelSilentCut.Anchor")));
			this.trcLevelSilentCut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("trcLevelSilentCut.BackgroundImage")));
			this.trcLevelSilentCut.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("trcLevelSilentCut.Dock")));
			this.trcLevelSilentCut.Enabled = ((bool)(resources.GetObject("trcLevelSilentCut.Enabled")));
			this.trcLevelSilentCut.Font = ((System.Drawing.Font)(resources.GetObject("trcLevelSilentCut.Font")));
			this.trcLevelSilentCut.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("trcLevelSilentCut.ImeMode")));
			this.trcLevelSilentCut.LargeChange = 2;
			this.trcLevelSilentCut.Location = ((System.Drawing.Point)(resources.GetObject("trcLevelSilentCut.Location")));
			this.trcLevelSilentCut.Minimum = 1;
			this.trcLevelSilentCut.Name = "trcLevelSilentCut";
			this.trcLevelSilentCut.Orientation = ((System.Windows.Forms.Orientation)(resources.GetObject("trcLevelSilentCut.Orientation")));
			this.trcLevelSilentCut.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("trcLevelSilentCut.RightToLeft")));
			this.trcLevelSilentCut.Size = ((System.Drawing.Size)(resources.GetObject("trcLevelSilentCut.Size")));
			this.trcLevelSilentCut.TabIndex = ((int)(resources.GetObject("trcLevelSilentCut.TabIndex")));
			this.trcLevelSilentCut.Text = resources.GetString("trcLevelSilentCut.Text");
			this.trcLevelSilentCut.Value = 1;
			this.trcLevelSilentCut.Visible = ((bool)(resources.GetObject("trcLevelSilentCut.Visible")));
			this.trcLevelSilentCut.ValueChanged += new System.EventHandler(this.trcLevelSilentCut_ValueChanged);
			// 
			// optDRange
			// 
			this.optDRange.AccessibleDescription = resources.GetString("optDRange.AccessibleDescription");
			this.optDRange.AccessibleName = resources.GetString("optDRange.AccessibleName");
			this.optDRange.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optDRange.Anchor")));
			this.optDRange.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optDRange.Appearance")));
			this.optDRange.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optDRange.BackgroundImage")));
			this.optDRange.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optDRange.CheckAlign")));
			this.optDRange.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optDRange.Dock")));
			this.optDRange.Enabled = ((bool)(resources.GetObject("optDRange.Enabled")));
			this.optDRange.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optDRange.FlatStyle")));
			this.optDRange.Font = ((System.Drawing.Font)(resources.GetObject("optDRange.Font")));
			this.optDRange.Image = ((System.Drawing.Image)(resources.GetObject("optDRange.Image")));
			this.optDRange.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optDRange.ImageAlign")));
			this.optDRange.ImageIndex = ((int)(resources.GetObject("optDRange.ImageIndex")));
			this.optDRange.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optDRange.ImeMode")));
			this.optDRange.Location = ((System.Drawing.Point)(resources.GetObject("optDRange.Location")));
			this.optDRange.Name = "optDRange";
			this.optDRange.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optDRange.RightToLeft")));
			this.optDRange.Size = ((System.Drawing.Size)(resources.GetObject("optDRange.Size")));
			this.optDRange.TabIndex = ((int)(resources.GetObject("optDRange.TabIndex")));
			this.optDRange.Text = resources.GetString("optDRange.Text");
			this.optDRange.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optDRange.TextAlign")));
			this.optDRange.Visible = ((bool)(resources.GetObject("optDRange.Visible")));
			this.optDRange.CheckedChanged += new System.EventHandler(this.optDRange_CheckedChanged);
			// 
			// optNoiseGate
			// 
			this.optNoiseGate.AccessibleDescription = resources.GetString("optNoiseGate.AccessibleDescription");
			this.optNoiseGate.AccessibleName = resources.GetString("optNoiseGate.AccessibleName");
			this.optNoiseGate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optNoiseGate.Anchor")));
			this.optNoiseGate.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optNoiseGate.Appearance")));
			this.optNoiseGate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optNoiseGate.BackgroundImage")));
			this.optNoiseGate.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optNoiseGate.CheckAlign")));
			this.optNoiseGate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optNoiseGate.Dock")));
			this.optNoiseGate.Enabled = ((bool)(resources.GetObject("optNoiseGate.Enabled")));
			this.optNoiseGate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optNoiseGate.FlatStyle")));
			this.optNoiseGate.Font = ((System.Drawing.Font)(resources.GetObject("optNoiseGate.Font")));
			this.optNoiseGate.Image = ((System.Drawing.Image)(resources.GetObject("optNoiseGate.Image")));
			this.optNoiseGate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optNoiseGate.ImageAlign")));
			this.optNoiseGate.ImageIndex = ((int)(resources.GetObject("optNoiseGate.ImageIndex")));
			this.optNoiseGate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optNoiseGate.ImeMode")));
			this.optNoiseGate.Location = ((System.Drawing.Point)(resources.GetObject("optNoiseGate.Location")));
			this.optNoiseGate.Name = "optNoiseGate";
			this.optNoiseGate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optNoiseGate.RightToLeft")));
			this.optNoiseGate.Size = ((System.Drawing.Size)(resources.GetObject("optNoiseGate.Size")));
			this.optNoiseGate.TabIndex = ((int)(resources.GetObject("optNoiseGate.TabIndex")));
			this.optNoiseGate.Text = resources.GetString("optNoiseGate.Text");
			this.optNoiseGate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optNoiseGate.TextAlign")));
			this.optNoiseGate.Visible = ((bool)(resources.GetObject("optNoiseGate.Visible")));
			this.optNoiseGate.CheckedChanged += new System.EventHandler(this.optNoiseGate_CheckedChanged);
			// 
			// optGainCorrection
			// 
			this.optGainCorrection.AccessibleDescription = resources.GetString("optGainCorrection.AccessibleDescription");
			this.optGainCorrection.AccessibleName = resources.GetString("optGainCorrection.AccessibleName");
			this.optGainCorrection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("optGainCorrection.Anchor")));
			this.optGainCorrection.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("optGainCorrection.Appearance")));
			this.optGainCorrection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("optGainCorrection.BackgroundImage")));
			this.optGainCorrection.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optGainCorrection.CheckAlign")));
			this.optGainCorrection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("optGainCorrection.Dock")));
			this.optGainCorrection.Enabled = ((bool)(resources.GetObject("optGainCorrection.Enabled")));
			this.optGainCorrection.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("optGainCorrection.FlatStyle")));
			this.optGainCorrection.Font = ((System.Drawing.Font)(resources.GetObject("optGainCorrection.Font")));
			this.optGainCorrection.Image = ((System.Drawing.Image)(resources.GetObject("optGainCorrection.Image")));
			this.optGainCorrection.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optGainCorrection.ImageAlign")));
			this.optGainCorrection.ImageIndex = ((int)(resources.GetObject("optGainCorrection.ImageIndex")));
			this.optGainCorrection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("optGainCorrection.ImeMode")));
			this.optGainCorrection.Location = ((System.Drawing.Point)(resources.GetObject("optGainCorrection.Location")));
			this.optGainCorrection.Name = "optGainCorrection";
			this.optGainCorrection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("optGainCorrection.RightToLeft")));
			this.optGainCorrection.Size = ((System.Drawing.Size)(resources.GetObject("optGainCorrection.Size")));
			this.optGainCorrection.TabIndex = ((int)(resources.GetObject("optGainCorrection.TabIndex")));
			this.optGainCorrection.Text = resources.GetString("optGainCorrection.Text");
			this.optGainCorrection.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("optGainCorrection.TextAlign")));
			this.optGainCorrection.Visible = ((bool)(resources.GetObject("optGainCorrection.Visible")));
			this.optGainCorrection.CheckedChanged += new System.EventHandler(this.optGainCorrection_CheckedChanged);
			// 
			// OptSilentDetection
			// 
			this.OptSilentDetection.AccessibleDescription = resources.GetString("OptSilentDetection.AccessibleDescription");
			this.OptSilentDetection.AccessibleName = resources.GetString("OptSilentDetection.AccessibleName");
			this.OptSilentDetection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("OptSilentDetection.Anchor")));
			this.OptSilentDetection.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("OptSilentDetection.Appearance")));
			this.OptSilentDetection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("OptSilentDetection.BackgroundImage")));
			this.OptSilentDetection.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("OptSilentDetection.CheckAlign")));
			this.OptSilentDetection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("OptSilentDetection.Dock")));
			this.OptSilentDetection.Enabled = ((bool)(resources.GetObject("OptSilentDetection.Enabled")));
			this.OptSilentDetection.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("OptSilentDetection.FlatStyle")));
			this.OptSilentDetection.Font = ((System.Drawing.Font)(resources.GetObject("OptSilentDetection.Font")));
			this.OptSilentDetection.Image = ((System.Drawing.Image)(resources.GetObject("OptSilentDetection.Image")));
			this.OptSilentDetection.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("OptSilentDetection.ImageAlign")));
			this.OptSilentDetection.ImageIndex = ((int)(resources.GetObject("OptSilentDetection.ImageIndex")));
			this.OptSilentDetection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("OptSilentDetection.ImeMode")));
			this.OptSilentDetection.Location = ((System.Drawing.Point)(resources.GetObject("OptSilentDetection.Location")));
			this.OptSilentDetection.Name = "OptSilentDetection";
			this.OptSilentDetection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("OptSilentDetection.RightToLeft")));
			this.OptSilentDetection.Size = ((System.Drawing.Size)(resources.GetObject("OptSilentDetection.Size")));
			this.OptSilentDetection.TabIndex = ((int)(resources.GetObject("OptSilentDetection.TabIndex")));
			this.OptSilentDetection.Text = resources.GetString("OptSilentDetection.Text");
			this.OptSilentDetection.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("OptSilentDetection.TextAlign")));
			this.OptSilentDetection.Visible = ((bool)(resources.GetObject("OptSilentDetection.Visible")));
			this.OptSilentDetection.CheckedChanged += new System.EventHandler(this.OptSilentDetection_CheckedChanged);
			// 
			// btnEdit
			// 
			this.btnEdit.AccessibleDescription = resources.GetString("btnEdit.AccessibleDescription");
			this.btnEdit.AccessibleName = resources.GetString("btnEdit.AccessibleName");
			this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnEdit.Anchor")));
			this.btnEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEdit.BackgroundImage")));
			this.btnEdit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnEdit.Dock")));
			this.btnEdit.Enabled = ((bool)(resources.GetObject("btnEdit.Enabled")));
			this.btnEdit.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnEdit.FlatStyle")));
			this.btnEdit.Font = ((System.Drawing.Font)(resources.GetObject("btnEdit.Font")));
			this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
			this.btnEdit.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnEdit.ImageAlign")));
			this.btnEdit.ImageIndex = ((int)(resources.GetObject("btnEdit.ImageIndex")));
			this.btnEdit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnEdit.ImeMode")));
			this.btnEdit.Location = ((System.Drawing.Point)(resources.GetObject("btnEdit.Location")));
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnEdit.RightToLeft")));
			this.btnEdit.Size = ((System.Drawing.Size)(resources.GetObject("btnEdit.Size")));
			this.btnEdit.TabIndex = ((int)(resources.GetObject("btnEdit.TabIndex")));
			this.btnEdit.Text = resources.GetString("btnEdit.Text");
			this.btnEdit.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnEdit.TextAlign")));
			this.btnEdit.Visible = ((bool)(resources.GetObject("btnEdit.Visible")));
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// lstOutput
			// 
			this.lstOutput.AccessibleDescription = resources.GetString("lstOutput.AccessibleDescription");
			this.lstOutput.AccessibleName = resources.GetString("lstOutput.AccessibleName");
			this.lstOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstOutput.Anchor")));
			this.lstOutput.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstOutput.BackgroundImage")));
			this.lstOutput.ColumnWidth = ((int)(resources.GetObject("lstOutput.ColumnWidth")));
			this.lstOutput.ContextMenu = this.cntxtLog;
			this.lstOutput.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstOutput.Dock")));
			this.lstOutput.Enabled = ((bool)(resources.GetObject("lstOutput.Enabled")));
			this.lstOutput.Font = ((System.Drawing.Font)(resources.GetObject("lstOutput.Font")));
			this.lstOutput.HorizontalExtent = ((int)(resources.GetObject("lstOutput.HorizontalExtent")));
			this.lstOutput.HorizontalScrollbar = ((bool)(resources.GetObject("lstOutput.HorizontalScrollbar")));
			this.lstOutput.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstOutput.ImeMode")));
			this.lstOutput.IntegralHeight = ((bool)(resources.GetObject("lstOutput.IntegralHeight")));
			this.lstOutput.ItemHeight = ((int)(resources.GetObject("lstOutput.ItemHeight")));
			this.lstOutput.Location = ((System.Drawing.Point)(resources.GetObject("lstOutput.Location")));
			this.lstOutput.Name = "lstOutput";
			this.lstOutput.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstOutput.RightToLeft")));
			this.lstOutput.ScrollAlwaysVisible = ((bool)(resources.GetObject("lstOutput.ScrollAlwaysVisible")));
			this.lstOutput.Size = ((System.Drawing.Size)(resources.GetObject("lstOutput.Size")));
			this.lstOutput.TabIndex = ((int)(resources.GetObject("lstOutput.TabIndex")));
			this.lstOutput.Visible = ((bool)(resources.GetObject("lstOutput.Visible")));
			// 
			// cntxtLog
			// 
			this.cntxtLog.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuClear});
			this.cntxtLog.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cntxtLog.RightToLeft")));
			this.cntxtLog.Popup += new System.EventHandler(this.cntxtLog_Popup);
			// 
			// mnuClear
			// 
			this.mnuClear.Enabled = ((bool)(resources.GetObject("mnuClear.Enabled")));
			this.mnuClear.Index = 0;
			this.mnuClear.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuClear.Shortcut")));
			this.mnuClear.ShowShortcut = ((bool)(resources.GetObject("mnuClear.ShowShortcut")));
			this.mnuClear.Text = resources.GetString("mnuClear.Text");
			this.mnuClear.Visible = ((bool)(resources.GetObject("mnuClear.Visible")));
			this.mnuClear.Click += new System.EventHandler(this.mnuClear_Click);
			// 
			// lblFn
			// 
			this.lblFn.AccessibleDescription = resources.GetString("lblFn.AccessibleDescription");
			this.lblFn.AccessibleName = resources.GetString("lblFn.AccessibleName");
			this.lblFn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFn.Anchor")));
			this.lblFn.AutoSize = ((bool)(resources.GetObject("lblFn.AutoSize")));
			this.lblFn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFn.Dock")));
			this.lblFn.Enabled = ((bool)(resources.GetObject("lblFn.Enabled")));
			this.lblFn.Font = ((System.Drawing.Font)(resources.GetObject("lblFn.Font")));
			this.lblFn.Image = ((System.Drawing.Image)(resources.GetObject("lblFn.Image")));
			this.lblFn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFn.ImageAlign")));
			this.lblFn.ImageIndex = ((int)(resources.GetObject("lblFn.ImageIndex")));
			this.lblFn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFn.ImeMode")));
			this.lblFn.Location = ((System.Drawing.Point)(resources.GetObject("lblFn.Location")));
			this.lblFn.Name = "lblFn";
			this.lblFn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFn.RightToLeft")));
			this.lblFn.Size = ((System.Drawing.Size)(resources.GetObject("lblFn.Size")));
			this.lblFn.TabIndex = ((int)(resources.GetObject("lblFn.TabIndex")));
			this.lblFn.Text = resources.GetString("lblFn.Text");
			this.lblFn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFn.TextAlign")));
			this.lblFn.Visible = ((bool)(resources.GetObject("lblFn.Visible")));
			// 
			// lblFunctionSelected
			// 
			this.lblFunctionSelected.AccessibleDescription = resources.GetString("lblFunctionSelected.AccessibleDescription");
			this.lblFunctionSelected.AccessibleName = resources.GetString("lblFunctionSelected.AccessibleName");
			this.lblFunctionSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblFunctionSelected.Anchor")));
			this.lblFunctionSelected.AutoSize = ((bool)(resources.GetObject("lblFunctionSelected.AutoSize")));
			this.lblFunctionSelected.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblFunctionSelected.Dock")));
			this.lblFunctionSelected.Enabled = ((bool)(resources.GetObject("lblFunctionSelected.Enabled")));
			this.lblFunctionSelected.Font = ((System.Drawing.Font)(resources.GetObject("lblFunctionSelected.Font")));
			this.lblFunctionSelected.Image = ((System.Drawing.Image)(resources.GetObject("lblFunctionSelected.Image")));
			this.lblFunctionSelected.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFunctionSelected.ImageAlign")));
			this.lblFunctionSelected.ImageIndex = ((int)(resources.GetObject("lblFunctionSelected.ImageIndex")));
			this.lblFunctionSelected.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblFunctionSelected.ImeMode")));
			this.lblFunctionSelected.Location = ((System.Drawing.Point)(resources.GetObject("lblFunctionSelected.Location")));
			this.lblFunctionSelected.Name = "lblFunctionSelected";
			this.lblFunctionSelected.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblFunctionSelected.RightToLeft")));
			this.lblFunctionSelected.Size = ((System.Drawing.Size)(resources.GetObject("lblFunctionSelected.Size")));
			this.lblFunctionSelected.TabIndex = ((int)(resources.GetObject("lblFunctionSelected.TabIndex")));
			this.lblFunctionSelected.Text = resources.GetString("lblFunctionSelected.Text");
			this.lblFunctionSelected.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblFunctionSelected.TextAlign")));
			this.lblFunctionSelected.Visible = ((bool)(resources.GetObject("lblFunctionSelected.Visible")));
			// 
			// lblLevelSelected
			// 
			this.lblLevelSelected.AccessibleDescription = resources.GetString("lblLevelSelected.AccessibleDescription");
			this.lblLevelSelected.AccessibleName = resources.GetString("lblLevelSelected.AccessibleName");
			this.lblLevelSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblLevelSelected.Anchor")));
			this.lblLevelSelected.AutoSize = ((bool)(resources.GetObject("lblLevelSelected.AutoSize")));
			this.lblLevelSelected.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblLevelSelected.Dock")));
			this.lblLevelSelected.Enabled = ((bool)(resources.GetObject("lblLevelSelected.Enabled")));
			this.lblLevelSelected.Font = ((System.Drawing.Font)(resources.GetObject("lblLevelSelected.Font")));
			this.lblLevelSelected.Image = ((System.Drawing.Image)(resources.GetObject("lblLevelSelected.Image")));
			this.lblLevelSelected.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLevelSelected.ImageAlign")));
			this.lblLevelSelected.ImageIndex = ((int)(resources.GetObject("lblLevelSelected.ImageIndex")));
			this.lblLevelSelected.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblLevelSelected.ImeMode")));
			this.lblLevelSelected.Location = ((System.Drawing.Point)(resources.GetObject("lblLevelSelected.Location")));
			this.lblLevelSelected.Name = "lblLevelSelected";
			this.lblLevelSelected.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblLevelSelected.RightToLeft")));
			this.lblLevelSelected.Size = ((System.Drawing.Size)(resources.GetObject("lblLevelSelected.Size")));
			this.lblLevelSelected.TabIndex = ((int)(resources.GetObject("lblLevelSelected.TabIndex")));
			this.lblLevelSelected.Text = resources.GetString("lblLevelSelected.Text");
			this.lblLevelSelected.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblLevelSelected.TextAlign")));
			this.lblLevelSelected.Visible = ((bool)(resources.GetObject("lblLevelSelected.Visible")));
			// 
			// VoiceFileEdit
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.lblLevelSelected);
			this.Controls.Add(this.lblFunctionSelected);
			this.Controls.Add(this.lblFn);
			this.Controls.Add(this.lstOutput);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.grpEditFunctions);
			this.Controls.Add(this.btnOutputWave);
			this.Controls.Add(this.btnInputWave);
			this.Controls.Add(this.txtOutputWave);
			this.Controls.Add(this.txtInputWave);
			this.Controls.Add(this.lblOutputWave);
			this.Controls.Add(this.lblInputWave);
			this.Controls.Add(this.lblTitle);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "VoiceFileEdit";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.VoiceFileEdit_Load);
			this.grpEditFunctions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trcLevelDCompress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trcLevelNoise)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trcLevelGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trcLevelSilentCut)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void VoiceFileEdit_Load(object sender, System.EventArgs e)
		{
			// This runtime colour replaces the GrayText background set by the designer.
			lblTitle.BackColor = System.Drawing.Color.FromArgb(231, 237, 246);
			//音声波形ファイル加工選択ボタンは初期値 無音検出
			OptSilentDetection.Checked = true;

			// 音声波形ファイル加工のリストクリア
			lstOutput.Items.Clear();

			// 音声波形ファイル加工ターゲットなので編集メニューが表示されないようにする
			AppUtil.GetMainForm().DisableEditMenu(true);

			// The status bar shows the ready message whenever this form loads.
			AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_READY");
		}

		private void btnInputWave_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				// RestoreDirectory puts the process's current directory back after the dialog
				// closes, so browsing here does not move it.
				dlg.RestoreDirectory = true;
				//wav,mewファイルのみ。
				dlg.Filter = AppUtil.GetMessage("ID_AUDIOFILE_FILTER");

				// If the dialog is cancelled, the previously chosen input path is kept.
				if (DialogResult.OK == dlg.ShowDialog(this))
				{
					txtInputWave.Text = dlg.FileName;
				}
			}
		}

		private void btnOutputWave_Click(object sender, System.EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				// The save dialog starts in the configured folder each time. The open dialog
				// instead returns to the previous directory.
				dlg.InitialDirectory = AppUtil.GetFolderSettings().CMLib;
				//wav,mewファイルのみ。
				dlg.Filter = AppUtil.GetMessage("ID_AUDIOFILE_FILTER");
				//自動的に拡張子がつかないようにする。
				dlg.AddExtension = false;
				//上書きを許可する。
				dlg.OverwritePrompt = false;

				// If the dialog is cancelled, the previous output path is kept, as with the input
				// dialog.
				if (DialogResult.OK == dlg.ShowDialog(this))
				{
					txtOutputWave.Text = dlg.FileName;
				}
			}
		}

		/// <summary>
		/// This handler runs on both checking and unchecking. The else branch hides the slider when
		/// another option takes over, so only the checked option's slider stays visible.
		/// </summary>
		private void OptSilentDetection_CheckedChanged(object sender, System.EventArgs e)
		{
			if (OptSilentDetection.Checked)
			{
				trcLevelSilentCut.Visible = true;
				ShowSelectedFunction(OptSilentDetection);
				ShowSelectedLevel(trcLevelSilentCut.Value);
			}
			else
			{
				trcLevelSilentCut.Visible = false;
			}
		}

		/// <summary>
		/// Same show-or-hide pattern as the silence option, using the gain slider. Its level can be
		/// negative, for example -4.
		/// </summary>
		private void optGainCorrection_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optGainCorrection.Checked)
			{
				trcLevelGain.Visible = true;
				//音声強度調整を表示
				ShowSelectedFunction(optGainCorrection);
				ShowSelectedLevel(trcLevelGain.Value);
			}
			else
			{
				trcLevelGain.Visible = false;
			}
		}
	
		/// <summary>
		/// Same show-or-hide pattern, using the noise slider.
		/// </summary>
		private void optNoiseGate_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optNoiseGate.Checked)
			{
				trcLevelNoise.Visible = true;
				ShowSelectedFunction(optNoiseGate);
				ShowSelectedLevel(trcLevelNoise.Value);
			}
			else
			{
				trcLevelNoise.Visible = false;
			}
		}

		/// <summary>
		/// Same show-or-hide pattern, using the compression slider.
		/// </summary>
		private void optDRange_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optDRange.Checked)
			{
				trcLevelDCompress.Visible = true;
				//音声表現域調整を表示
				ShowSelectedFunction(optDRange);
				ShowSelectedLevel(trcLevelDCompress.Value);
			}
			else
			{
				trcLevelDCompress.Visible = false;
			}
		}

		private void optLowPassFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optLowPassFilter.Checked)
			{
				cboLPFilter.Visible = true;
				// Choosing the option resets the cutoff to the first item each time. This also
				// fires SelectedIndexChanged, which updates the level label. The list must hold at
				// least one item, or this assignment throws.
				cboLPFilter.SelectedIndex = 0;
				ShowSelectedFunction(optLowPassFilter);
				// Setting SelectedIndex to a value it already has raises no change event. This
				// explicit update keeps the level label right when the first item was already
				// selected.
				ShowSelectedLevel(cboLPFilter.Text + AppUtil.GetMessage("ID_HZ_UNIT"));
			}
			else
			{
				cboLPFilter.Visible = false;
			}
		}

		private void optHighPassFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optHighPassFilter.Checked)
			{
				cboHPFilter.Visible = true;
				// Same reset as the low-pass combo. SelectedIndex is then never -1 when
				// ProcessFile reads the item.
				cboHPFilter.SelectedIndex = 0;
				ShowSelectedFunction(optHighPassFilter);
				// This shows the high-pass item text with the Hz unit appended. ProcessFile
				// instead parses the raw item, which has no unit stripping.
				ShowSelectedLevel(cboHPFilter.Text + AppUtil.GetMessage("ID_HZ_UNIT"));
			}
			else
			{
				cboHPFilter.Visible = false;
			}
		}

		/// <summary>
		/// After a user pick, the label shows the item text with the Hz unit appended. The value
		/// passed to RiffMgr is scaled separately in ProcessFile.
		/// </summary>
		private void cboLPFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ShowSelectedLevel(cboLPFilter.Text + AppUtil.GetMessage("ID_HZ_UNIT"));
		}

		private void opt22To44_CheckedChanged(object sender, System.EventArgs e)
		{
			//サンプリング周波数レート変換を表示
			ShowSelectedFunction(opt22To44);
			// Sample-rate, channel and codec conversions take no level, so the level label is
			// cleared.
			ShowSelectedLevel(string.Empty);
		}

		private void opt44To22_CheckedChanged(object sender, System.EventArgs e)
		{
			//サンプリング周波数レート変換を表示
			ShowSelectedFunction(opt44To22);
			ShowSelectedLevel(string.Empty);
		}

		private void optStereoToMonaural_CheckedChanged(object sender, System.EventArgs e)
		{
			//ステレオ←→モノラル変換を表示
			ShowSelectedFunction(optStereoToMonaural);
			ShowSelectedLevel(string.Empty);
		}

		private void optLPCMToMew_CheckedChanged(object sender, System.EventArgs e)
		{
			//LPCM→Mew変換を表示
			ShowSelectedFunction(optLPCMToMew);
			ShowSelectedLevel(string.Empty);
		}
	
		private void cboHPFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ShowSelectedLevel(cboHPFilter.Text + AppUtil.GetMessage("ID_HZ_UNIT"));
		}

		/// <summary>
		/// Only the visible slider can be moved, so the level label follows the checked option's
		/// slider.
		/// </summary>
		private void trcLevelDCompress_ValueChanged(object sender, System.EventArgs e)
		{
			ShowSelectedLevel(trcLevelDCompress.Value);
		}

		private void trcLevelNoise_ValueChanged(object sender, System.EventArgs e)
		{
			ShowSelectedLevel(trcLevelNoise.Value);
		}

		private void trcLevelGain_ValueChanged(object sender, System.EventArgs e)
		{
			ShowSelectedLevel(trcLevelGain.Value);
		}

		private void trcLevelSilentCut_ValueChanged(object sender, System.EventArgs e)
		{
			ShowSelectedLevel(trcLevelSilentCut.Value);
		}

		private void optMewToLPCM_CheckedChanged(object sender, System.EventArgs e)
		{
			if (optMewToLPCM.Checked)
			{
				//Mew→LPCM変換を表示
				ShowSelectedFunction(optMewToLPCM);
				// Like the other conversions, this option takes no level value.
				ShowSelectedLevel(string.Empty);
			}
		}

		/// <summary>
		/// The checks run in order, and the first failure shows an error box and returns without
		/// adding anything to the log list.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			// Both path boxes are read-only, so these paths come only from the file dialogs.
			if (txtInputWave.Text == string.Empty) {
				MessageBox.Show(AppUtil.GetMessage("ERR_VOICEEDIT_NO_INPUT_FILE"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
            if (txtOutputWave.Text == string.Empty) {
				MessageBox.Show(AppUtil.GetMessage("ERR_VOICEEDIT_NO_OUTPUT_FILE"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		    // This label is filled only by ShowSelectedFunction, so empty text means no treatment
		    // has been chosen yet.
		    if (lblFunctionSelected.Text == string.Empty) {
				MessageBox.Show(AppUtil.GetMessage("ERR_VOICEEDIT_NO_FUNCTION_SELECTED"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// ProcessFile returns a message even when it fails, so each run that passes the checks
			// adds exactly one log line.
			string result = ProcessFile();
			DisplayOutput(result);
		}

		/// <summary>
		/// Only the log list is cleared. The chosen paths and option stay as they are.
		/// </summary>
		private void mnuClear_Click(object sender, System.EventArgs e)
		{
			lstOutput.Items.Clear();
		}

		private void cntxtLog_Popup(object sender, System.EventArgs e)
		{
			// Clear is offered only when there is something to clear.
			if (lstOutput.Items.Count == 0)
			{
				mnuClear.Enabled = false;
			}
			else
			{
				mnuClear.Enabled = true;
			}	
		}

		protected override void OnClose()
		{
			// This undoes the DisableEditMenu(true) from Load before the form closes.
			AppUtil.GetMainForm().DisableEditMenu(false);
			// The menu is re-enabled before Close, so the main form gets its edit menu back even
			// though this form is being closed.
			this.Close();
		}

		private void ShowSelectedFunction(System.Windows.Forms.Control obj)
		{
			// The caller must pass a RadioButton. Any other control throws InvalidCastException.
			lblFunctionSelected.Text = ((System.Windows.Forms.RadioButton)obj).Text;
		}

		/// <summary>
		/// The int overload is used by the sliders. The string overload below takes combo text with
		/// the Hz unit, or an empty string for options without a level.
		/// </summary>
		private void ShowSelectedLevel(int val)
		{
			lblLevelSelected.Text = val.ToString();
		}

		private void ShowSelectedLevel(string val)
		{
			lblLevelSelected.Text = val;
		}

		/// <summary>
		/// 選択されたファイル加工を実行する
		/// </summary>
		private string ProcessFile() {

			//初期値
			string msgUnknownEr = AppUtil.GetMessage("MSG_RIFF_EDIT_UNKNOWNERR");
			// This stays UnknownErr when no option is checked or when a call throws before
			// returning, so both cases report the unknown-error message.
			int er = UnknownErr;

            // FileInfo is used here only for its Extension, which is empty for a name without a
            // dot. Building it does not require either file to exist.
            FileInfo inFile = new FileInfo(txtInputWave.Text);
            FileInfo outFile = new FileInfo(txtOutputWave.Text);

            //処理中の音声ファイル
            string outFilename = txtOutputWave.Text;

            // If the extensions differ (ignoring case), the input's extension is appended rather
            // than replaced. For example, output "a.wav" with input "b.mew" gives "a.wav.mew", and
            // output "a" with input "b.wav" gives "a.wav". Format conversions keep the output name
            // as given, since the output format differs from the input's.
            if (inFile.Extension.ToLower().CompareTo(outFile.Extension.ToLower()) != 0
                && !optLPCMToMew.Checked && !optMewToLPCM.Checked) {
                outFilename += inFile.Extension;
            }
			// Only the RiffMgr calls and the parsing of filter values are inside the try. The
			// extension handling above runs before it.
			try {
                if (OptSilentDetection.Checked) {//無音検出
                    // The slider value is passed as is, within 1 to 10. Each RiffMgr call returns
                    // a code that GetResultString maps to a message.
                    er = RiffMgr.CutBlankPart(txtInputWave.Text, outFilename, this.trcLevelSilentCut.Value);
                } else if (optGainCorrection.Checked) {//音声強度調整
                    er = RiffMgr.SetAmplitude(txtInputWave.Text, outFilename, this.trcLevelGain.Value);
                } else if (optNoiseGate.Checked) {//ノイズ除去
                    er = RiffMgr.SetNoiseGate(txtInputWave.Text, outFilename, this.trcLevelNoise.Value);
                } else if (optDRange.Checked) {//ダイナミックレンジ調整
                    er = RiffMgr.SetDRange(txtInputWave.Text, outFilename, this.trcLevelDCompress.Value);
                } else if (optLowPassFilter.Checked) {//ローパス
                    // The low-pass item text loses its last character before parsing, and the
                    // result is scaled to Hz. For example, "8k" becomes 8 and then 8000. Text that
                    // does not parse gives 0, so 0 is passed on.
                    int cutOffHz = GetIntValueFromKBStr(cboLPFilter.Text);
                    cutOffHz *= 1000;
                    // The Hz value is passed as is, including 0 from text that does not parse.
                    er = RiffMgr.SetLowPassFilter(txtInputWave.Text, outFilename, cutOffHz);
                } else if (optHighPassFilter.Checked) {//ハイパス
                    // The high-pass item is parsed whole, with no unit stripping. Text that is not
                    // a plain integer throws, and the catch below handles it.
                    er = RiffMgr.SetHighPassFilter(txtInputWave.Text, outFilename, Convert.ToInt32(cboHPFilter.Items[cboHPFilter.SelectedIndex]));
                } else if (optLPCMToMew.Checked) {//LPCM → Mew
                    // For both codec conversions, outFilename is exactly the path from the save
                    // dialog, with no extension appended.
                    er = RiffMgr.MicrolawFileEncode(txtInputWave.Text, outFilename);
                } else if (optMewToLPCM.Checked) {//Mew → LPCM
                    er = RiffMgr.MicrolawFileDecode(txtInputWave.Text, outFilename);
                } else if (opt22To44.Checked) {//サンプルレート変換
                    // The up-sampling and down-sampling calls take no level. The checked radio
                    // button alone chooses the direction.
                    er = RiffMgr.UpSample(txtInputWave.Text, outFilename);
                } else if (opt44To22.Checked) {//サンプルレート変換
                    er = RiffMgr.DownSample(txtInputWave.Text, outFilename);
                } else if (optStereoToMonaural.Checked) {//ステレオ←→モノラル変換
                    er = RiffMgr.Stereo2Mono(txtInputWave.Text, outFilename);
                } 
			} catch (Exception ex)
			{//その他エラー
				// The user sees a generic processing-error box first, and the log list still gets
				// a line afterwards.
				MessageBox.Show(AppUtil.GetMessage("ERR_VOICEEDIT_PROCESS"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Only the exception message is written to the error log, at Exclamation level.
				ErrorLogger.ErrorLog.Write(LogType.Exclamation,ex.Message);
				// After the error box, a result line is still returned, so the log list records
				// the failure too.
				return GetResultString(er);  
			}
			//結果を返す
			return GetResultString(er);   
		}

		private void DisplayOutput(string msgResult) {

			// A null message becomes an empty line, so every run still adds one entry.
			if (msgResult == null) {
				msgResult = string.Empty;
			}

			// The newest result goes to the top of the list.
			lstOutput.Items.Insert(0, msgResult);

			// The insert above always leaves at least one item, so this branch always enables
			// Clear.
			if (lstOutput.Items.Count > 0) {
				mnuClear.Enabled = true;
			} else {
				mnuClear.Enabled = false;
			}

		}

		/// <summary>
		/// Only the four codes handled here get specific messages. Any other value returned by
		/// RiffMgr shows the unknown-error text.
		/// </summary>
		private string GetResultString(int result) {
			// Every case assigns a message, so the empty start value is returned only if
			// AppUtil.GetMessage itself returns empty.
			string outVal = string.Empty;

			switch (result)
			{
                case EditSuccess://正常終了
					outVal = AppUtil.GetMessage("MSG_RIFF_EDIT_SUCCESS");
					break;
				case NotInPA://PAに音声パスがない
					outVal = AppUtil.GetMessage("MSG_RIFF_EDIT_NOTAVAILABLE");
					break;
				// -2 means "no silence found" only for silence trimming. For any other treatment
				// it is reported as an unknown error.
				case UnSegmentableErr://無音部を検出できない
					// This reads the option's current state rather than the state at the time of
					// the call. Both happen within the same click, so they match.
					if (OptSilentDetection.Checked) 
					{
						outVal = AppUtil.GetMessage("MSG_RIFF_EDIT_NOTSEGMENTABLE");
					}
					else 
					{
						outVal = AppUtil.GetMessage("MSG_RIFF_EDIT_UNKNOWNERR");
					}
					break;
				case FileNotFoundErr://指定されたWAVEファイル、あるいはフォルダがみつからない
					outVal = AppUtil.GetMessage("MSG_RIFF_EDIT_FILENOTFOUND");
					break;
				// This branch also covers UnknownErr (-3), which ProcessFile keeps when no RiffMgr
				// call returns.
				default://不明なエラー
					outVal = AppUtil.GetMessage("MSG_RIFF_EDIT_UNKNOWNERR");
					break;
			}
	
			return outVal;
		}

        /// <summary>
        /// Drops the last character (the unit letter) and parses the rest. For example, "22k" gives
        /// 22. Null or empty input gives 0. Any parse failure also gives 0 instead of throwing,
        /// including a single character such as "k", which leaves an empty string.
        /// </summary>
        private int GetIntValueFromKBStr(string kbStr) {
            int ret = 0;
            try {
                if (kbStr != null && kbStr != String.Empty) {
                    // Input is non-empty at this point, so Length - 1 is at least 0 and Substring
                    // does not throw. For "8k" this gives "8".
                    string tmp = kbStr.Substring(0, kbStr.Length - 1);
                    // Text such as "8.5" fails to convert here, and the catch turns the failure
                    // into 0.
                    ret = Convert.ToInt32(tmp);
                }
            } catch (Exception) {
                ret = 0;
            }
            return ret;
        }
	} // end of class
} // end of namespace
