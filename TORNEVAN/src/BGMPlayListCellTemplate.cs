/*
 * Binds one playlist grid column to a shared list of PlayList objects, reading and writing Name
 * and Volume as text and converting to the column's declared type with invariant culture. Editing
 * works in two halves: OnEditStarting records the cell's current text, and OnEditEnded compares
 * against it. OnEditEnded validates changed names, restores the old text on rejection, and marks
 * the owning form dirty on real changes. Whatever the outcome, it clears the recorded text and
 * refreshes the form's menu and paste state. Double-clicks in column 0 and Ctrl+Home/End keys are
 * routed to the form.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;
using ErrorLogger;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceLibrary.Windows.Forms;

namespace TORNEVAN
{
	/// <summary>
	/// BGM playlist cell template
	/// </summary>
	class BGMPlayListCellTemplate : CellVirtual
	{
		/// <summary>
		/// Chooses which PlayList property GetValue and SetValue touch; unlisted fields read as
		/// null and ignore writes.
		/// </summary>
		private PLFields _columnIndex;
		/// <summary>
		/// Row list shared with the form; grid row r maps to index r - FixedRows, e.g. one fixed
		/// row makes row 3 read _data[2].
		/// </summary>
		private ArrayList _data;
		private Type _type;
		private BGMPlayListCreation _refPlayList;
		private GridVirtual _refGrid;

		/// <summary>
		/// save to previous name of playlist
		/// </summary>
		private string _prevName;

		/// <summary>
		/// save to previous volume of playlist
		/// </summary>
		private string _prevVolume;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="p_Form"></param>
		/// <param name="p_ColumnAttribute"></param>
		/// <param name="p_Rows"></param>
		/// <param name="p_Type"></param>
		public BGMPlayListCellTemplate(BGMPlayListCreation p_Form, PLFields p_ColumnAttribute, GridVirtual grid, ArrayList p_Rows, Type p_Type)
		{
			_columnIndex = p_ColumnAttribute;
			_data = p_Rows;
			_refGrid = grid;
			// The data model built from p_Type supplies the editor, while _type drives the
			// conversions in GetValue and SetValue.
			this.DataModel = SourceGrid2.Utility.CreateDataModel(p_Type);
			_type = p_Type;
			_refPlayList = p_Form;
			_prevName = String.Empty;
			_prevVolume = String.Empty;

			this.Behaviors.Add(new SourceGrid2.BehaviorModels.Resize(CellResizeMode.None));
		}

		/// <summary>
		/// Get value column
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
		public override object GetValue(Position pos)
		{
			object value = null;

			switch (_columnIndex)
			{
				case PLFields.Id:
					// Uses the raw grid row, not row minus FixedRows, as the format argument.
					value = String.Format(PlayList.PlIdFmt, pos.Row);
					break;
				case PLFields.Name:
					value = ((PlayList)_data[pos.Row - _refGrid.FixedRows]).Name;
					break;
				case PLFields.Volume:
					value = ((PlayList)_data[pos.Row - _refGrid.FixedRows]).Volume;
					break;
			}

			// A null value (any column other than Id, Name or Volume) skips conversion and is
			// returned as null.
			if (value != null)
			{
				if (_type == typeof(string))
				{
					value = value.ToString();
				}
				else if (_type == typeof(double))
				{
					// Invariant culture makes text such as "1.5" parse the same under any user
					// locale.
					value = Convert.ToDouble(value, CultureInfo.InvariantCulture.NumberFormat);
				}
				else if (_type == typeof(int))
				{
					value = Convert.ToInt32(value, CultureInfo.InvariantCulture.NumberFormat);
				}
				else if (_type == typeof(DateTime))
				{
					value = DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture.NumberFormat);
				}
			}

			return value;
		}

		/// <summary>
		/// Set value when start to inline editing
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="value"></param>
		public override void SetValue(Position pos, object value)
		{
			string valueText;
			// Converts to text first because Name and Volume are stored as strings; unsupported
			// types throw before any row is changed.
			if (_type == typeof(string))
			{
				valueText = (string)value;
				if (valueText == null)
					valueText = String.Empty;
			}
			else if (_type == typeof(double))
			{
				valueText = ((double)value).ToString(CultureInfo.InvariantCulture.NumberFormat);
			}
			else if (_type == typeof(int))
			{
				valueText = ((int)value).ToString(CultureInfo.InvariantCulture.NumberFormat);
			}
			else if (_type == typeof(DateTime))
			{
				valueText = ((DateTime)value).ToString(CultureInfo.InvariantCulture.NumberFormat);
			}
			else
				throw new ApplicationException("Type not supported");

			switch (_columnIndex)
			{
				case PLFields.Name:
					((PlayList)_data[pos.Row - _refGrid.FixedRows]).Name = valueText;
					break;
				case PLFields.Volume:
					((PlayList)_data[pos.Row - _refGrid.FixedRows]).Volume = valueText;
					break;
			}

			// Raised only after the row object holds the new text.
			OnValueChanged(new PositionEventArgs( pos, this ));
		}

		/// <summary>
		/// On double click
		/// </summary>
		/// <param name="e"></param>
		public override void OnDoubleClick(PositionEventArgs e)
		{
			base.OnDoubleClick(e);

			// Only a double-click in column 0 of a non-zero row opens the playlist editor.
			if (e.Position.Row == 0)
			{
				return;
			}

			if (e.Position.Column > 0)
			{
				return;
			}

			if (_refPlayList == null)
			{
				return;
			}
	
			// Spawn up edit for a bgm play list
			_refPlayList.SpawnPlayListEdit(e.Position.Row);
		}

		public override void OnEditStarting(PositionCancelEventArgs e)
		{
			// Row 0 goes straight to base handling; on other rows, columns other than 2 and 3
			// return without calling the base.
			if (e.Position.Row != 0)
			{
				// save current playlist name
				if (e.Position.Column == 2)
				{
					_prevName = e.Cell.GetDisplayText(e.Position);
				}
				else if (e.Position.Column == 3)
				{
					_prevVolume = e.Cell.GetDisplayText(e.Position);
					// An empty volume is seeded with the form's default before editing begins.
					if (_prevVolume.Length==0)
						e.Cell.SetValue(e.Position, BGMPlayListCreation.DefaultPLVolume);
				}
				else
				{
					return;
				}
			}
			base.OnEditStarting (e);
		}

		public override void OnEditEnded(PositionCancelEventArgs e)
		{
			// Captured before the try so the finally block can use it on every exit path.
			int rowIdx = e.Position.Row;
			try
			{
				if (e.Position.Row != 0)
				{
					string strNow = e.Cell.GetDisplayText(e.Position);
					// playlist name is updated
					if (e.Position.Column == 2)
					{
						// Unchanged text skips validation and leaves the form clean.
						if (_prevName.CompareTo(strNow)!=0)
						{
							// On rejection the old text is written back and the method returns;
							// the finally block still runs.
							if (!AppUtil.ASCIIHWKatakana(strNow))
							{
								MessageBox.Show(_refPlayList,AppUtil.GetMessage("ID_ONLY_ENG_HWK"),AppUtil.ApplicationName,MessageBoxButtons.OK, MessageBoxIcon.Hand);
								e.Cell.SetValue (e.Position, _prevName);
								_prevName = "";
								return;
							}
							// Counts characters: a name one character longer than PlayListNameLen
							// is refused.
							if (strNow.Length > PlayList.PlayListNameLen)
							{
								MessageBox.Show (_refPlayList, String.Format(AppUtil.GetMessage("ERR_PL_NAME_TOO_LONG"), PlayList.PlayListNameLen), AppUtil.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
								e.Cell.SetValue (e.Position, _prevName);
								_prevName = "";
								return;
							}
							if (_prevName.CompareTo(strNow) != 0)
							{
								_refPlayList.SetDirty();
							}
						}
					}
					// playlist volume is updated
					if (e.Position.Column == 3)
					{
						if (_prevVolume.CompareTo(strNow) != 0)
						{
							_refPlayList.SetDirty();
						}
					}
				}
			}
			catch (System.Exception exc)
			{
				// Errors are logged and not rethrown.
				ErrorLogger.ErrorLog.Write ( ErrorLogger.LogType.Error, exc.Message) ;
			}			
			finally
			{
				// Cleared on every exit so the next edit compares against a fresh baseline.
				_prevName = String.Empty;
				_prevVolume = String.Empty;

				// modify playlist name in undo menu
				_refPlayList.UpdateMenuItemStatusOfPlayList (rowIdx-1);
				_refPlayList.UpdatePasteStatus();
			}
		}

		public override void OnKeyDown(PositionKeyEventArgs e)
		{
			// ctrl + home key, move to first row
			if ((e.KeyEventArgs.Control) && (e.KeyEventArgs.KeyCode == Keys.Home))
			{
				// Row 1 is focused as the first row after row 0; returning here skips base key
				// handling, unlike Ctrl+End below.
				_refPlayList.grdPlayList.Rows[1].Focus();
				return;
			}
			// ctrl + end key, move to last row
			else if ((e.KeyEventArgs.Control) && (e.KeyEventArgs.KeyCode == Keys.End))
			{
				_refPlayList.grdPlayList.Rows[_refPlayList.grdPlayList.RowsCount-1].Focus();
			}

			base.OnKeyDown (e);
		}
	}
}
