/*
 * Binds play list grid columns to a shared ArrayList of PlayList entries. GetValue reads the row's
 * Name or Volume, or builds an Id from the row number, then converts it to the column's declared
 * type; SetValue turns the value back into a string and stores it. OnEditStarting saves the cell's
 * displayed text in _prevName or _prevVolume. OnEditEnded compares the new text with that saved
 * text, validates names, marks the form dirty on a change and clears the saved text. Double-clicks
 * on column 0 and Ctrl+Home/Ctrl+End are routed to the owning form.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using ErrorLogger;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceLibrary;


namespace TORNEVAN
{
	internal class CMPlayListCellTemplate : CellVirtual
	{
		private PLFields		_columnIndex;
		/// <summary>
		/// Grid row r maps to index r - Grid.FixedRows, so with one fixed row, grid row 1 reads
		/// _data[0].
		/// </summary>
		private ArrayList		_data;
		private Type			_type;
		private CMPlayListCreation _refPlayList = null;
		/// <summary>
		/// Filled in OnEditStarting and cleared in OnEditEnded, so change detection depends on the
		/// two being called in that order.
		/// </summary>
		private string				_prevName = "";		// 以前の放送リスト名称
		private string				_prevVolume = "";	// 以前の音量

		public CMPlayListCellTemplate(CMPlayListCreation p_Form, PLFields p_ColumnAttribute, ArrayList p_Rows, System.Type p_Type)
		{
			_columnIndex = p_ColumnAttribute;
			_data = p_Rows;
			DataModel = SourceGrid2.Utility.CreateDataModel(p_Type);
			_type = p_Type;
			_refPlayList = p_Form;
			_prevName = string.Empty;	
			_prevVolume = string.Empty;	
			Behaviors.Add(new SourceGrid2.BehaviorModels.Resize(CellResizeMode.None));
		}

		public override object GetValue(Position p_Position)
		{
			object val = null;
			switch (_columnIndex)
			{
				case PLFields.Id:
					// The Id is not stored in the entry; it is formatted from the grid row number
					// with PlayList.PlIdFmt.
					val = string.Format(PlayList.PlIdFmt, p_Position.Row);
					break;
				case PLFields.Name:
					val = ((PlayList) _data[p_Position.Row - Grid.FixedRows]).Name;
					break;
				case PLFields.Volume:
					val = ((PlayList) _data[p_Position.Row - Grid.FixedRows]).Volume;
					break;
			}

			// Conversion uses the invariant culture, so a volume text of "1.5" in a double column
			// parses the same on any locale.
			if (val != null)
			{
				if (_type == typeof(string))
					val = val.ToString();
				else if (_type == typeof(double))
					val = Convert.ToDouble( val, CultureInfo.InvariantCulture.NumberFormat );
				else if (_type == typeof(int))
					val = Convert.ToInt32 (val, CultureInfo.InvariantCulture.NumberFormat );
				else if (_type == typeof(DateTime))
					val = DateTime.Parse( val.ToString(), CultureInfo.InvariantCulture.NumberFormat );
			}

			return val;
		}

		public override void SetValue(Position p_Position, Object p_Value)
		{
			string sTmp;
			// The PlayList fields are strings, so each supported type is written as an
			// invariant-culture string; a double 0.5 becomes "0.5". Any other type throws before
			// anything is written.
			if (_type == typeof(string)) 
			{
				sTmp = (string) p_Value;
				if (sTmp == null)
					sTmp = string.Empty;
			}
			else if (_type == typeof(double)) 
			{
				sTmp = ((double) p_Value).ToString( CultureInfo.InvariantCulture.NumberFormat );
			}
			else if (_type == typeof(int)) 
			{
				sTmp = ((int) p_Value).ToString( CultureInfo.InvariantCulture.NumberFormat );
			}
			else if (_type == typeof (DateTime))
			{
				sTmp = ((DateTime) p_Value).ToString( CultureInfo.InvariantCulture.NumberFormat );
			}
			else
			{
				throw new ApplicationException("Type not supported");
			}
			// The Id column has no case here, so a value written to it is dropped, but
			// OnValueChanged is still raised.
			switch (_columnIndex)
			{
				case PLFields.Name:
					((PlayList) _data[p_Position.Row - Grid.FixedRows]).Name = sTmp;
					break;
				case PLFields.Volume:
					((PlayList) _data[p_Position.Row - Grid.FixedRows]).Volume = sTmp;
					break;
			}

			OnValueChanged(new PositionEventArgs(p_Position, this));
		}

		/// <summary>
		/// セルがダブルクリックされたとき発行されます
		/// </summary>
		public override void OnDoubleClick(PositionEventArgs e)
		{
			// After the base handling, the editor opens only for column 0 below the header row,
			// and only when a form is attached.
			base.OnDoubleClick (e);
			// 列指示子はスキップします
			if (e.Position.Row == 0)
				return;

			// 行指示子はスキップします
			if (e.Position.Column > 0)
				return;

			// 再生リスト表示領域が範囲外であればスキップします
			if (_refPlayList == null)
				return;

			// 編集動作
			_refPlayList.SpawnPlayListEdit(e.Position.Row);
		}
		/// <summary>
		/// セル編集が開始されようとするときに発生します
		/// セル編集の開始前に 前の値を退避します
		/// </summary>
		/// <param name="e">編集開始されるPosition情報</param>
		public override void OnEditStarting(PositionCancelEventArgs e)
		{
			// Columns 2 (name) and 3 (volume) are hard-coded here and in OnEditEnded. For other
			// data columns the method returns without calling base.OnEditStarting.
			if (e.Position.Row != 0)
			{
				if (e.Position.Column == 2)
				{
					_prevName = e.Cell.GetDisplayText(e.Position);
				}
				else if (e.Position.Column == 3)
				{
					// An empty volume is pre-filled with DefaultPLVolume while the saved text
					// stays empty, so ending the edit with that default still marks the form
					// dirty.
					_prevVolume = e.Cell.GetDisplayText(e.Position);
					// 音量欄で音量に値が入っていなければ、初期値を設定しておく
					if ( _prevVolume.Length == 0 )
						e.Cell.SetValue(e.Position, CMPlayListCreation.DefaultPLVolume);
				}
				else return;		
			}
			base.OnEditStarting (e);
		}
		/// <summary>
		/// セルの編集が終了されようとするときに発生します
		/// </summary>
		/// <param name="e">編集終了されるPosition情報</param>
		public override void OnEditEnded(PositionCancelEventArgs e)
		{
			// The row is captured before the try so the finally block can use it after any early
			// return. Grid row 3 becomes index 2 there.
			int nPosRow = e.Position.Row;
			try 
			{
				if (e.Position.Row != 0)
				{
					string s = e.Cell.GetDisplayText(e.Position);
					if (e.Position.Column == 2)
					{
						// An unchanged name returns here, but the finally block still clears both
						// saved values and refreshes the menus.
						if ( _prevName.CompareTo(s) == 0 )
							return;		// 変更がなければ即終了

						// 値チェック
						if ( ! AppUtil.ASCIIHWKatakana( s ) )
						{
							// A name rejected by AppUtil.ASCIIHWKatakana is set back to the saved
							// text. That SetValue raises OnValueChanged again, but the form is not
							// marked dirty.
							MessageBox.Show
								(
								_refPlayList , 
								AppUtil.GetMessage("ID_ONLY_ENG_HWK"),
								AppUtil.ApplicationName, 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Error
								);
							e.Cell.SetValue( e.Position, _prevName );	// 値を元に戻す
							_prevName = "";			
							return;
						}
						// 文字数のチェック
						if ( s.Length > PlayList.PlayListNameLen )
						{
							// Names longer than PlayList.PlayListNameLen are reverted the same
							// way, and the limit is shown in the message.
							MessageBox.Show(
								_refPlayList, 
								string.Format( AppUtil.GetMessage("ERR_PL_NAME_TOO_LONG"), PlayList.PlayListNameLen),
								AppUtil.ApplicationName, 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Error
								);		
							e.Cell.SetValue( e.Position, _prevName );	// 値を元に戻す
							_prevName = "";			
							return;
						}
						// 変更があれば Dirty通知
						if ( _prevName.CompareTo(s) != 0 )
							_refPlayList.SetDirty();
					}
					// 音量手入力
					if (e.Position.Column == 3)
					{
						// 変更があれば Dirty通知
						if ( _prevVolume.CompareTo(s) != 0 )
							_refPlayList.SetDirty();
					}
				}
			} 
			catch (Exception exp)
			{
				// Failures are only logged, not shown to the user, and the finally block still
				// runs.
				ErrorLogger.ErrorLog.Write(ErrorLogger.LogType.ERROR_LOG, exp.Message);
			}
			finally
			{
				// On every exit path both saved values are cleared, and the form refreshes its
				// menu items for the row and its paste state.
				_prevName = string.Empty;
				_prevVolume = string.Empty;
				
				// ここからセルメニュー関連処理
				_refPlayList.UpdateMenuItemStatusOfPlayList( nPosRow - 1 );
				_refPlayList.UpdatePasteStatus();
			}
		}

		/// <summary>
		/// キー操作処理
		/// Ctrl-Home, Ctrl-End キー時は移動のみに徹し、
		/// セル編集処理への移行は禁止する
		/// </summary>
		public override void OnKeyDown(PositionKeyEventArgs e)
		{
			// Ctrl+Home focuses grid row 1 and returns without base handling. Ctrl+End focuses row
			// RowsCount - 1, then falls through to base.OnKeyDown.
			if ( (e.KeyEventArgs.Control) && (e.KeyEventArgs.KeyCode == Keys.Home) )
			{
				_refPlayList.grdPlayList.Rows[1].Focus();
				return;
			}
			else if ( (e.KeyEventArgs.Control) && (e.KeyEventArgs.KeyCode == Keys.End) )
			{
				_refPlayList.grdPlayList.Rows[_refPlayList.grdPlayList.RowsCount-1].Focus();
			}
			base.OnKeyDown(e);
		}
	}
}
