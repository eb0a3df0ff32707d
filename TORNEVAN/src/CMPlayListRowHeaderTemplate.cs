/*
 * Row header for the play list grid that shows each row's grid number and cannot be selected. On
 * double-click it asks the owning form to open the edit dialog for that row, and shows any failure
 * in an error dialog.
 */
using System;
using System.Windows.Forms;



using SourceGrid2;
using SourceGrid2.BehaviorModels;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;

using SourceLibrary;

namespace TORNEVAN
{
	internal class CMPlayListRowHeaderTemplate : SourceGrid2.Cells.Virtual.RowHeader
	{
		private CMPlayListCreation _refPlayList = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CMPlayListRowHeaderTemplate(CMPlayListCreation p_Form)
		{
			_refPlayList = p_Form;
			Behaviors.Add(Unselectable.Default);
		}

		public override object GetValue(Position p_Position)
		{
			// Shows the raw grid row, so the first row below a single header row shows 1.
			return p_Position.Row;
		}

		public override void SetValue(Position p_Position, Object p_Value)
		{
		}

		// ダブルクリック押下処理 → 編集ダイアログに滑り込み
		public override void OnDoubleClick(PositionEventArgs e)
		{
			base.OnClick (e);
			try 
			{
				_refPlayList.SpawnPlayListEdit(e.Position.Row);
			} 
			catch (Exception exp)
			{
				SourceLibrary.Windows.Forms.ErrorDialog.Show( Grid , exp, "Error" );
			}
		}
	}
}
