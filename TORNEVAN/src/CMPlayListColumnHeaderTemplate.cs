/*
 * Column header for the play list grid that always shows the caption given at construction,
 * centered in bold. It behaves as a button and cannot be resized. Values written to it are
 * ignored.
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
	internal class CMPlayListColumnHeaderTemplate : SourceGrid2.Cells.Virtual.ColumnHeader
	{
		private string m_Caption;

		public CMPlayListColumnHeaderTemplate (string p_Caption)
		{
			m_Caption = p_Caption;

			Behaviors.Add(new SourceGrid2.BehaviorModels.Button());
			
			Behaviors.Add(new SourceGrid2.BehaviorModels.Resize(CellResizeMode.None));

			TextAlignment = ContentAlignment.MiddleCenter;
			Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
		}

		public override Object GetValue(Position p_Position)
		{
			return m_Caption;
		}

		public override void SetValue(Position p_Position, Object p_Value)
		{
		}

		/// <summary>
		/// Always reports no sort mode, and SetSortMode ignores requests, so the header never
		/// records a sort.
		/// </summary>
		public override SortStatus GetSortStatus(Position p_Position)
		{
			return new SortStatus(GridSortMode.None, false);
		}

		public override void SetSortMode(Position p_Position, GridSortMode p_Mode)
		{
		}
	}
}
