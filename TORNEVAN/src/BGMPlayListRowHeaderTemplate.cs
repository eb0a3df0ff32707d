/*
 * Row header that shows the grid row number and cannot be selected. Double-clicking it asks the
 * owning form to open the playlist editor for that row, and any error is shown in a dialog.
 */
using System;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.BehaviorModels;
using SourceLibrary.Windows.Forms;

namespace TORNEVAN
{
	/// <summary>
	/// a BGM playlist row header template
	/// </summary>
	class BGMPlayListRowHeaderTemplate : SourceGrid2.Cells.Virtual.RowHeader
	{
		private BGMPlayListCreation _refPlayList;

		public BGMPlayListRowHeaderTemplate(BGMPlayListCreation p_Form)
		{
			this._refPlayList = p_Form;
			this.Behaviors.Add(Unselectable.Default);
		}

		public override object GetValue(Position p_Position)
		{
			// Shows the raw grid row index, with no adjustment for fixed rows.
			return p_Position.Row;
		}

		public override void SetValue(Position p_Position, Object p_Value)
		{
		}

		public override void OnDoubleClick(PositionEventArgs e)
		{
			base.OnClick(e);
			try
			{
				// Spawn up edit for a bgm play list
				_refPlayList.SpawnPlayListEdit(e.Position.Row);
			}
			catch (Exception exc)
			{
				// The error is shown over the grid rather than passed on to the caller.
				SourceLibrary.Windows.Forms.ErrorDialog.Show(this.Grid, exc, "Error");
			}
		}
	}
}
