/*
 * Draws a fixed-caption column header with button styling, bold centred text and no resizing.
 * Sorting is disabled: the sort status is always None, and sort-mode and value changes are
 * discarded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.BehaviorModels;

namespace TORNEVAN
{
	/// <summary>
	/// BGM playlist column header template
	/// </summary>
	class BGMPlayListColumnHeaderTemplate : SourceGrid2.Cells.Virtual.ColumnHeader
	{
		private string m_Caption;
		public BGMPlayListColumnHeaderTemplate(string p_Caption)
		{
			m_Caption = p_Caption;
			//add a button behavior
			this.Behaviors.Add(new SourceGrid2.BehaviorModels.Button());
			this.Behaviors.Add(new SourceGrid2.BehaviorModels.Resize(CellResizeMode.None));
			this.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
		}

		public override object GetValue(Position p_Position)
		{
			return m_Caption;
		}

		public override void SetValue(Position p_Position, Object p_Value)
		{
		}

		/// <summary>
		/// With the status always None and SetSortMode empty, any sort request leaves the header
		/// unchanged.
		/// </summary>
		public override SourceGrid2.SortStatus GetSortStatus(Position p_Position)
		{
			return new SourceGrid2.SortStatus(GridSortMode.None, false);
		}

		public override void SetSortMode(Position p_Position, GridSortMode p_Mode)
		{
		}
	}
}
