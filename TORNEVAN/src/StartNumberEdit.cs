/*
 * Lays out a fixed form of caption and drop-down rows, then on Load builds the type list for the
 * row kind and selects the values passed in. UpdateControls, driven by the chosen type, refills
 * the name list from the active project's playlist or pattern file or from fixed ranges, and
 * enables only the fields that type uses; a disabled combo is cleared, so its Text reads empty.
 * The change handlers re-run that logic and the volume lookup, but _loading mutes them while Load
 * sets things up. On OK the combos are checked, compared with the snapshot taken at the end of
 * Load, and copied back into the properties.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using FileManager;

namespace TORNEVAN
{
	/// <summary>
	/// Settings' dialog for one control-input or function-key row. Settings fills the row's
	/// display texts before ShowDialog and reads them back when DirtyKeyData is true. A type of
	/// string.Empty is none; TimeIntMin and TimeIntSec of -1 mean no interval time. Only the
	/// fields of the chosen type are returned, the others are string.Empty.
	/// </summary>
	public class StartNumberEdit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblNo;
		private System.Windows.Forms.Label lblNoValue;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.ComboBox cboName;
		private System.Windows.Forms.Label lblVolume;
		private System.Windows.Forms.ComboBox cboVolume;
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.ComboBox cboMode;
		private System.Windows.Forms.Label lblRepFreq;
		private System.Windows.Forms.ComboBox cboRepFreq;
		private System.Windows.Forms.Label lblIntTime;
		private System.Windows.Forms.ComboBox cboMin;
		private System.Windows.Forms.Label lblMin;
		private System.Windows.Forms.ComboBox cboSec;
		private System.Windows.Forms.Label lblSec;
		private System.Windows.Forms.Label lblShuffle;
		private System.Windows.Forms.ComboBox cboShuffle;
		private System.Windows.Forms.Label lblEmergency;
		private System.Windows.Forms.ComboBox cboEmergency;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		// message ids of the types offered, index 0 (null) is none
		private string[] _typeIds;
		/// <summary>
		/// Joined texts of every combo as they stood when Load finished; OK compares against it to
		/// set DirtyKeyData.
		/// </summary>
		private string _initialData;
		/// <summary>
		/// True only while Load runs, so the SelectedIndexChanged handlers do not refill or reload
		/// values that Load is still setting in order.
		/// </summary>
		private bool _loading;

		/// <summary>
		/// The minute combo gets 61 items, 00 to 60, while seconds stop at 59; OK refuses 60
		/// minutes with any seconds.
		/// </summary>
		private const int _maxIntTimeMin = 60;
		private const int _maxRepFreq = 99;

		/// <summary>
		/// True for a control-input row, false for a function-key row; it picks the titles and
		/// whether the extra types are offered.
		/// </summary>
		public bool ControlIPEdit { get; set; }
		public int StartNumber { get; set; }
		public string Type { get; set; }
		public string PRName { get; set; }
		public string Volume { get; set; }
		public string ORMode { get; set; }
		public string RepFreq { get; set; }
		public string Shuffle { get; set; }
		public string Emergency { get; set; }
		public int TimeIntMin { get; set; }
		public int TimeIntSec { get; set; }
		/// <summary>
		/// Set only by OK; stays false when the dialog is cancelled.
		/// </summary>
		public bool DirtyKeyData { get; private set; }

		// -------------------------------------------------------------------
		// name : StartNumberEdit
		// desc : constructor of StartNumberEdit
		// -------------------------------------------------------------------
		public StartNumberEdit()
		{
			InitializeComponent();
			// Empty strings and -1 mean nothing was set, so Load falls back to a default for each
			// field.
			Type = PRName = Volume = ORMode = RepFreq = Shuffle = Emergency = string.Empty;
			TimeIntMin = TimeIntSec = -1;
		}

		// -------------------------------------------------------------------
		// name : InitializeComponent
		// desc : initialization of the dialog: one row of label and combo per field
		// -------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.lblNo = new System.Windows.Forms.Label();
			this.lblNoValue = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.lblName = new System.Windows.Forms.Label();
			this.cboName = new System.Windows.Forms.ComboBox();
			this.lblVolume = new System.Windows.Forms.Label();
			this.cboVolume = new System.Windows.Forms.ComboBox();
			this.lblMode = new System.Windows.Forms.Label();
			this.cboMode = new System.Windows.Forms.ComboBox();
			this.lblRepFreq = new System.Windows.Forms.Label();
			this.cboRepFreq = new System.Windows.Forms.ComboBox();
			this.lblIntTime = new System.Windows.Forms.Label();
			this.cboMin = new System.Windows.Forms.ComboBox();
			this.lblMin = new System.Windows.Forms.Label();
			this.cboSec = new System.Windows.Forms.ComboBox();
			this.lblSec = new System.Windows.Forms.Label();
			this.lblShuffle = new System.Windows.Forms.Label();
			this.cboShuffle = new System.Windows.Forms.ComboBox();
			this.lblEmergency = new System.Windows.Forms.Label();
			this.cboEmergency = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();

			AddRow(this.lblNo, null, this.lblNoValue, 14, 196);
			AddRow(this.lblType, "ID_STG_TYPE", this.cboType, 44, 196);
			AddRow(this.lblName, "ID_STG_NAME", this.cboName, 72, 196);
			AddRow(this.lblVolume, "ID_STG_VOLUME", this.cboVolume, 100, 196);
			AddRow(this.lblMode, "ID_STG_MODE", this.cboMode, 128, 196);
			AddRow(this.lblRepFreq, "ID_STG_REPFREQ", this.cboRepFreq, 156, 196);
			AddRow(this.lblIntTime, "ID_STG_INTTIME", this.cboMin, 184, 52);
			AddRow(this.lblShuffle, "ID_STG_SHUFFLE", this.cboShuffle, 212, 196);
			AddRow(this.lblEmergency, "ID_STG_EMERGENCY_LBL", this.cboEmergency, 240, 196);
			// 
			// lblMin, cboSec, lblSec
			// 
			this.lblMin.Location = new System.Drawing.Point(204, 186);
			this.lblMin.Size = new System.Drawing.Size(44, 20);
			this.lblMin.Text = AppUtil.GetMessage("ID_STG_MIN");
			this.cboSec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSec.Location = new System.Drawing.Point(252, 184);
			this.cboSec.Size = new System.Drawing.Size(52, 21);
			this.lblSec.Location = new System.Drawing.Point(308, 186);
			this.lblSec.Size = new System.Drawing.Size(44, 20);
			this.lblSec.Text = AppUtil.GetMessage("ID_STG_SEC");
			this.Controls.Add(this.lblMin);
			this.Controls.Add(this.cboSec);
			this.Controls.Add(this.lblSec);
			// 
			// combo items that do not depend on the row
			// 
			for(int i = CMPlayListCreation.MinPlVolume; i <= CMPlayListCreation.MaxPlVolume; i++)
			{
				this.cboVolume.Items.Add(i.ToString());
			}
			this.cboMode.Items.AddRange(new object[] { AppUtil.GetMessage("ID_STG_CONTINUE"), AppUtil.GetMessage("ID_STG_DAY"), AppUtil.GetMessage("ID_STG_TWODAYS") });
			this.cboRepFreq.Items.Add(AppUtil.GetMessage("ID_STG_ENDLESS"));
			for(int i = 1; i <= _maxRepFreq; i++)
			{
				this.cboRepFreq.Items.Add(i.ToString());
			}
			for(int i = 0; i <= _maxIntTimeMin; i++)
			{
				this.cboMin.Items.Add(i.ToString("00"));
				if(i < 60)
				{
					this.cboSec.Items.Add(i.ToString("00"));
				}
			}
			this.cboShuffle.Items.AddRange(new object[] { AppUtil.GetMessage("ID_STG_OFF"), AppUtil.GetMessage("ID_STG_ON") });
			this.cboEmergency.Items.AddRange(new object[] { AppUtil.GetMessage("ID_STG_USUALLY"), AppUtil.GetMessage("ID_STG_EMERGENCY") });
			this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
			this.cboName.SelectedIndexChanged += new System.EventHandler(this.cboName_SelectedIndexChanged);
			this.cboRepFreq.SelectedIndexChanged += new System.EventHandler(this.cboRepFreq_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(176, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(264, 280);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.Text = AppUtil.GetMessage("ID_STG_CANCEL");
			// 
			// StartNumberEdit
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 316);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StartNumberEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.StartNumberEdit_Load);
			this.ResumeLayout(false);
		}

		// -------------------------------------------------------------------
		// name : AddRow
		// desc : puts a caption at the left and its control at row y
		// -------------------------------------------------------------------
		private void AddRow(Label caption, string msgId, Control ctl, int y, int width)
		{
			// Caption at x 12, control at x 148; the caption sits 2 pixels lower to line its text
			// up with the control's.
			caption.Location = new Point(12, y + 2);
			caption.Size = new Size(132, 20);
			// A null id leaves the caption's text to be set later, as Load does for the number
			// label.
			if(msgId != null)
			{
				caption.Text = AppUtil.GetMessage(msgId);
			}
			ctl.Location = new Point(148, y);
			ctl.Size = new Size(width, 21);
			// Drop-down lists allow only listed items, so a combo's Text is always one of its
			// items or empty, which Select and RowData rely on.
			if(ctl is ComboBox)
			{
				((ComboBox)ctl).DropDownStyle = ComboBoxStyle.DropDownList;
			}
			this.Controls.Add(caption);
			this.Controls.Add(ctl);
		}

		// -------------------------------------------------------------------
		// name : StartNumberEdit_Load
		// desc : offers the types of the row kind and shows the row's values
		// -------------------------------------------------------------------
		private void StartNumberEdit_Load(object sender, System.EventArgs e)
		{
			_loading = true;
			this.Text = AppUtil.GetMessage(ControlIPEdit ? "ID_STG_CIP_EDIT_TITLE" : "ID_STG_FK_EDIT_TITLE");
			lblNo.Text = AppUtil.GetMessage(ControlIPEdit ? "ID_STG_CIP_EDIT" : "ID_STG_FK_EDIT");
			lblNoValue.Text = StartNumber.ToString();

			// Index 0 is null so each position lines up with the cboType item of the same index,
			// item 0 being the none text.
			ArrayList ids = new ArrayList(new string[] { null, "ID_STG_CHIME", "ID_STG_PL_REP", "ID_STG_PTN", "ID_STG_RELAY" });
			if(ControlIPEdit)
			{
				// recording, deletion, stops and fade are control-input types only; proofreading
				// belongs to one control input
				ids.AddRange(new string[] { "ID_STG_REC", "ID_STG_DEL", "ID_STG_STP1", "ID_STG_STP2", "ID_STG_STP3", "ID_STG_STP4", "ID_STG_FADE_OUT" });
				if(StartNumber == FileManagerUtil.ProofreadingControlIPRow)
				{
					ids.Add("ID_STG_PROOFREADING");
				}
			}
			_typeIds = (string[])ids.ToArray(typeof(string));
			cboType.Items.Add(AppUtil.GetMessage("ID_STG_NONE"));
			for(int i = 1; i < _typeIds.Length; i++)
			{
				cboType.Items.Add(AppUtil.GetMessage(_typeIds[i]));
			}

			// Stored values are selected before UpdateControls so that its Enable calls keep them
			// and apply a default only where none matched; fields the type does not use are then
			// cleared.
			Select(cboMode, ORMode, null);
			Select(cboRepFreq, RepFreq, null);
			Select(cboShuffle, Shuffle, null);
			Select(cboEmergency, Emergency, null);
			if(TimeIntMin >= 0)
			{
				// Stored times are clamped to the lists, e.g. 75 minutes shows as 60.
				cboMin.SelectedIndex = Math.Min(TimeIntMin, _maxIntTimeMin);
				cboSec.SelectedIndex = Math.Min(TimeIntSec, 59);
			}
			// An unknown or empty type falls back to the none item. Selecting fires the handler,
			// but _loading keeps it from acting; UpdateControls runs explicitly next.
			Select(cboType, Type, cboType.Items[0].ToString());
			UpdateControls();
			// A stored volume wins; without one the volume comes from the playlist file for the
			// chosen name.
			if(Volume.Length > 0)
			{
				Select(cboVolume, Volume, null);
			}
			else
			{
				LoadVolume();
			}
			_initialData = RowData();
			_loading = false;
		}

		// -------------------------------------------------------------------
		// name : TypeId
		// desc : message id of the chosen type, null for none
		// -------------------------------------------------------------------
		private string TypeId()
		{
			// E.g. on a control-input row, index 5 yields ID_STG_REC; index 0 or no selection
			// yields null.
			return cboType.SelectedIndex > 0 ? _typeIds[cboType.SelectedIndex] : null;
		}

		// -------------------------------------------------------------------
		// name : UpdateControls
		// desc : refills the names and enables the fields the chosen type uses
		// -------------------------------------------------------------------
		private void UpdateControls()
		{
			string type = TypeId();
			bool playlist = type == "ID_STG_PL_REP";
			bool chime = type == "ID_STG_CHIME";

			// Volume is used only by the chime and playlist types.
			Enable(cboVolume, playlist || chime, null);
			cboName.Items.Clear();
			if(chime)
			{
				for(int i = FileManagerUtil.PlaylistCMStart; i <= FileManagerUtil.PlaylistCMEnd; i++)
				{
					cboName.Items.Add(string.Format("{0}{1:00}", Pattern.ActivationCM, i));
				}
			}
			else if(playlist)
			{
				// only the BGM playlists the playlist file holds (ids 501 to 999, shown as BGM001 ...)
				INIFile pl = AppUtil.GetActiveProject().GetPlaylistFile().PlayList;
				for(int i = 501; i <= 999; i++)
				{
					if(pl.ContainsCategory(i.ToString(PlayList.PlIdToStrFmt)))
					{
						cboName.Items.Add(string.Format("{0}{1:000}", Pattern.ActivationBGM, i - 500));
					}
				}
			}
			else if(type == "ID_STG_PTN")
			{
				cboName.Items.AddRange(AppUtil.GetActiveProject().GetPatternFile().GetPatternNames().ToArray());
			}
			else if(type == "ID_STG_RELAY")
			{
				for(int i = 1; i <= Pattern.MaxRelays; i++)
				{
					cboName.Items.Add(i.ToString());
				}
			}
			else if(type == "ID_STG_REC" || type == "ID_STG_DEL")
			{
				for(int i = FileManagerUtil.PlaylistCMStart; i <= FileManagerUtil.PlaylistCMEnd; i++)
				{
					cboName.Items.Add(i.ToString(PlayList.PlIdToStrFmt));
				}
			}
			// Types with no name list, or a playlist or pattern file that holds none, leave the
			// name combo disabled; OK checks that case.
			cboName.Enabled = cboName.Items.Count > 0;
			if(cboName.Enabled)
			{
				// A stored name is kept if the new list has it, otherwise the first name is
				// chosen.
				Select(cboName, PRName, cboName.Items[0].ToString());
			}

			Enable(cboMode, type == "ID_STG_PTN", AppUtil.GetMessage("ID_STG_DAY"));
			Enable(cboRepFreq, playlist, AppUtil.GetMessage("ID_STG_ENDLESS"));
			Enable(cboShuffle, playlist, AppUtil.GetMessage("ID_STG_OFF"));
			Enable(cboEmergency, playlist, AppUtil.GetMessage("ID_STG_USUALLY"));
			UpdateIntTime();
		}

		// -------------------------------------------------------------------
		// name : UpdateIntTime
		// desc : the interval time applies to a playlist not played just once
		// -------------------------------------------------------------------
		private void UpdateIntTime()
		{
			// Interval time is on only for a playlist type whose repeat text differs from
			// FileManagerUtil.IntTimeLessRepCount; turning it on shows 00:00 when nothing is
			// selected yet.
			bool on = cboRepFreq.Enabled && cboRepFreq.Text != FileManagerUtil.IntTimeLessRepCount.ToString();
			Enable(cboMin, on, "00");
			Enable(cboSec, on, "00");
		}

		// -------------------------------------------------------------------
		// name : LoadVolume
		// desc : shows the volume the playlist file holds for the chosen chime
		//        or playlist, else that kind's default volume
		// -------------------------------------------------------------------
		private void LoadVolume()
		{
			if(!cboVolume.Enabled || cboName.SelectedIndex < 0)
			{
				return;
			}
			bool chime = TypeId() == "ID_STG_CHIME";
			string prefix = chime ? Pattern.ActivationCM : Pattern.ActivationBGM;
			// Reverses the naming in UpdateControls: the digits after the prefix are a chime's id
			// itself, while a playlist's number plus 500 gives its id, e.g. number 005 gives 505.
			int id = int.Parse(cboName.Text.Substring(prefix.Length)) + (chime ? 0 : 500);
			string volume = AppUtil.GetActiveProject().GetPlaylistFile().PlayList.GetValue(id.ToString(PlayList.PlIdToStrFmt), PlayList.PlVolumeKey);
			// A stored volume that is missing or not in the list selects the kind's default
			// volume.
			Select(cboVolume, volume, chime ? CMPlayListCreation.DefaultPLVolume : BGMPlayListCreation.DefaultPLVolume);
		}

		// -------------------------------------------------------------------
		// name : Select / Enable
		// desc : selects text (or fallback) in a combo; a disabled combo shows nothing
		// -------------------------------------------------------------------
		private static void Select(ComboBox cbo, string text, string fallback)
		{
			// Null text skips the search; a text not found uses the fallback, and if that is
			// missing too the combo ends with no selection.
			int index = text == null ? -1 : cbo.Items.IndexOf(text);
			if(index < 0 && fallback != null)
			{
				index = cbo.Items.IndexOf(fallback);
			}
			cbo.SelectedIndex = index;
		}

		/// <summary>
		/// Clearing a disabled combo makes its Text empty, which OK hands back as string.Empty for
		/// fields the type does not use.
		/// </summary>
		private static void Enable(ComboBox cbo, bool on, string fallback)
		{
			cbo.Enabled = on;
			if(!on)
			{
				cbo.SelectedIndex = -1;
			}
			else if(cbo.SelectedIndex < 0)
			{
				Select(cbo, fallback, null);
			}
		}

		// -------------------------------------------------------------------
		// name : RowData
		// desc : the shown row as one text, to tell whether anything changed
		// -------------------------------------------------------------------
		private string RowData()
		{
			return string.Join("|", new string[] { cboType.Text, cboName.Text, cboVolume.Text, cboMode.Text,
				cboRepFreq.Text, cboMin.Text, cboSec.Text, cboShuffle.Text, cboEmergency.Text });
		}

		private void cboType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_loading)
			{
				UpdateControls();
				// The volume is reloaded after the names are refilled, since it depends on the
				// chosen name.
				LoadVolume();
			}
		}

		private void cboName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_loading)
			{
				LoadVolume();
			}
		}

		private void cboRepFreq_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_loading)
			{
				UpdateIntTime();
			}
		}

		// -------------------------------------------------------------------
		// name : btnOK_Click
		// desc : hands the shown row back to Settings
		// -------------------------------------------------------------------
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string type = TypeId();
			// A playlist or pattern type with nothing to name is refused, and the dialog stays
			// open.
			if(type != null && cboName.Items.Count == 0 && (type == "ID_STG_PL_REP" || type == "ID_STG_PTN"))
			{
				MessageBox.Show(AppUtil.GetMessage(type == "ID_STG_PTN" ? "ERR_PATTERNS_NIL" : "ERR_PL_NOTHING"),
					AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The index equals the minute value, so 60 minutes with 1 second or more exceeds the
			// allowed 60:00.
			if(cboMin.SelectedIndex == _maxIntTimeMin && cboSec.SelectedIndex > 0)
			{
				MessageBox.Show(AppUtil.GetMessage("MSG_STG_TIME_ERR"), AppUtil.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Compared before the properties change, against the texts as Load left them.
			DirtyKeyData = RowData() != _initialData;
			// Type returns the shown text of the type, not its message id.
			Type = type == null ? string.Empty : cboType.Text;
			PRName = cboName.Text;
			Volume = cboVolume.Text;
			ORMode = cboMode.Text;
			RepFreq = cboRepFreq.Text;
			// A disabled interval hands back -1 for both parts.
			TimeIntMin = cboMin.Enabled ? cboMin.SelectedIndex : -1;
			TimeIntSec = cboSec.Enabled ? cboSec.SelectedIndex : -1;
			Shuffle = cboShuffle.Text;
			Emergency = cboEmergency.Text;
			// Setting DialogResult closes the modal dialog with OK.
			this.DialogResult = DialogResult.OK;
		}
	}
}
