using System;
using System.Collections;
using System.Windows.Forms;
using FileManager;
using ErrorLogger;

namespace TORNEVAN
{
	/// <summary>
	/// Pattern list page (name, comment, edit link) and the base of the weekly and yearly schedules,
	/// which reuse its grid, its pattern file handling and its overlap check.
	/// </summary>
	public class PatternCreation : CommonForm
	{
		#region Member Variables

		protected SourceGrid2.Grid grdPatterns;
		protected System.Windows.Forms.Label lblCaption;
		protected System.Windows.Forms.Label lblPatternCaption;

		/// <summary>
		/// Section of the comment file that holds pattern = comment.
		/// </summary>
		private const string CommentCategory = "COMMENTS";

		private PatternsCustomBehavior _gridBehavior;
		private PatternCommentFile _patternComments;
		private ClipboardData _clipboard;

		/// <summary>
		/// Set when DeletePatternReferences changed the schedule, so OnSave writes it too.
		/// </summary>
		private bool _scheduleChanged;

		/// <summary>
		/// Never shown; lends its step loading and overlap rules to IsOverlap.
		/// </summary>
		private PatternEdit _overlapChecker;

		/// <summary>
		/// The project's pattern and playlist files, shared with PatternEdit while a page is open.
		/// </summary>
		public static PatternFile AllPatterns;
		public static PlFile Plays;

		/// <summary>
		/// Steps of all patterns; PatternEdit takes out the steps of the pattern it edits while open.
		/// </summary>
		public static int TotalPatternSteps;

		/// <summary>
		/// A step ending after this time runs into the next day.
		/// </summary>
		public static PatternClock MaxOneDayClock = new PatternClock(24, 0, 0);

		/// <summary>
		/// Only steps of the next day's pattern starting before this time are checked for overlap.
		/// </summary>
		public static PatternClock MaxOverlapOnNextDayClock = new PatternClock(12, 0, 0);

		public PatternCommentFile PatternComments
		{
			get { return _patternComments; }
		}

		#endregion Member Variables

		#region Constructors

		public PatternCreation()
		{
			InitializeComponent();
			_gridBehavior = new PatternsCustomBehavior(ref this.grdPatterns);
			_gridBehavior.RefPatternCreation = this;
		}

		/// <summary>
		/// The page embedded in the main window's frame.
		/// </summary>
		public PatternCreation(Framework.Controls.Frame wFrame) : this()
		{
		}

		private void InitializeComponent()
		{
			this.grdPatterns = new SourceGrid2.Grid();
			this.lblPatternCaption = new System.Windows.Forms.Label();
			this.lblCaption = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// grdPatterns
			// 
			this.grdPatterns.AutoStretchColumnsToFitWidth = false;
			this.grdPatterns.AutoStretchRowsToFitHeight = false;
			this.grdPatterns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.grdPatterns.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grdPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdPatterns.FocusStyle = SourceGrid2.FocusStyle.None;
			this.grdPatterns.GridToolTipActive = true;
			this.grdPatterns.Location = new System.Drawing.Point(0, 44);
			this.grdPatterns.Name = "grdPatterns";
			this.grdPatterns.Size = new System.Drawing.Size(856, 606);
			this.grdPatterns.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grdPatterns.TabIndex = 0;
			// 
			// lblPatternCaption
			// 
			this.lblPatternCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPatternCaption.Location = new System.Drawing.Point(0, 24);
			this.lblPatternCaption.Name = "lblPatternCaption";
			this.lblPatternCaption.Size = new System.Drawing.Size(856, 20);
			this.lblPatternCaption.Text = "Type a name in the last row to add a pattern; click Edit to edit its steps.";
			this.lblPatternCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCaption
			// 
			this.lblCaption.BackColor = System.Drawing.Color.FromArgb(231, 237, 246);
			this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblCaption.Location = new System.Drawing.Point(0, 0);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(856, 24);
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PatternCreation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			// Pages take the frame's size; Mono measures this font as 6, 13 and would stretch them.
			this.AutoScale = false;
			this.ClientSize = new System.Drawing.Size(856, 650);
			// The grid is added first so that it fills what the two docked labels leave.
			this.Controls.Add(this.grdPatterns);
			this.Controls.Add(this.lblPatternCaption);
			this.Controls.Add(this.lblCaption);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.Name = "PatternCreation";
			this.Load += new System.EventHandler(this.PatternCreation_Load);
			this.ResumeLayout(false);
		}

		#endregion Constructors

		#region Form Events

		/// <summary>
		/// Subscribed before any subclass handler, so the grid holds the header, the patterns and a
		/// blank row when the schedules' Load runs.
		/// </summary>
		private void PatternCreation_Load(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_STATUS_LOAD");
				AppUtil.GetMainForm().ModifyPatternMenuText(AppUtil.GetMessage("ID_MNU_PATTERN"));
				AppUtil.GetMainForm().EnableInsertMenu(true);
				AppUtil.GetMainForm().IsPatternShow(true);

				lblCaption.Text = AppUtil.GetMessage("ID_MF_BAR1_ITEM2");
				LoadPatterns();
				grdPatterns.Selection.SelectionChange += new SourceGrid2.SelectionChangeEventHandler(this.Selection_SelectionChange);
				UpdateEditMenu();
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_CREATION_LOAD");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
			}
		}

		private void Selection_SelectionChange(object sender, SourceGrid2.SelectionChangeEventArgs e)
		{
			UpdateEditMenu();
		}

		#endregion Form Events

		#region CommonForm Overrides

		/// <summary>
		/// The base reports only its own pattern changes; the schedules add their DirtyForm.
		/// </summary>
		protected override bool OnIsDirty()
		{
			return _gridBehavior.IsDirtyData;
		}

		/// <summary>
		/// Writes the pattern, comment and playlist files (PatternEdit keeps step volumes in the
		/// playlist file), and the schedule when a rename or delete changed it. The schedules
		/// report a false result themselves, so only this page shows ERR_PATTERN_SAVE.
		/// </summary>
		protected override bool OnSave()
		{
			bool saved = false;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				setCurrentFocus();
				saved = AllPatterns.Save() && _patternComments.Save() && Plays.Save();
				if (saved && _scheduleChanged)
				{
					saved = AppUtil.GetActiveProject().GetScheduleFile().Save();
				}
				if (saved)
				{
					_gridBehavior.IsDirtyData = false;
					_scheduleChanged = false;
				}
			}
			catch (Exception ex)
			{
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			if (!saved && GetType() == typeof(PatternCreation))
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_SAVE");
			}
			return saved;
		}

		/// <summary>
		/// Rereads the files so that unsaved changes are dropped, restores the main window's menus
		/// and closes the page.
		/// </summary>
		protected override void OnClose()
		{
			AppUtil.GetMainForm().IsPatternShow(false);
			AppUtil.GetMainForm().EnablePasteMenu();
			if (_overlapChecker != null)
			{
				_overlapChecker.Dispose();
				_overlapChecker = null;
			}
			FileManager.Project project = AppUtil.GetActiveProject();
			project.GetPatternFile().Refresh();
			project.GetPatternCommentFile().Refresh();
			project.GetPlaylistFile().Refresh();
			project.GetScheduleFile().Refresh();
			_gridBehavior.IsDirtyData = false;
			Close();
		}

		protected override void OnEdiMenuPopup()
		{
			UpdateEditMenu();
		}

		/// <summary>
		/// Inserts a blank row above the selected row; a name typed into it adds the pattern.
		/// </summary>
		protected override void OnInsert()
		{
			try
			{
				int row = SelectedRow();
				if (row < 0)
				{
					row = grdPatterns.RowsCount - 1;
				}
				_gridBehavior.CreateBlankRow(row);
				RefreshRows();
				grdPatterns.Selection.Clear();
				grdPatterns.Rows[row].Select = true;
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_INSERT");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
		}

		protected override void OnModify()
		{
			int row = SelectedRow();
			if (PatternAt(row).Length == 0)
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_PATTERNS_NIL"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			ShowPatternEdit(row);
		}

		protected override void OnCopy()
		{
			CopyPattern(SelectedRow());
		}

		/// <summary>
		/// Copies the selected pattern, then deletes it without asking.
		/// </summary>
		protected override void OnCut()
		{
			int row = SelectedRow();
			if (!CopyPattern(row))
			{
				return;
			}
			try
			{
				DeletePattern(row);
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_DELETE");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
		}

		/// <summary>
		/// On the blank row the copied pattern is added under its own name (refused while that name
		/// exists); on a pattern row that pattern's steps are replaced by the copied ones.
		/// </summary>
		protected override void OnPaste()
		{
			int row = SelectedRow();
			if (row < 0 || _clipboard.CopiedList == null)
			{
				return;
			}
			try
			{
				setCurrentFocus();
				string target = PatternAt(row);
				string source = _clipboard.PatternName;
				INIFile copied = _clipboard.CopiedList.Patterns;
				int added = StepsOf(copied, source) - StepsOf(AllPatterns.Patterns, target);
				if (TotalPatternSteps + added > Pattern.MaxPatternSteps)
				{
					MessageBox.Show(string.Format(AppUtil.GetMessage("MSG_PATTERN_TOTAL_STEPS_EXCEEDED"), Pattern.MaxPatternSteps),
						AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}
				if (target.Length == 0)
				{
					if (PatternExists(source))
					{
						MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXISTS"), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}
					target = source;
					AllPatterns.Patterns.AddCategory(target);
					_patternComments.CommentLst.AddValue(CommentCategory, target, _clipboard.Comment);
					grdPatterns[row, (int)PtnGrd.Name].Value = target;
					grdPatterns[row, (int)PtnGrd.Comment].Value = _clipboard.Comment;
					ShowToolTip(true, row);
					if (row == grdPatterns.RowsCount - 1)
					{
						_gridBehavior.CreateBlankRow(grdPatterns.RowsCount);
						RefreshRows();
					}
				}
				else
				{
					if (MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_OVERWRITE"), AppUtil.ApplicationName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					{
						return;
					}
					foreach (string key in AllPatterns.Patterns.GetKeys(target))
					{
						AllPatterns.Patterns.DeleteValue(target, key);
					}
				}
				foreach (string key in copied.GetKeys(source))
				{
					AllPatterns.Patterns.AddValue(target, key, copied.GetValue(source, key));
				}
				TotalPatternSteps += added;
				SetPatternsDirty();
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_PASTE");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
			}
		}

		#endregion CommonForm Overrides

		#region Members Used By The Schedules

		/// <summary>
		/// Called on a rename, and with an empty new name on a delete. The schedules override it to
		/// update their own view; this page keeps the schedule file in step.
		/// </summary>
		protected virtual void OnPatternNameChanged(string oldPtn, string newPtn)
		{
			ScheduleFile schedule = AppUtil.GetActiveProject().GetScheduleFile();
			DeletePatternReferences(oldPtn, newPtn, ref schedule);
		}

		public bool PatternExists(string pattern)
		{
			return pattern != null && pattern.Length > 0 && AllPatterns.Patterns.ContainsCategory(pattern);
		}

		/// <summary>
		/// True when the steps of firstPattern running past midnight overlap the steps of
		/// secondPattern, the pattern of the following day.
		/// </summary>
		public bool IsOverlap(string firstPattern, string secondPattern)
		{
			if (!PatternExists(firstPattern) || !PatternExists(secondPattern))
			{
				return false;
			}
			try
			{
				if (_overlapChecker == null)
				{
					_overlapChecker = new PatternEdit();
					_overlapChecker.RefPatternCreation = this;
				}
				ArrayList prevSteps = new ArrayList();
				ArrayList nextSteps = new ArrayList();
				_overlapChecker.LoadPattern(firstPattern, ref prevSteps, MaxOneDayClock, Pattern.MaxEndTime,
					true, SortOnField.EndTime, false);
				_overlapChecker.LoadPattern(secondPattern, ref nextSteps, Pattern.MinStartTime, MaxOverlapOnNextDayClock,
					true, SortOnField.StartTime, false);
				return _overlapChecker.IsOverlapWithPreviousPattern(nextSteps, prevSteps, false, false);
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(false, LogType.ERR, "ERR_PATTERN_OVERLAP_CHECK");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Points the schedule's entries of oldPtn at newPtn, or removes them when newPtn is empty.
		/// </summary>
		public void DeletePatternReferences(string oldPtn, string newPtn, ref ScheduleFile sched)
		{
			string[] keys = sched.Schedule.GetKeys(FileManagerUtil.SchdRoot);
			for (int i = 0; keys != null && i < keys.Length; i++)
			{
				if (sched.Schedule.GetValue(FileManagerUtil.SchdRoot, keys[i]) != oldPtn)
				{
					continue;
				}
				if (newPtn == null || newPtn.Length == 0)
				{
					sched.Schedule.DeleteValue(FileManagerUtil.SchdRoot, keys[i]);
				}
				else
				{
					sched.Schedule.ModifyValue(FileManagerUtil.SchdRoot, keys[i], newPtn);
				}
				_scheduleChanged = true;
			}
		}

		/// <summary>
		/// Commits a name or comment still being typed and gives the grid the focus.
		/// </summary>
		public void setCurrentFocus()
		{
			SourceGrid2.Position pos = grdPatterns.FocusCellPosition;
			if (pos != SourceGrid2.Position.Empty && pos.Row > 0 && grdPatterns[pos.Row, pos.Column].IsEditing(pos))
			{
				grdPatterns[pos.Row, pos.Column].EndEdit(false);
			}
			grdPatterns.Focus();
		}

		/// <summary>
		/// Selects the last row, the blank one, so that no pattern is selected.
		/// </summary>
		protected void SelectNoPattern()
		{
			grdPatterns.Selection.Clear();
			grdPatterns.SetFocusCell(new SourceGrid2.Position(grdPatterns.RowsCount - 1, 0), true);
			grdPatterns[grdPatterns.RowsCount - 1, 0].Select = true;
		}

		/// <summary>
		/// Opens PatternEdit on the pattern with its neighbours, whose overlaps then blink.
		/// </summary>
		public void ShowPatternEdit(string pattern, string prevPattern, string nextPattern)
		{
			EditPattern(pattern, prevPattern, nextPattern, true);
		}

		#endregion Members Used By The Schedules

		#region Members Used By PatternEdit And PatternsCustomBehavior

		public static void DecrementFromTotalSteps(string pattern)
		{
			TotalPatternSteps -= StepsOf(AllPatterns.Patterns, pattern);
		}

		/// <summary>
		/// Limits an end time to Pattern.MaxEndTime.
		/// </summary>
		public static void ValidateEndTime(ref PatternClock t)
		{
			if (t > Pattern.MaxEndTime)
			{
				t = new PatternClock(Pattern.MaxEndTime);
			}
		}

		public string GetStartTimeKey(ActivationType t, int index)
		{
			return StepKey(t, index, Pattern.CMStartTimeKeyFmt, Pattern.BGMStartTimeKeyFmt, Pattern.MakeStartTimeKeyFmt);
		}

		public string GetEndTimeKey(ActivationType t, int index)
		{
			return StepKey(t, index, Pattern.CMEndTimeKeyFmt, Pattern.BGMEndTimeKeyFmt, Pattern.MakeEndTimeKeyFmt);
		}

		/// <summary>
		/// For a relay step this is the relay number key (MAKEnnn_RY).
		/// </summary>
		public string GetPlaylistKey(ActivationType t, int index)
		{
			return StepKey(t, index, Pattern.CMPlKeyFmt, Pattern.BGMPlKeyFmt, Pattern.MakeRYKeyFmt);
		}

		public string GetRepeatModeKey(ActivationType t, int index)
		{
			return StepKey(t, index, Pattern.CMRepKeyFmt, Pattern.BGMRepKeyFmt, null);
		}

		public string GetShuffleKey(ActivationType t, int index)
		{
			return StepKey(t, index, Pattern.CMShuffleKeyFmt, Pattern.BGMShuffleKeyFmt, null);
		}

		public string GetRepeatIntKey(ActivationType t, int index)
		{
			return StepKey(t, index, Pattern.CMRepeatIntKeyFmt, Pattern.BGMRepeatIntKeyFmt, null);
		}

		public void PatternNameChanged(string oldPtn, string newPtn)
		{
			OnPatternNameChanged(oldPtn, newPtn);
		}

		/// <summary>
		/// Shows the new comment as the tooltip of the pattern's comment cell.
		/// </summary>
		public void PatternCommentChanged(string name, string comment)
		{
			int row = FindPatternRow(name);
			if (row > 0)
			{
				ShowToolTip(true, row);
			}
		}

		/// <summary>
		/// show: the row holds a pattern; it gets the edit link and its comment as tooltip.
		/// Otherwise the row goes back to a blank row's plain cell and default tooltip.
		/// </summary>
		public void ShowToolTip(bool show, int row)
		{
			string comment = grdPatterns[row, (int)PtnGrd.Comment].DisplayText;
			if (show && !(grdPatterns[row, (int)PtnGrd.EditLink] is SourceGrid2.Cells.Real.Link))
			{
				SourceGrid2.Cells.Real.Link link = new SourceGrid2.Cells.Real.Link(AppUtil.GetMessage("ID_PATTERN_EDIT_LINK"));
				link.ToolTipText = AppUtil.GetMessage("ID_PATTERN_EDITLINK_TOOLTIP");
				link.Click += new SourceGrid2.PositionEventHandler(_gridBehavior.CellLink_Click);
				link.Behaviors.Add(_gridBehavior);
				grdPatterns[row, (int)PtnGrd.EditLink] = link;
			}
			else if (!show)
			{
				grdPatterns[row, (int)PtnGrd.EditLink] = new SourceGrid2.Cells.Real.Cell("");
			}
			grdPatterns[row, (int)PtnGrd.Comment].ToolTipText = (show && comment.Length > 0) ? comment : AppUtil.GetMessage("ID_PATTERN_COMMENT_TOOLTIP");
			_gridBehavior.SetProperties(row);
		}

		/// <summary>
		/// The edit link of a grid row.
		/// </summary>
		public void ShowPatternEdit(int row)
		{
			EditPattern(PatternAt(row), string.Empty, string.Empty, false);
		}

		#endregion Members Used By PatternEdit And PatternsCustomBehavior

		#region Private Methods

		/// <summary>
		/// Takes the project's files, counts all steps and fills the grid: header, the patterns
		/// sorted by name, and a blank row for a new one.
		/// </summary>
		private void LoadPatterns()
		{
			FileManager.Project project = AppUtil.GetActiveProject();
			AllPatterns = project.GetPatternFile();
			AllPatterns.Refresh();
			_patternComments = project.GetPatternCommentFile();
			_patternComments.Refresh();
			Plays = project.GetPlaylistFile();
			Plays.Refresh();

			ArrayList rows = new ArrayList();
			TotalPatternSteps = 0;
			foreach (string name in AllPatterns.GetPatternNames())
			{
				rows.Add(new PtnAndCmtRow(name, CommentOf(name)));
				TotalPatternSteps += StepsOf(AllPatterns.Patterns, name);
			}
			rows.Sort();

			grdPatterns.ColumnsCount = Pattern.PatternGridColumnsCount;
			grdPatterns.RowsCount = 1;
			grdPatterns.FixedRows = 1;
			grdPatterns.Selection.SelectionMode = SourceGrid2.GridSelectionMode.Row;
			grdPatterns.Selection.EnableMultiSelection = false;
			grdPatterns[0, (int)PtnGrd.EditLink] = new SourceGrid2.Cells.Real.Header("", _gridBehavior.ColHeaderModel, _gridBehavior.ColumnBehavior);
			grdPatterns[0, (int)PtnGrd.EditLink].ToolTipText = AppUtil.GetMessage("ID_PATTERN_SLNO_TOOLTIP");
			grdPatterns[0, (int)PtnGrd.Name] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_NAME"), _gridBehavior.ColHeaderModel, _gridBehavior.ColumnBehavior);
			grdPatterns[0, (int)PtnGrd.Comment] = new SourceGrid2.Cells.Real.Header(AppUtil.GetMessage("ID_PATTERN_COMMENT"), _gridBehavior.ColHeaderModel, _gridBehavior.ColumnBehavior);
			grdPatterns.Columns[(int)PtnGrd.EditLink].Width = 50;
			grdPatterns.Columns[(int)PtnGrd.Name].Width = 160;
			grdPatterns.Columns[(int)PtnGrd.Comment].Width = 320;
			for (int col = 0; col < Pattern.PatternGridColumnsCount; col++)
			{
				grdPatterns.Columns[col].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
			}

			foreach (PtnAndCmtRow ptnRow in rows)
			{
				int row = grdPatterns.RowsCount;
				_gridBehavior.CreateBlankRow(row);
				if (grdPatterns.RowsCount == row)
				{
					break;
				}
				grdPatterns[row, (int)PtnGrd.Name].Value = ptnRow.Ptn;
				grdPatterns[row, (int)PtnGrd.Comment].Value = ptnRow.Cmt;
				ShowToolTip(true, row);
			}
			_gridBehavior.CreateBlankRow(grdPatterns.RowsCount);
			RefreshRows();
			_gridBehavior.IsDirtyData = false;
		}

		/// <summary>
		/// Opens PatternEdit, which writes the steps under the original name; a new name or
		/// comment is applied here.
		/// </summary>
		private void EditPattern(string pattern, string prevPattern, string nextPattern, bool blinkOnLoad)
		{
			if (pattern == null || pattern.Length == 0)
			{
				return;
			}
			setCurrentFocus();
			string comment = CommentOf(pattern);
			int row = FindPatternRow(pattern);
			AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_EDIT_LOAD_SBAR");
			PatternEdit edit = new PatternEdit();
			edit.Pattern_Name = pattern;
			edit.Pattern_Comment = comment;
			edit.PreviousPattern = prevPattern == null ? string.Empty : prevPattern;
			edit.NextPattern = nextPattern == null ? string.Empty : nextPattern;
			edit.RefPatternCreation = this;
			edit.BlinkOnLoad = blinkOnLoad;
			if (edit.ShowDialog(this) == DialogResult.OK && edit.IsDirty)
			{
				string name = edit.Pattern_Name;
				if (name != pattern)
				{
					if (AllPatterns.Patterns.RenameCategory(pattern, name))
					{
						_patternComments.CommentLst.RenameKey(CommentCategory, pattern, name);
					}
					else
					{
						name = pattern;
					}
				}
				if (!_patternComments.CommentLst.AddValue(CommentCategory, name, edit.Pattern_Comment))
				{
					_patternComments.CommentLst.ModifyValue(CommentCategory, name, edit.Pattern_Comment);
				}
				if (row > 0)
				{
					grdPatterns[row, (int)PtnGrd.Name].Value = name;
					grdPatterns[row, (int)PtnGrd.Comment].Value = edit.Pattern_Comment;
					ShowToolTip(true, row);
				}
				if (name != pattern)
				{
					PatternNameChanged(pattern, name);
				}
				SetPatternsDirty();
			}
			edit.Dispose();
			AppUtil.GetMainForm().StatusBar.Text = AppUtil.GetMessage("ID_PATTERN_DEFAULT_SBAR");
		}

		/// <summary>
		/// Puts a copy of the row's pattern section on the clipboard.
		/// </summary>
		private bool CopyPattern(int row)
		{
			string name = PatternAt(row);
			if (name.Length == 0)
			{
				return false;
			}
			try
			{
				PatternFile copy = new PatternFile();
				copy.Patterns.AddCategory(name);
				foreach (string key in AllPatterns.Patterns.GetKeys(name))
				{
					copy.Patterns.AddValue(name, key, AllPatterns.Patterns.GetValue(name, key));
				}
				_clipboard = new ClipboardData(name, grdPatterns[row, (int)PtnGrd.Comment].DisplayText, copy);
				UpdateEditMenu();
				return true;
			}
			catch (Exception ex)
			{
				Pattern.LogMsgId(true, LogType.ERR, "ERR_PATTERN_COPY");
				Pattern.LogMsgStr(false, LogType.ERR, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Removes the row's pattern, its comment, its steps from the total and its grid row.
		/// </summary>
		private void DeletePattern(int row)
		{
			string name = PatternAt(row);
			DecrementFromTotalSteps(name);
			AllPatterns.Patterns.DeleteCategory(name);
			_patternComments.CommentLst.DeleteValue(CommentCategory, name);
			grdPatterns.Rows.Remove(row);
			if (grdPatterns[grdPatterns.RowsCount - 1, (int)PtnGrd.Name].DisplayText.Length > 0)
			{
				_gridBehavior.CreateBlankRow(grdPatterns.RowsCount);
			}
			RefreshRows();
			PatternNameChanged(name, string.Empty);
			SetPatternsDirty();
		}

		private void SetPatternsDirty()
		{
			_gridBehavior.IsDirtyData = true;
			AppUtil.GetMainForm().HasProjectChanged = true;
		}

		/// <summary>
		/// Cut, copy and delete need a selected pattern; paste needs a copied one.
		/// </summary>
		private void UpdateEditMenu()
		{
			AppUtil.GetMainForm().DisableEditMenu(SelectedPattern().Length == 0);
			if (_clipboard.CopiedList != null)
			{
				AppUtil.GetMainForm().EnablePasteMenu();
			}
			else
			{
				AppUtil.GetMainForm().DisablePasteMenu();
			}
		}

		/// <summary>
		/// Restripes the rows after rows moved.
		/// </summary>
		private void RefreshRows()
		{
			for (int row = 1; row < grdPatterns.RowsCount; row++)
			{
				_gridBehavior.SetProperties(row);
			}
		}

		/// <summary>
		/// The first selected data row, or -1.
		/// </summary>
		private int SelectedRow()
		{
			SourceGrid2.RowInfo[] rows = grdPatterns.Selection.SelectedRows;
			if (rows.Length == 0 || rows[0].Index < 1)
			{
				return -1;
			}
			return rows[0].Index;
		}

		private string SelectedPattern()
		{
			return PatternAt(SelectedRow());
		}

		/// <summary>
		/// The pattern name of a row; empty for the header, a blank row or -1.
		/// </summary>
		private string PatternAt(int row)
		{
			if (row < 1 || row >= grdPatterns.RowsCount)
			{
				return string.Empty;
			}
			return grdPatterns[row, (int)PtnGrd.Name].DisplayText;
		}

		private int FindPatternRow(string name)
		{
			for (int row = 1; row < grdPatterns.RowsCount; row++)
			{
				if (PatternAt(row) == name)
				{
					return row;
				}
			}
			return -1;
		}

		private string CommentOf(string name)
		{
			string comment = _patternComments.CommentLst.GetValue(CommentCategory, name);
			return comment == null ? string.Empty : comment;
		}

		/// <summary>
		/// CM, BGM and relay steps of a pattern section; 0 when it is missing.
		/// </summary>
		private static int StepsOf(INIFile patterns, string name)
		{
			int steps = 0;
			foreach (string key in new string[] { Pattern.CMPlayNum, Pattern.BGMPlayNum, Pattern.MakePlayNum })
			{
				string value = patterns.GetValue(name, key);
				if (value != null && value.Length > 0)
				{
					steps += Convert.ToInt32(value, 10);
				}
			}
			return steps;
		}

		/// <summary>
		/// Formats a step key with the format of the step's type; null when the type has none.
		/// </summary>
		private static string StepKey(ActivationType t, int index, string cmFmt, string bgmFmt, string relayFmt)
		{
			string fmt = t == ActivationType.Cm ? cmFmt : (t == ActivationType.Bgm ? bgmFmt : relayFmt);
			return fmt == null ? null : string.Format(fmt, index);
		}

		#endregion Private Methods
	}
}
