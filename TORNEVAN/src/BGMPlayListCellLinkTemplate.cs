using System;
using System.Windows.Forms;
using System.Drawing;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;

namespace TORNEVAN
{
	/// <summary>
	/// BGM playlist edit link template
	/// </summary>
	class BGMPlayListCellLinkTemplate : Link
	{
		private PLFields _columnIndex;
		private BGMPlayListCreation _refPlayList;
		public BGMPlayListCellLinkTemplate(BGMPlayListCreation p_Form, PLFields p_Column)
		{
			_refPlayList = p_Form;
			_columnIndex = p_Column;

			this.ForeColor = Color.Blue;
			this.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Underline);
		}

		/// <summary>
		/// Get value, set Edit string for playlist edit window
		/// </summary>
		/// <param name="p_Position">Position</param>
		/// <returns>Edit string</returns>
		public override Object GetValue(Position p_Position)
		{
			object val = null;
			// Only the EditLnk column shows text; any other column gets null.
			if (_columnIndex == PLFields.EditLnk)
			{
				val = AppUtil.GetMessage("ID_PL_EDIT_LINK");
			}
			return val;
		}

		public override void SetValue(Position p_Position, Object p_Value)
		{
		}

		public override void OnClick(PositionEventArgs e)
		{
			base.OnClick(e);
			try
			{
				// Spawn up edit for a bgm play list
				_refPlayList.SpawnPlayListEdit(e.Position.Row);
			}
			catch (Exception exc)
			{
				// Failures while opening the editor are shown in a dialog over the grid instead of
				// being thrown.
				SourceLibrary.Windows.Forms.ErrorDialog.Show(this.Grid, exc, "Error");
			}
		}
	}
}
