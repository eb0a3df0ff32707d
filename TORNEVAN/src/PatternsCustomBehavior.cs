/*
 * Runs a grid of pattern names and comments. It builds the shared visual models and string editors
 * for the cells and shades rows by parity. When an edit ends, it checks the typed text and applies
 * it as an add, rename, delete or comment change to the stores reached through RefPatternCreation.
 * OnEditStarting must run before OnEditEnded: it saves the cell's earlier text in PrevValue, which
 * OnEditEnded compares against and writes back when it rejects an edit. CreateBlankRow adds
 * editable rows with this behavior attached, and every accepted change sets IsDirty and the main
 * form's HasProjectChanged flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SourceGrid2;
using ErrorLogger;

namespace TORNEVAN
{
	/// <summary>
	/// Summary description for CustomBehavior.
	/// </summary>
	public class PatternsCustomBehavior:SourceGrid2.BehaviorModels.BehaviorModelGroup
	{
		/// <summary>
		/// Shared string data models: every name and comment cell made by CreateBlankRow uses these
		/// same instances, so a change to their settings reaches all rows at once.
		/// </summary>
		private SourceGrid2.DataModels.IDataModel _cellEditor_PatName;
		private SourceGrid2.DataModels.IDataModel _cellEditor_PatComment;
		/// <summary>
		/// Each Normal/Special pair below differs in background only; SetProperties gives even rows
		/// the Special model and odd rows the Normal one.
		/// </summary>
		private SourceGrid2.VisualModels.Common _normalNameModel;
		private SourceGrid2.VisualModels.Common _colorNameModel;
		private SourceGrid2.VisualModels.Common _normalCommentModel;
		private SourceGrid2.VisualModels.Common _colorCommentModel;
		private SourceGrid2.VisualModels.Common _normalTimeModel;
		private SourceGrid2.VisualModels.Common _colorTimeModel;
		private SourceGrid2.VisualModels.Common _normalEditModel;
		private SourceGrid2.VisualModels.Common _colorEditModel;
		/// <summary>
		/// Both header models are only built and exposed here; no cell in this class is given them.
		/// </summary>
		private SourceGrid2.VisualModels.Header _rowHeaderModel;
		private SourceGrid2.VisualModels.Header _colHeaderModel;
		private SourceGrid2.BehaviorModels.ColumnHeader _columnBehavior;
		/// <summary>
		/// Resize behavior with CellResizeMode.None, used as the resize part of _columnBehavior.
		/// </summary>
		private SourceGrid2.BehaviorModels.Resize _fixed;
		protected SourceGrid2.Grid _refPatterns;
		protected PatternCreation _refPatternCreation;
		/// <summary>
		/// Cell text as it was when editing began, cut to the column's length limit; OnEditEnded
		/// compares the new text against it and writes it back on rejection, and most outcomes
		/// reset it to empty.
		/// </summary>
		protected string PrevValue;
		protected bool _isDuplicate;

		public SourceGrid2.VisualModels.Common NormalNameModel{
			get{return _normalNameModel;}
		}
		public SourceGrid2.VisualModels.Common SpecialNameModel{
			get{return _colorNameModel;}
		}
		public SourceGrid2.VisualModels.Common NormalCommentModel{
			get{return _normalCommentModel;}
		}
		public SourceGrid2.VisualModels.Common SpecialCommentModel{
			get{return _colorCommentModel;}
		}
		public SourceGrid2.VisualModels.Common NormalTimeModel{
			get{return _normalTimeModel;}
		}
		public SourceGrid2.VisualModels.Common SpecialTimeModel{
			get{return _colorTimeModel;}
		}
		public SourceGrid2.VisualModels.Common NormalEditModel{
			get{return _normalEditModel;}
		}
		public SourceGrid2.VisualModels.Common SpecialEditModel{
			get{return _colorEditModel;}
		}
		public SourceGrid2.VisualModels.Header RowHeaderModel{
			get{return _rowHeaderModel;}
		}
		public SourceGrid2.VisualModels.Header ColHeaderModel{
			get{return _colHeaderModel;}
		}
		public SourceGrid2.BehaviorModels.ColumnHeader ColumnBehavior
		{
			get{return _columnBehavior;}
		}
		public SourceGrid2.BehaviorModels.Resize FixedModel
		{
			get{return _fixed;}
		}

		public SourceGrid2.DataModels.IDataModel CellEditor_PatName{
			get{return _cellEditor_PatName;}
		}
		public SourceGrid2.DataModels.IDataModel CellEditor_PatComment{
			get{return _cellEditor_PatComment;}
		}
		/// <summary>
		/// Set true after each accepted name or comment change; nothing in this class clears it
		/// after the constructor.
		/// </summary>
		protected bool IsDirty;
		public bool IsDirtyData
		{
			get { return IsDirty; }
			set { IsDirty = value; }
		}
		/// <summary>
		/// While this is null, OnEditEnded, OnDoubleClick and CellLink_Click return without acting.
		/// </summary>
		public PatternCreation RefPatternCreation{
			get{return _refPatternCreation;}
			set{_refPatternCreation = value;}
		}
		/// <summary>
		/// Custom Behavior Constructor
		/// </summary>
		/// <param name="refGridObj">Reference to the Grid Object</param>
		public PatternsCustomBehavior(ref SourceGrid2.Grid refGridObj)
		{
			//Create the behavior
			_refPatterns = refGridObj;
			_normalNameModel = new SourceGrid2.VisualModels.Common(false);
			_colorNameModel = new SourceGrid2.VisualModels.Common(false);
			// The same background color is given to every Special model, which is what shades the
			// even rows.
			_colorNameModel.BackColor = Color.FromArgb(237,243,254);
			_normalCommentModel = new SourceGrid2.VisualModels.Common(false);
			_colorCommentModel = new SourceGrid2.VisualModels.Common(false);
			_colorCommentModel.BackColor = Color.FromArgb(237,243,254);
			_normalTimeModel= new SourceGrid2.VisualModels.Common(false);
			_normalTimeModel.TextAlignment = ContentAlignment.MiddleRight;
			// Built from NormalTimeModel so it keeps the right alignment and changes only the
			// background; _colorEditModel below does the same with the blue underlined edit model.
			_colorTimeModel= new SourceGrid2.VisualModels.Common(NormalTimeModel, false);
			_colorTimeModel.BackColor = Color.FromArgb(237,243,254);
			_normalEditModel= new SourceGrid2.VisualModels.Common(false);
			_normalEditModel.ForeColor = Color.Blue;
			_normalEditModel.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, FontStyle.Underline);
			_colorEditModel = new SourceGrid2.VisualModels.Common(NormalEditModel, false);
			_colorEditModel.BackColor = Color.FromArgb(237,243,254);

			_fixed = new SourceGrid2.BehaviorModels.Resize(CellResizeMode.None);
			_rowHeaderModel = new SourceGrid2.VisualModels.Header(false);
			_rowHeaderModel.TextAlignment = ContentAlignment.MiddleCenter;
			_rowHeaderModel.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F);

			_colHeaderModel = new SourceGrid2.VisualModels.Header(false);
			_colHeaderModel.Font = new System.Drawing.Font(FontFamily.GenericSansSerif,8F,FontStyle.Bold);
			_colHeaderModel.TextAlignment = ContentAlignment.MiddleCenter;
			// Header cells get the fixed resize model, a button behavior and an unselectable
			// behavior.
			_columnBehavior = new SourceGrid2.BehaviorModels.ColumnHeader(false, null, null, _fixed, new SourceGrid2.BehaviorModels.Button(),new SourceGrid2.BehaviorModels.Unselectable());

			//DataModels
			_cellEditor_PatName = SourceGrid2.Utility.CreateDataModel(typeof(string));
			// Only the name model sets EnableEdit here; both models open their editor on F2 or a
			// double click.
			_cellEditor_PatName.EnableEdit = true;
			_cellEditor_PatName.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.DoubleClick;
			_cellEditor_PatComment = SourceGrid2.Utility.CreateDataModel(typeof(string));
			_cellEditor_PatComment.EditableMode = SourceGrid2.EditableMode.F2Key | SourceGrid2.EditableMode.DoubleClick;
			IsDirty = false;
			_isDuplicate = false;

			PrevValue="";
		}

		/// <summary>
		/// Update the entire View
		/// </summary>
		public void UpdateView()
		{
		  for(int r = 1; r < _refPatterns.RowsCount; r++)
		  {
		  }
		}
		/// <summary>
		/// Set colors and selector based on whether row number is even or odd
		/// </summary>
		/// <param name="row">row number</param>
		public void SetProperties(int row)
		{
			// Parity picks the models, so row 4 gets the shaded Special models and row 3 the plain
			// Normal ones; the time models are not touched here.
			if(row%2 == 0)
			{
				_refPatterns[row,(int)PtnGrd.Name].VisualModel = SpecialNameModel;
				_refPatterns[row,(int)PtnGrd.Comment].VisualModel = SpecialCommentModel;
				_refPatterns[row,(int)PtnGrd.EditLink].VisualModel = SpecialEditModel;
			}
			else
			{
				_refPatterns[row,(int)PtnGrd.Name].VisualModel = NormalNameModel;
				_refPatterns[row,(int)PtnGrd.Comment].VisualModel = NormalCommentModel;
				_refPatterns[row,(int)PtnGrd.EditLink].VisualModel = NormalEditModel;
			}
			return;
		}
		/// <summary>
		/// Occurs when cell is going to enter edit mode.
		/// </summary>
		public override void OnEditStarting(SourceGrid2.PositionCancelEventArgs e)
		{
			base.OnEditStarting (e);
			SourceGrid2.Position pos = e.Position;
			// The saved name is cut to Pattern.NameLen characters, e.g. with a limit of 8 a
			// 10-character text keeps its first 8, so a value written back by OnEditEnded stays
			// within the limit.
			if (pos.Column == (int)PtnGrd.Name)
			{
				// Empty text gives an empty PrevValue, which OnEditEnded treats as a name typed
				// into an empty row.
				if (e.Cell.GetDisplayText(e.Position).Length == 0)
				{
					PrevValue = "";
				}
				else if (e.Cell.GetDisplayText(e.Position).Length > Pattern.NameLen)
				{
					PrevValue = e.Cell.GetDisplayText(e.Position).Substring(0,Pattern.NameLen);
				}
				else
				{
					PrevValue = e.Cell.GetDisplayText(e.Position);
				}
			}
			else if (e.Position.Column == (int)PtnGrd.Comment)
			{
				// The comment is cut to Pattern.CommentLen the same way; for any other column
				// PrevValue keeps whatever it held before.
				if (e.Cell.GetDisplayText(e.Position).Length > Pattern.CommentLen)
				{
					PrevValue = e.Cell.GetDisplayText(e.Position).Substring(0,Pattern.CommentLen);
				}
				else
				{
					PrevValue = e.Cell.GetDisplayText(e.Position);
				}
			}
		}
		/// <summary>
		/// Occurs when after Pattern Name is entered
		/// </summary>
		public override void OnEditEnded(SourceGrid2.PositionCancelEventArgs e)
		{
			try
			{
				// Without a PatternCreation nothing is checked or stored, and base.OnEditEnded is
				// not called either.
				if (this.RefPatternCreation == null)
				{
					return;
				}
				base.OnEditEnded (e);

				string currValue = e.Cell.GetDisplayText(e.Position);
				// Text that did not change ends here, with no store update and PrevValue left as
				// it is.
				if (PrevValue.CompareTo(currValue) == 0)
				{
					return;
				}
				// Name checks run in this order: allowed characters, length, clearing a stored
				// name (delete), reserved characters or blank-only text, a name typed into an
				// empty row, then rename or add; each rejection shows a message and returns.
				if (e.Position.Column == (int)PtnGrd.Name)
				{
					System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
					utf8.GetBytes(currValue);
					if (!AppUtil.ASCIIHWKatakana(currValue))
					{
						MessageBox.Show(AppUtil.GetMessage("ID_ONLY_ENG_HWK"),AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = PrevValue;
						PrevValue="";
						return;
					}
					else if (currValue.Length > Pattern.NameLen)
					{
						MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERN_NAME_TOO_LONG"),Pattern.NameLen),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Stop);
						_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = PrevValue;
						PrevValue="";
						return;
					}
					else if ((currValue.Length == 0)
                      && (PrevValue.Length > 0)
                      && (true == _refPatternCreation.PatternExists(PrevValue)))
					{
                        DialogResult result;

						// Clearing the name of a stored pattern asks for a delete; on Yes the
						// pattern's steps, category and comment entry are removed, and
						// PatternNameChanged gets the empty new name.
						result = MessageBox.Show(AppUtil.GetMessage("MSG_PATTERN_DELETE_CONFIRM"), AppUtil.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (DialogResult.Yes == result)
						{
							PatternCreation.DecrementFromTotalSteps(PrevValue);
                            PatternCreation.AllPatterns.Patterns.DeleteCategory (PrevValue);
							_refPatternCreation.PatternComments.CommentLst.DeleteValue ("COMMENTS", PrevValue);

							// パターン名変更時の処理
							//   パターン削除かもしれない。
							//   指定されたパターン名の破棄。
							_refPatternCreation.PatternNameChanged (PrevValue, currValue);
							PrevValue="";
							IsDirty = true;
							if (!AppUtil.GetMainForm().HasProjectChanged)
							{
								// まだ Project Data は変更されていない状態
								AppUtil.GetMainForm().HasProjectChanged = true;
							}

							// コメントのToolTipTextをクリア
							_refPatternCreation.ShowToolTip (false, e.Position.Row);
							this._refPatterns.Rows[e.Position.Row].Select=true;
						}
						else
						{
							// On No the old name goes back into the cell, so the row keeps its
							// pattern.
							_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = PrevValue;
							PrevValue="";
						}
						return;
					}
					else if ((currValue.IndexOf('=') != -1) || (currValue.IndexOf('[') != -1)
					             || (currValue.IndexOf(']') != -1) || (Pattern.IsSpaceOnly(currValue) == true))
					{
						// Names holding '=', '[' or ']', or only spaces, get the same message as a
						// failed add.
						MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Stop);
						_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = PrevValue;
						PrevValue="";
						return;
					}
                    else if ((PrevValue.Length == 0) && (currValue.Length > 0))
					{
						// A name typed into an empty row must not match a stored pattern; on a
						// clash the cell is cleared, since PrevValue is empty in this branch
						// anyway.
						if (_refPatternCreation.PatternExists(currValue))
						{
							MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXISTS"),AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
							_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = "";
							PrevValue="";
							return;
						}
						// パターン名新規追加
						if (PatternCreation.AllPatterns.Patterns.AddCategory(currValue) == true)
						{
							// Pattern 定義に対して、初期値を設定する。
							PatternCreation.AllPatterns.Patterns.AddValue(currValue,Pattern.CMPlayNum,"0");
							PatternCreation.AllPatterns.Patterns.AddValue(currValue,Pattern.BGMPlayNum,"0");
							PatternCreation.AllPatterns.Patterns.AddValue(currValue,Pattern.MakePlayNum,"0");

							_refPatternCreation.PatternComments.CommentLst.AddValue("COMMENTS",currValue,_refPatterns[e.Position.Row,(int)PtnGrd.Comment].DisplayText);
							PrevValue="";
							IsDirty = true;
							if (!AppUtil.GetMainForm().HasProjectChanged)
							{
								// まだ Project Data は変更されていない状態
								AppUtil.GetMainForm().HasProjectChanged = true;
							}
							// コメントのToolTipTextをセットする
							_refPatternCreation.ShowToolTip (true, e.Position.Row);
							this._refPatterns.Rows[e.Position.Row].Select=true;
						}
						else
						{
							MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Stop);

							_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = "";
							PrevValue="";
							return;
						}
						// Editing the last row adds one blank row while RowsCount is at most
						// Pattern.MaxPatterns: with MaxPatterns 10 and 10 rows, editing row 9
						// inserts row 10, and the 11-row grid then stops growing.
						if (e.Position.Row == (e.Grid.RowsCount -1))
						{
							if (e.Grid.RowsCount <= Pattern.MaxPatterns)
							{
								CreateBlankRow(e.Grid.RowsCount);
							}
						}
						return;
					}
					else if (PrevValue.CompareTo(currValue) != 0)
					{
						// The new name is checked first so a rename cannot take the name of
						// another stored pattern; on a clash PrevValue is written back.
						if (_refPatternCreation.PatternExists(currValue))
						{
							MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_EXISTS"),AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
							_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = PrevValue;
							return;
						}
						// If the old name is stored, its category and comment key are renamed
						// together; if not, the row held a name that was never stored, and the new
						// one is added as a fresh category.
						if (_refPatternCreation.PatternExists(PrevValue))
						{
							// 既存パターン名変更
							if (PatternCreation.AllPatterns.Patterns.RenameCategory(PrevValue, currValue) == true)
							{
								// Pattern 定義名変更時の処理
								//   表示メニュー内の Pattern 定義リストビューの再表示。
								//   Cmt 定義名変更処理。
								_refPatternCreation.PatternComments.CommentLst.RenameKey ("COMMENTS", PrevValue, currValue);
								_refPatternCreation.PatternNameChanged (PrevValue, currValue);
							}
							else
							{
								MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Stop);
								_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = PrevValue;
								return;
							}
						}
						else
						{
							// パターン名新規追加
							if (PatternCreation.AllPatterns.Patterns.AddCategory(currValue) == true)
							{
								_refPatternCreation.PatternComments.CommentLst.AddValue("COMMENTS",currValue,_refPatterns[e.Position.Row,(int)PtnGrd.Comment].DisplayText);
							}
							else
							{
								MessageBox.Show(AppUtil.GetMessage("ERR_PATTERN_ADD"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Stop);

								_refPatterns[e.Position.Row,(int)PtnGrd.Name].Value = "";
								PrevValue="";
								return;
							}
						}
						IsDirty = true;
						if (!AppUtil.GetMainForm().HasProjectChanged)
						{
							// まだ Project Data は変更されていない状態
							AppUtil.GetMainForm().HasProjectChanged = true;
						}

						// This branch inserts a blank row after the last row without its own
						// MaxPatterns check; CreateBlankRow's limits still apply.
						if (e.Position.Row == (e.Grid.RowsCount -1))
						{
							CreateBlankRow(e.Grid.RowsCount);
						}
						this._refPatterns.Rows[e.Position.Row].Select=true;
						return;
					}
				}
				else if (e.Position.Column == (int)PtnGrd.Comment)
				{
					// A comma in the comment is rejected and the saved text written back.
					if (e.Cell.GetDisplayText(e.Position).Contains(","))
					{
						MessageBox.Show(AppUtil.GetMessage("ID_PATTERN_COMMENT_CHAR"),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Stop);
						_refPatterns[e.Position.Row,(int)PtnGrd.Comment].Value = PrevValue;
						PrevValue="";
						return;
					}
					else if (e.Cell.GetDisplayText(e.Position).Length > Pattern.CommentLen)
					{
						MessageBox.Show(string.Format(AppUtil.GetMessage("ERR_PATTERN_COMMENT_TOO_LONG"),Pattern.CommentLen),AppUtil.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Stop);
						_refPatterns[e.Position.Row,(int)PtnGrd.Comment].Value = PrevValue;
						return;
					}
					else
					{
						// A comment on a row with no name stays only in the grid: nothing is
						// stored and the dirty flags are left alone.
						if (_refPatterns[e.Position.Row,(int)PtnGrd.Name].DisplayText.Length == 0)
						{
							return;
						}
						// When AddValue returns false, the entry for the row's name is updated
						// with ModifyValue and PatternCommentChanged is called; a successful add
						// does neither.
						if (!_refPatternCreation.PatternComments.CommentLst.AddValue ("COMMENTS", _refPatterns[e.Position.Row,(int)PtnGrd.Name].DisplayText, currValue))
						{
							_refPatternCreation.PatternComments.CommentLst.ModifyValue ("COMMENTS", _refPatterns[e.Position.Row,(int)PtnGrd.Name].DisplayText, currValue);
							// パターン Cmt 定義変更時の処理
							//   Cmt 定義のみ変更を行う。パターン設定画面内は破棄する必要はない。Cmt 定義名が Key で登録されているため。
							_refPatternCreation.PatternCommentChanged (_refPatterns[e.Position.Row,(int)PtnGrd.Name].DisplayText, currValue);
						}
						this._refPatterns.Rows[e.Position.Row].Select=true;
						IsDirty = true;
						if (!AppUtil.GetMainForm().HasProjectChanged)
						{
							// まだ Project Data は変更されていない状態
							AppUtil.GetMainForm().HasProjectChanged = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception in the handler is logged and not rethrown, so the grid keeps
				// running.
				ErrorLog.Write(ErrorLogger.LogType.Exception, ex.Message);
			}
		}
		/// <summary>
		/// Occurs when cell is double clicked.
		/// </summary>
		public override void OnDoubleClick(SourceGrid2.PositionEventArgs e)
		{
			try
			{
				// With no PatternCreation the base double-click handling is skipped as well.
				if (_refPatternCreation == null)
				{
					return;
				}
				//Do nothing needed. This is just to prevent the double click occuring as when a cell is clicked for single click.
				base.OnDoubleClick(e);
			}
			catch (Exception ex) 
			{
				Pattern.LogMsgId(false, ErrorLogger.LogType.Exception, ex.Message);
			}
		}
		/// <summary>
		/// Occurs when user click on the link of the cell.
		/// </summary>
		public void CellLink_Click(object sender, SourceGrid2.PositionEventArgs e)
		{
			try
			{
				if (_refPatternCreation == null)
				{
					return;
				}
				// The clicked row number is passed straight to ShowPatternEdit; exceptions are
				// logged through Pattern.LogMsgId.
				_refPatternCreation.ShowPatternEdit(e.Position.Row);
			}
			catch (Exception ex) 
			{
				Pattern.LogMsgId(false, ErrorLogger.LogType.Exception, ex.Message);
			}
		}
		/// <summary>
		/// Inserts a blank row at the end of the grid
		/// </summary>
		public void CreateBlankRow(int rowPos)
		{
		    if (_refPatterns == null)
		    {
			return;
			}
			// Two limits stop the insert: a position past Pattern.MaxPatterns, or a grid that
			// already has MaxPatterns + 1 rows, so the grid never grows past MaxPatterns + 1 rows
			// here.
			if (rowPos >= Pattern.MaxPatterns + 1)
			{
				return;
			}
			// add sentinel
			if (this._refPatterns.RowsCount >= Pattern.MaxPatterns + 1)
			{
				return;
			}
            // Name and comment cells use the shared data models and carry this behavior, so their
            // edits reach OnEditStarting and OnEditEnded; the edit-link cell gets no editor and no
            // behavior here.
            _refPatterns.Rows.Insert(rowPos);
            _refPatterns[rowPos,(int)PtnGrd.Name] = new SourceGrid2.Cells.Real.Cell("" ,_cellEditor_PatName);
			  _refPatterns[rowPos,(int)PtnGrd.Name].ToolTipText = AppUtil.GetMessage("ID_PATTERN_NAME_TOOLTIP");
			  _refPatterns[rowPos,(int)PtnGrd.Name].Behaviors.Add(this);
              _refPatterns[rowPos,(int)PtnGrd.Comment] = new SourceGrid2.Cells.Real.Cell("" ,_cellEditor_PatComment);
			  _refPatterns[rowPos,(int)PtnGrd.Comment].ToolTipText = AppUtil.GetMessage("ID_PATTERN_COMMENT_TOOLTIP");
			  _refPatterns[rowPos,(int)PtnGrd.Comment].Behaviors.Add(this);
			  _refPatterns[rowPos,(int)PtnGrd.EditLink] = new SourceGrid2.Cells.Real.Cell("");
			  UpdateView();
		
		}
		/// <General>
		/// Ctrl+HomeキーやCtrl+Endキーなどの特殊キーに対する動作を設定する
		/// </General>
		/// <param name="e">Position Key Event Arguments</param>
		public override void OnKeyDown(PositionKeyEventArgs e) 
		{ 
				// Ctrl+Home focuses row 1 and Ctrl+End the last row; other keys get no handling
				// here.
				if (e.KeyEventArgs.Control == true &&  e.KeyEventArgs.KeyCode == Keys.Home)
				{
					this._refPatterns.Rows[1].Focus();
					return ;
				}
                if (e.KeyEventArgs.Control == true &&  e.KeyEventArgs.KeyCode == Keys.End)
				{
                    this._refPatterns.Rows[this._refPatterns.RowsCount-1].Focus();
                    return;
				}
		}

	}
}
