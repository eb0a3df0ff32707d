/*
 * Edits one pattern step in place: the caller sets EditingStep, which must not be null, along with
 * StepNo and NewStep, shows the dialog, and reads IsDirty after OK. Load copies the step into the
 * controls while _isLoading is set, so that its own radio and number changes do not run the
 * handlers. The type radios drive UpdateControls, which sets the number range and which fields are
 * enabled. Changing the type or number pulls that playlist's volume from PatternCreation.Plays. OK
 * rereads the number fields, validates the times, builds the activation text and compares every
 * field the type uses with the old step before writing them back.
 */
using System;
using System.Windows.Forms;
using FileManager;

namespace TORNEVAN
{
	/// <summary>
	/// PatternEdit's dialog for one step: a CM playlist, a BGM playlist or a relay, its start time,
	/// its end time or replay count, volume, repeat interval and shuffle. OK writes the values into
	/// EditingStep and sets IsDirty when something changed.
	/// </summary>
	public class PatternStepEdit : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Panel pnlType;
		private System.Windows.Forms.RadioButton rdoCM;
		private System.Windows.Forms.RadioButton rdoBGM;
		private System.Windows.Forms.RadioButton rdoRelay;
		private System.Windows.Forms.Label lblNo;
		private System.Windows.Forms.NumericUpDown numNo;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.TextBox txtStart;
		private System.Windows.Forms.RadioButton rdoEndTime;
		private System.Windows.Forms.TextBox txtEnd;
		private System.Windows.Forms.RadioButton rdoReplay;
		private System.Windows.Forms.NumericUpDown numReplay;
		private System.Windows.Forms.Label lblVolume;
		private System.Windows.Forms.NumericUpDown numVolume;
		private System.Windows.Forms.Label lblRepeat;
		private System.Windows.Forms.NumericUpDown numRepMin;
		private System.Windows.Forms.NumericUpDown numRepSec;
		private System.Windows.Forms.CheckBox chkShuffle;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Highest CM and BGM playlist numbers (playlist files 001-099 and 501-999).
		/// </summary>
		private const int MaxCMPlayList = 99;
		private const int MaxBGMPlayList = 499;
		private const int MaxReplayCount = 99;

		private StepData _editingStep;
		private string _stepNo;
		private bool _newStep;
		private bool _isDirty;
		/// <summary>
		/// While set, the radio and number handlers do nothing, so values set by code neither
		/// reload the playlist volume nor rerun UpdateControls.
		/// </summary>
		private bool _isLoading;

		public StepData EditingStep
		{
			get { return _editingStep; }
			set { _editingStep = value; }
		}

		public string StepNo
		{
			get { return _stepNo; }
			set { _stepNo = value; }
		}

		/// <summary>
		/// A new step counts as changed on OK even when the defaults are kept.
		/// </summary>
		public bool NewStep
		{
			get { return _newStep; }
			set { _newStep = value; }
		}

		public bool IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		#endregion Member Variables

		public PatternStepEdit()
		{
			InitializeComponent();
			_stepNo = string.Empty;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblType = new System.Windows.Forms.Label();
			this.pnlType = new System.Windows.Forms.Panel();
			this.rdoCM = new System.Windows.Forms.RadioButton();
			this.rdoBGM = new System.Windows.Forms.RadioButton();
			this.rdoRelay = new System.Windows.Forms.RadioButton();
			this.lblNo = new System.Windows.Forms.Label();
			this.numNo = new System.Windows.Forms.NumericUpDown();
			this.lblStart = new System.Windows.Forms.Label();
			this.txtStart = new System.Windows.Forms.TextBox();
			this.rdoEndTime = new System.Windows.Forms.RadioButton();
			this.txtEnd = new System.Windows.Forms.TextBox();
			this.rdoReplay = new System.Windows.Forms.RadioButton();
			this.numReplay = new System.Windows.Forms.NumericUpDown();
			this.lblVolume = new System.Windows.Forms.Label();
			this.numVolume = new System.Windows.Forms.NumericUpDown();
			this.lblRepeat = new System.Windows.Forms.Label();
			this.numRepMin = new System.Windows.Forms.NumericUpDown();
			this.numRepSec = new System.Windows.Forms.NumericUpDown();
			this.chkShuffle = new System.Windows.Forms.CheckBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlType.SuspendLayout();
			this.SuspendLayout();
			// 
			// type of the step: CM, BGM or relay, and its number
			// 
			this.lblType.Location = new System.Drawing.Point(12, 16);
			this.lblType.Size = new System.Drawing.Size(105, 16);
			this.pnlType.Location = new System.Drawing.Point(120, 10);
			this.pnlType.Size = new System.Drawing.Size(240, 26);
			this.pnlType.Controls.AddRange(new System.Windows.Forms.Control[] { this.rdoCM, this.rdoBGM, this.rdoRelay });
			this.rdoCM.Location = new System.Drawing.Point(0, 3);
			this.rdoCM.Size = new System.Drawing.Size(75, 20);
			this.rdoCM.CheckedChanged += new System.EventHandler(this.Type_CheckedChanged);
			this.rdoBGM.Location = new System.Drawing.Point(80, 3);
			this.rdoBGM.Size = new System.Drawing.Size(75, 20);
			this.rdoBGM.CheckedChanged += new System.EventHandler(this.Type_CheckedChanged);
			this.rdoRelay.Location = new System.Drawing.Point(160, 3);
			this.rdoRelay.Size = new System.Drawing.Size(80, 20);
			this.rdoRelay.CheckedChanged += new System.EventHandler(this.Type_CheckedChanged);
			this.lblNo.Location = new System.Drawing.Point(12, 46);
			this.lblNo.Size = new System.Drawing.Size(105, 16);
			this.numNo.Location = new System.Drawing.Point(120, 44);
			this.numNo.Minimum = new decimal(1);
			this.numNo.Size = new System.Drawing.Size(70, 20);
			this.numNo.ValueChanged += new System.EventHandler(this.numNo_ValueChanged);
			// 
			// start time, then end time or replay count
			// 
			this.lblStart.Location = new System.Drawing.Point(12, 76);
			this.lblStart.Size = new System.Drawing.Size(105, 16);
			this.txtStart.Location = new System.Drawing.Point(120, 74);
			this.txtStart.MaxLength = 8;
			this.txtStart.Size = new System.Drawing.Size(70, 20);
			this.rdoEndTime.Location = new System.Drawing.Point(12, 104);
			this.rdoEndTime.Size = new System.Drawing.Size(105, 20);
			this.rdoEndTime.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
			this.txtEnd.Location = new System.Drawing.Point(120, 104);
			this.txtEnd.MaxLength = 8;
			this.txtEnd.Size = new System.Drawing.Size(70, 20);
			this.rdoReplay.Location = new System.Drawing.Point(12, 134);
			this.rdoReplay.Size = new System.Drawing.Size(105, 20);
			this.rdoReplay.CheckedChanged += new System.EventHandler(this.Mode_CheckedChanged);
			this.numReplay.Location = new System.Drawing.Point(120, 134);
			this.numReplay.Maximum = new decimal(MaxReplayCount);
			this.numReplay.Minimum = new decimal(1);
			this.numReplay.Size = new System.Drawing.Size(70, 20);
			// 
			// volume, repeat interval (minutes, seconds) and shuffle
			// 
			this.lblVolume.Location = new System.Drawing.Point(12, 166);
			this.lblVolume.Size = new System.Drawing.Size(105, 16);
			this.numVolume.Location = new System.Drawing.Point(120, 164);
			this.numVolume.Maximum = new decimal(BGMPlayListCreation.MaxPlVolume);
			this.numVolume.Minimum = new decimal(BGMPlayListCreation.MinPlVolume);
			this.numVolume.Size = new System.Drawing.Size(70, 20);
			this.lblRepeat.Location = new System.Drawing.Point(12, 196);
			this.lblRepeat.Size = new System.Drawing.Size(105, 16);
			this.numRepMin.Location = new System.Drawing.Point(120, 194);
			this.numRepMin.Maximum = new decimal(99);
			this.numRepMin.Size = new System.Drawing.Size(50, 20);
			this.numRepSec.Location = new System.Drawing.Point(176, 194);
			this.numRepSec.Maximum = new decimal(59);
			this.numRepSec.Size = new System.Drawing.Size(50, 20);
			this.chkShuffle.Location = new System.Drawing.Point(12, 224);
			this.chkShuffle.Size = new System.Drawing.Size(215, 20);
			// 
			// btnOk, btnCancel
			// 
			this.btnOk.Location = new System.Drawing.Point(190, 258);
			this.btnOk.Size = new System.Drawing.Size(80, 25);
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(280, 258);
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.Text = "Cancel";
			// 
			// PatternStepEdit
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(372, 295);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblType, this.pnlType, this.lblNo, this.numNo, this.lblStart, this.txtStart,
				this.rdoEndTime, this.txtEnd, this.rdoReplay, this.numReplay, this.lblVolume, this.numVolume,
				this.lblRepeat, this.numRepMin, this.numRepSec, this.chkShuffle, this.btnOk, this.btnCancel});
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PatternStepEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.PatternStepEdit_Load);
			this.pnlType.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Shows EditingStep. Its Shuffle may hold the grid's ON text instead of Pattern.ShuffleOn,
		/// and its Volume may be empty when the playlist has none.
		/// </summary>
		private void PatternStepEdit_Load(object sender, System.EventArgs e)
		{
			// Set before any radio is checked; otherwise checking one here would replace the
			// step's stored volume with the playlist's.
			_isLoading = true;
			_isDirty = false;
			this.Text = AppUtil.GetMessage("ID_PATTERN_SLNO") + " " + _stepNo;
			lblType.Text = AppUtil.GetMessage("ID_PATTERN_ACTIVATION");
			rdoCM.Text = AppUtil.GetMessage("ID_STG_CM");
			rdoBGM.Text = AppUtil.GetMessage("ID_STG_BGM");
			rdoRelay.Text = AppUtil.GetMessage("ID_STG_RELAY");
			lblNo.Text = AppUtil.GetMessage("ID_PATTERN_SLNO");
			lblStart.Text = AppUtil.GetMessage("ID_PATTERN_STARTTIME");
			rdoEndTime.Text = AppUtil.GetMessage("ID_PATTERN_ENDTIME");
			rdoReplay.Text = AppUtil.GetMessage("ID_PATTERN_REPLAY");
			lblVolume.Text = AppUtil.GetMessage("ID_PATTERN_VOLUME");
			lblRepeat.Text = AppUtil.GetMessage("ID_PATTERN_REPEAT_INT");
			chkShuffle.Text = AppUtil.GetMessage("ID_PATTERN_SHUFFLE");

			StepData step = _editingStep;
			string act = step.Activation == null ? string.Empty : step.Activation;
			// An activation matching no known prefix is shown as CM; if it does not start with the
			// CM prefix either, the number field keeps its current value.
			string prefix = Pattern.ActivationCM;
			if (act.StartsWith(Pattern.ActivationMake))
			{
				rdoRelay.Checked = true;
				prefix = Pattern.ActivationMake;
			}
			else if (act.StartsWith(Pattern.ActivationBGM))
			{
				rdoBGM.Checked = true;
				prefix = Pattern.ActivationBGM;
			}
			else
			{
				rdoCM.Checked = true;
			}
			// Sets the number range before the number is loaded: BGM number 250 would exceed CM's
			// maximum of 99, and SetValue would reject it.
			UpdateControls();
			SetValue(numNo, act.StartsWith(prefix) ? act.Substring(prefix.Length) : string.Empty);

			txtStart.Text = step.StartTime;
			// When EndTime holds no text, the end time is taken from the step's clock value.
			txtEnd.Text = (step.EndTime == null || step.EndTime.Length == 0) && step.EndTimeClk != null ? step.EndTimeClk.GetString() : step.EndTime;
			// A relay is always shown in end-time mode, because it has no replay count.
			rdoEndTime.Checked = step.StoreEndTime || rdoRelay.Checked;
			rdoReplay.Checked = !rdoEndTime.Checked;
			SetValue(numReplay, step.ReplayCnt);
			SetValue(numVolume, (step.Volume == null || step.Volume.Length == 0) ? PlayListVolume() : step.Volume);
			// "02:30" gives 2 minutes and 30 seconds; text without a colon leaves the seconds
			// field unchanged.
			string[] interval = (step.RepeatInterval == null ? string.Empty : step.RepeatInterval).Split(':');
			SetValue(numRepMin, interval[0]);
			SetValue(numRepSec, interval.Length > 1 ? interval[1] : string.Empty);
			chkShuffle.Checked = step.Shuffle == Pattern.ShuffleOn || step.Shuffle == AppUtil.GetMessage("ID_PATTERN_SHUFFLE_ON");
			// Runs again because the end-time and replay radios were set after the first call, and
			// enabling txtEnd and numReplay depends on them.
			UpdateControls();
			_isLoading = false;
		}

		private void Type_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_isLoading)
			{
				return;
			}
			UpdateControls();
			// The same number names another playlist after a type change (CM 5 is file 5, BGM 5 is
			// file 505), so the volume is reloaded.
			numNo_ValueChanged(sender, e);
		}

		private void Mode_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_isLoading)
			{
				UpdateControls();
			}
		}

		/// <summary>
		/// The step plays at its playlist's volume, so another playlist brings its own volume.
		/// </summary>
		private void numNo_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_isLoading && !rdoRelay.Checked)
			{
				SetValue(numVolume, PlayListVolume());
			}
		}

		/// <summary>
		/// Checks the times; the messages name what is wrong and the dialog stays open.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			PatternClock start;
			PatternClock end = null;
			// Mono can leave a typed number out of Value until the field is left; take the text.
			_isLoading = true;
			// _isLoading stays set here so that rereading numNo does not overwrite the volume the
			// user chose.
			foreach (NumericUpDown field in new NumericUpDown[] { numNo, numReplay, numVolume, numRepMin, numRepSec })
			{
				SetValue(field, field.Text);
			}
			_isLoading = false;
			if (!ParseClock(txtStart.Text, out start) || start < Pattern.MinStartTime || start > Pattern.MaxStartTime)
			{
				ShowError(AppUtil.GetMessage("ERR_PATTERN_INVALID_STARTTIME"), txtStart);
				return;
			}
			if (rdoEndTime.Checked)
			{
				// An empty end time gets its own message, naming the step, before the format is
				// checked.
				if (txtEnd.Text.Trim().Length == 0)
				{
					ShowError(string.Format(AppUtil.GetMessage("ERR_PATTERN_STEP_ENDTIME_NOT_FOUND"), _stepNo), txtEnd);
					return;
				}
				if (!ParseClock(txtEnd.Text, out end) || end < Pattern.MinEndTime || end > Pattern.MaxEndTime)
				{
					ShowError(AppUtil.GetMessage("ERR_PATTERN_INVALID_ENDTIME"), txtEnd);
					return;
				}
				// Equal times are refused too: 10:00:00 to 10:00:00 fails.
				if (start >= end)
				{
					ShowError(AppUtil.GetMessage("ERR_PATTERN_STARTTIME_GT_ENDTIME"), txtEnd);
					return;
				}
			}

			int no = (int)numNo.Value;
			// CM 7 is written as the CM prefix plus "07", BGM 7 as the BGM prefix plus "007", and
			// relay 7 as the relay prefix plus "7"; Load reads any of these back by parsing the
			// text after the prefix.
			string activation = string.Format("{0}{1:00}", Pattern.ActivationCM, no);
			if (rdoBGM.Checked)
			{
				activation = string.Format("{0}{1:000}", Pattern.ActivationBGM, no);
			}
			else if (rdoRelay.Checked)
			{
				activation = string.Format("{0}{1}", Pattern.ActivationMake, no);
			}
			string startTime = start.GetString();
			string endTime = end == null ? string.Empty : end.GetString();
			// Fields the chosen type or mode does not use are stored as empty text.
			string replay = rdoReplay.Checked ? numReplay.Value.ToString() : string.Empty;
			string volume = rdoRelay.Checked ? string.Empty : numVolume.Value.ToString();
			string interval = rdoBGM.Checked ? string.Format("{0:00}:{1:00}", numRepMin.Value, numRepSec.Value) : string.Empty;
			string shuffle = rdoBGM.Checked ? (chkShuffle.Checked ? Pattern.ShuffleOn : Pattern.ShuffleOff) : string.Empty;

			StepData step = _editingStep;
			// End time is compared only in end-time mode and replay count only in replay mode. A
			// Shuffle held as the grid's ON text differs from Pattern.ShuffleOn here, so such a
			// BGM step counts as changed.
			_isDirty = _newStep || step.Activation != activation || step.StartTime != startTime
				|| step.StoreEndTime != rdoEndTime.Checked || (rdoEndTime.Checked ? step.EndTime != endTime : step.ReplayCnt != replay)
				|| (!rdoRelay.Checked && step.Volume != volume)
				|| (rdoBGM.Checked && (step.RepeatInterval != interval || step.Shuffle != shuffle));

			step.Activation = activation;
			step.StartTime = startTime;
			step.StartTimeClk = start;
			step.StoreEndTime = rdoEndTime.Checked;
			// In replay mode end is null, so the step keeps its old end time, and StoreEndTime
			// records which of the two applies.
			if (end != null)
			{
				step.EndTime = endTime;
				step.EndTimeClk = end;
			}
			step.ReplayCnt = replay;
			step.Volume = volume;
			step.RepeatInterval = interval;
			step.Shuffle = shuffle;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#endregion Event handlers

		#region Helper Methods

		/// <summary>
		/// Number range per type, and the fields each type uses: a relay has no replay count,
		/// volume, repeat interval or shuffle; only BGM has repeat interval and shuffle.
		/// </summary>
		private void UpdateControls()
		{
			numNo.Maximum = rdoRelay.Checked ? Pattern.MaxRelays : (rdoBGM.Checked ? MaxBGMPlayList : MaxCMPlayList);
			if (rdoRelay.Checked)
			{
				// Changing this radio while not loading fires Mode_CheckedChanged, which runs this
				// method once more before the rest below.
				rdoEndTime.Checked = true;
			}
			rdoReplay.Enabled = !rdoRelay.Checked;
			txtEnd.Enabled = rdoEndTime.Checked;
			numReplay.Enabled = rdoReplay.Checked;
			numVolume.Enabled = !rdoRelay.Checked;
			numRepMin.Enabled = rdoBGM.Checked;
			numRepSec.Enabled = rdoBGM.Checked;
			chkShuffle.Enabled = rdoBGM.Checked;
		}

		/// <summary>
		/// Volume of the chosen CM or BGM playlist, or the default playlist volume when the
		/// playlist file has none.
		/// </summary>
		private string PlayListVolume()
		{
			// BGM numbers are offset by 500, so BGM 12 reads playlist 512 and CM 12 reads playlist
			// 12.
			int plNo = (int)numNo.Value + (rdoBGM.Checked ? 500 : 0);
			string volume = null;
			if (PatternCreation.Plays != null)
			{
				volume = PatternCreation.Plays.PlayList.GetValue(plNo.ToString(PlayList.PlIdToStrFmt), PlayList.PlVolumeKey);
			}
			return (volume == null || volume.Length == 0) ? BGMPlayListCreation.DefaultPLVolume : volume;
		}

		/// <summary>
		/// Sets a number field from text; text that is no number in its range leaves it as it is,
		/// clamped to its range.
		/// </summary>
		private static void SetValue(NumericUpDown field, string text)
		{
			int value;
			if (text != null && int.TryParse(text, out value) && value >= field.Minimum && value <= field.Maximum)
			{
				field.Value = value;
			}
			else
			{
				// Reassigns the current value clamped to the range: with maximum 99 and text
				// "150", a value of 40 stays 40.
				field.Value = Math.Max(field.Minimum, Math.Min(field.Maximum, field.Value));
			}
		}

		/// <summary>
		/// Reads "h:m:s"; minutes and seconds below 60.
		/// </summary>
		private static bool ParseClock(string text, out PatternClock clock)
		{
			clock = null;
			// "9:05:00" gives 9, 5 and 0. The hour has no upper limit here; callers check the
			// result against the Pattern start and end limits.
			string[] parts = text.Trim().Split(':');
			int hour, minute, second;
			if (parts.Length != 3 || !int.TryParse(parts[0], out hour) || !int.TryParse(parts[1], out minute)
				|| !int.TryParse(parts[2], out second) || hour < 0 || minute < 0 || minute > 59 || second < 0 || second > 59)
			{
				return false;
			}
			clock = new PatternClock(hour, minute, second);
			return true;
		}

		private void ShowError(string message, Control field)
		{
			MessageBox.Show(message, AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			// The dialog stays open with the field holding the error focused, so the user can
			// correct it.
			field.Focus();
		}

		#endregion Helper Methods
	}
}
