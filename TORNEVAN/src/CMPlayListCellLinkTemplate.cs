/*
 * Shows a blue, underlined edit caption in the play list grid. Clicking it asks the owning
 * CMPlayListCreation form to open the edit dialog for the clicked row. Any exception from that
 * call is shown in an error dialog over the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ErrorLogger;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceLibrary;


namespace TORNEVAN
{
	internal class CMPlayListCellLinkTemplate : Link
	{
		private PLFields			_columnIndex;		// 列識別子

		// 上位フォーム
		private CMPlayListCreation _refPlayList = null;

		///
		/// コンストラクタ
		///
		public CMPlayListCellLinkTemplate(CMPlayListCreation p_Form, PLFields p_Column)
		{
			_refPlayList = p_Form;
			_columnIndex = p_Column;
			ForeColor = Color.Blue;
			Font      = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Underline);
		}

		/// <summary>
		/// Cellの値を得る
		/// </summary>
		public override object GetValue(Position p_Position)
		{
			object val = null;
			// Only the EditLnk column gets the caption text. Any other column identifier yields
			// null, so the cell draws empty.
			if (_columnIndex == PLFields.EditLnk)
				val = AppUtil.GetMessage("ID_PL_EDIT_LINK");
			return val;
		}

		/// <summary>
		/// Writes are ignored because the caption is fixed and nothing is stored.
		/// </summary>
		public override void SetValue(Position p_Position, Object p_Value)
		{
		}
		/// <summary>
		/// セルでマウスがクリックされたとき発行されます
		/// </summary>
		/// <param name="e">クリックされたPosition情報</param>
		public override void OnClick(PositionEventArgs e)
		{
			base.OnClick (e);
			try
			{
				// The grid row number is passed as is, with any header rows still counted.
				_refPlayList.SpawnPlayListEdit(e.Position.Row);
			} 
			catch(Exception exp)
			{
				SourceLibrary.Windows.Forms.ErrorDialog.Show( Grid , exp, "Error" );
			}
		}
	}
}
