// A small stand-in for the SourceGrid2 grid library, written from the program's callers:
// positions, ranges, enums, event arguments, row and column information and the selection.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SourceGrid2
{
	/// <summary>
	/// A cell coordinate; Empty (-1, -1) means no cell.
	/// </summary>
	public struct Position
	{
		public static readonly Position Empty = new Position(-1, -1);
		private int _row, _col;

		public Position(int row, int column)
		{
			_row = row;
			_col = column;
		}

		public int Row { get { return _row; } }
		public int Column { get { return _col; } }

		public static bool operator ==(Position a, Position b) { return a._row == b._row && a._col == b._col; }
		public static bool operator !=(Position a, Position b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is Position && (Position)obj == this; }
		public override int GetHashCode() { return _row * 397 ^ _col; }
	}

	/// <summary>
	/// A rectangular block of cells, Start the top-left and End the bottom-right corner.
	/// </summary>
	public struct Range
	{
		public static readonly Range Empty = new Range(-1, -1, -1, -1);
		private Position _start, _end;

		internal Range(int r1, int c1, int r2, int c2)
		{
			_start = new Position(Math.Min(r1, r2), Math.Min(c1, c2));
			_end = new Position(Math.Max(r1, r2), Math.Max(c1, c2));
		}

		public Position Start { get { return _start; } }
		public Position End { get { return _end; } }
		public int RowsCount { get { return _start.Row < 0 ? 0 : _end.Row - _start.Row + 1; } }

		internal bool Contains(int row, int col)
		{
			return row >= _start.Row && row <= _end.Row && col >= _start.Column && col <= _end.Column;
		}

		internal bool Intersects(Range r)
		{
			return r._start.Row <= _end.Row && r._end.Row >= _start.Row && r._start.Column <= _end.Column && r._end.Column >= _start.Column;
		}

		public static bool operator ==(Range a, Range b) { return a._start == b._start && a._end == b._end; }
		public static bool operator !=(Range a, Range b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is Range && (Range)obj == this; }
		public override int GetHashCode() { return _start.GetHashCode() ^ _end.GetHashCode() * 31; }
	}

	public struct SortStatus
	{
		internal GridSortMode Mode;
		internal bool EnableSort;

		public SortStatus(GridSortMode mode, bool enableSort)
		{
			Mode = mode;
			EnableSort = enableSort;
		}
	}

	public enum AutoSizeMode { None = 0, Default = 1 }
	public enum CellResizeMode { None, Height, Fixed }
	public enum ContextMenuStyle { None, CellContextMenu }
	public enum FocusStyle { None }
	public enum GridSelectionMode { Cell, Row }
	/// <summary>
	/// This stub's GridSortMode has only None, so no sort order can be expressed, while the
	/// library's enum also has ascending and descending orders.
	/// </summary>
	public enum GridSortMode { None }

	[Flags]
	public enum EditableMode { None = 0, Focus = 1, SingleClick = 2, DoubleClick = 4, AnyKey = 8, F2Key = 16 }

	[Flags]
	public enum GridSpecialKeys
	{
		Arrows = 1, Tab = 2, PageDownUp = 4, Enter = 8, Escape = 16, Control = 32, Shift = 64, Space = 128,
		Default = Arrows | Tab | PageDownUp | Enter | Escape | Control | Shift | Space
	}

	public class PositionEventArgs : EventArgs
	{
		private Position _position;
		internal GridVirtual _grid;

		public PositionEventArgs(Position position, Cells.ICellVirtual cell)
		{
			_position = position;
			Cell = cell;
		}

		public Position Position { get { return _position; } }
		public Cells.ICellVirtual Cell { get; set; }

		public GridVirtual Grid
		{
			get
			{
				Cells.Virtual.CellVirtual c = Cell as Cells.Virtual.CellVirtual;
				return _grid != null ? _grid : c != null ? c.Grid : null;
			}
		}
	}

	public class PositionCancelEventArgs : PositionEventArgs
	{
		internal bool Cancel;

		public PositionCancelEventArgs(Position position, Cells.ICellVirtual cell) : base(position, cell)
		{
		}
	}

	public class PositionKeyEventArgs : PositionEventArgs
	{
		private KeyEventArgs _keys;

		public PositionKeyEventArgs(Position position, Cells.ICellVirtual cell, KeyEventArgs keys) : base(position, cell)
		{
			_keys = keys;
		}

		public KeyEventArgs KeyEventArgs { get { return _keys; } }
	}

	public class SelectionChangeEventArgs : EventArgs
	{
		private Range _range;

		public SelectionChangeEventArgs(Range range)
		{
			_range = range;
		}

		public Range Range { get { return _range; } }
	}

	public delegate void PositionEventHandler(object sender, PositionEventArgs e);
	public delegate void PositionCancelEventHandler(object sender, PositionCancelEventArgs e);
	public delegate void SelectionChangeEventHandler(object sender, SelectionChangeEventArgs e);

	public static class Utility
	{
		/// <summary>
		/// An in-place text editor that formats and parses values of the given type.
		/// </summary>
		public static DataModels.IDataModel CreateDataModel(Type type)
		{
			return new DataModels.EditorTextBox(type);
		}
	}

	/// <summary>
	/// One grid row. The object stays the same while rows are inserted or removed around it, and
	/// its Index follows; a removed row reports -1.
	/// </summary>
	public class RowInfo
	{
		internal int _index;
		internal int _height;
		internal Cells.ICell[] _cells;
		private GridVirtual _grid;

		internal RowInfo(GridVirtual grid, int index)
		{
			_grid = grid;
			_index = index;
			_height = grid.Font.Height + 7;
			_cells = new Cells.ICell[grid.ColumnsCount];
		}

		public int Index { get { return _index; } }
		public int Height { get { return _height; } }

		public bool Select
		{
			get { return _index >= 0 && _grid.Selection.RowSelected(_index); }
			set
			{
				Range r = new Range(_index, 0, _index, _grid.ColumnsCount - 1);
				if (value)
					_grid.Selection.Add(r);
				else
					_grid.Selection.Remove(r);
			}
		}

		/// <summary>
		/// Moves the focus to this row (keeping the focused column where it can) and scrolls to it.
		/// </summary>
		public void Focus()
		{
			Position f = _grid.FocusCellPosition;
			if (f.Column >= 0 && _grid.FocusCell(new Position(_index, f.Column), GridVirtual.SelectAction.Replace))
				return;
			for (int c = 0; c < _grid.ColumnsCount; c++)
			{
				if (_grid.FocusCell(new Position(_index, c), GridVirtual.SelectAction.Replace))
					return;
			}
		}

		public class RowInfoCollection
		{
			private List<RowInfo> _list = new List<RowInfo>();
			private GridVirtual _grid;

			internal RowInfoCollection(GridVirtual grid)
			{
				_grid = grid;
			}

			public RowInfo this[int index] { get { return _list[index]; } }
			public int Count { get { return _list.Count; } }

			/// <summary>
			/// Inserts an empty row before index.
			/// </summary>
			public void Insert(int index)
			{
				_grid.BeforeRowsChange();
				_list.Insert(index, new RowInfo(_grid, index));
				Renumber(index);
				_grid.AfterLayoutChange();
			}

			public void Remove(int index)
			{
				RemoveRange(index, 1);
			}

			public void RemoveRange(int start, int count)
			{
				_grid.BeforeRowsChange();
				Cut(start, count);
				_grid.AfterLayoutChange();
			}

			internal void SetCount(int count)
			{
				if (count < _list.Count)
					Cut(count, _list.Count - count);
				while (_list.Count < count)
					_list.Add(new RowInfo(_grid, _list.Count));
			}

			internal void SetColumns(int count)
			{
				foreach (RowInfo r in _list)
					Array.Resize(ref r._cells, count);
			}

			private void Cut(int start, int count)
			{
				for (int i = start; i < start + count; i++)
					_list[i]._index = -1;
				_list.RemoveRange(start, count);
				Renumber(start);
			}

			private void Renumber(int from)
			{
				for (int i = from; i < _list.Count; i++)
					_list[i]._index = i;
			}
		}
	}

	public class ColumnInfo
	{
		internal int _width = 50;
		internal AutoSizeMode _mode = AutoSizeMode.Default;
		private GridVirtual _grid;

		internal ColumnInfo(GridVirtual grid)
		{
			_grid = grid;
		}

		public int Width
		{
			get { return _width; }
			set
			{
				_width = value;
				_grid.AfterLayoutChange();
			}
		}

		/// <summary>
		/// None keeps the column out of autosize and stretch.
		/// </summary>
		public AutoSizeMode AutoSizeMode { set { _mode = value; } }

		public class ColumnInfoCollection
		{
			internal List<ColumnInfo> _list = new List<ColumnInfo>();

			public ColumnInfo this[int index] { get { return _list[index]; } }
		}
	}
}

namespace SourceGrid2.Selection
{
	/// <summary>
	/// The selected cells as a list of disjoint ranges; a whole row selected in Row mode is one range.
	/// </summary>
	public class SelectionBase
	{
		private GridVirtual _grid;
		private List<Range> _ranges = new List<Range>();
		private bool _multi = true;
		internal GridSelectionMode _mode = GridSelectionMode.Cell;

		internal SelectionBase(GridVirtual grid)
		{
			_grid = grid;
		}

		public event SelectionChangeEventHandler SelectionChange;

		public bool EnableMultiSelection { set { _multi = value; } }
		internal bool Multi { get { return _multi; } }
		public GridSelectionMode SelectionMode { set { _mode = value; } }
		public int Count { get { return _ranges.Count; } }

		/// <summary>
		/// The bounding block of all selected ranges, or Range.Empty.
		/// </summary>
		public Range GetRange()
		{
			if (_ranges.Count == 0)
				return Range.Empty;
			int r1 = int.MaxValue, c1 = int.MaxValue, r2 = -1, c2 = -1;
			foreach (Range r in _ranges)
			{
				r1 = Math.Min(r1, r.Start.Row);
				c1 = Math.Min(c1, r.Start.Column);
				r2 = Math.Max(r2, r.End.Row);
				c2 = Math.Max(c2, r.End.Column);
			}
			return new Range(r1, c1, r2, c2);
		}

		/// <summary>
		/// Every row holding a selected cell, top to bottom.
		/// </summary>
		public RowInfo[] SelectedRows
		{
			get
			{
				List<RowInfo> rows = new List<RowInfo>();
				for (int i = 0; i < _grid.RowsCount; i++)
				{
					if (RowSelected(i))
						rows.Add(_grid.Rows[i]);
				}
				return rows.ToArray();
			}
		}

		public void Clear()
		{
			if (_ranges.Count == 0)
				return;
			Range old = GetRange();
			_ranges.Clear();
			int rows = _grid.RowsCount, cols = _grid.ColumnsCount;
			Changed(old.Start.Row < rows && old.Start.Column < cols ? new Range(old.Start.Row, old.Start.Column, Math.Min(old.End.Row, rows - 1), Math.Min(old.End.Column, cols - 1)) : Range.Empty);
		}

		internal bool Contains(int row, int col)
		{
			foreach (Range r in _ranges)
			{
				if (r.Contains(row, col))
					return true;
			}
			return false;
		}

		internal bool RowSelected(int row)
		{
			foreach (Range r in _ranges)
			{
				if (row >= r.Start.Row && row <= r.End.Row)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The range a click on the cell selects: the cell, or its whole row in Row mode.
		/// </summary>
		internal Range Of(Position p)
		{
			return _mode == GridSelectionMode.Row ? new Range(p.Row, 0, p.Row, _grid.ColumnsCount - 1) : new Range(p.Row, p.Column, p.Row, p.Column);
		}

		internal void Add(Range range)
		{
			if (!_multi)
				_ranges.Clear();
			Cut(range);
			_ranges.Add(range);
			Changed(range);
		}

		internal void Set(Range range)
		{
			_ranges.Clear();
			Add(range);
		}

		internal void Remove(Range range)
		{
			Cut(range);
			Changed(range);
		}

		/// <summary>
		/// Takes the block b out of every range, keeping the pieces above, below, left and right of it.
		/// </summary>
		private void Cut(Range b)
		{
			List<Range> result = new List<Range>();
			foreach (Range a in _ranges)
			{
				if (!a.Intersects(b))
				{
					result.Add(a);
					continue;
				}
				int r1 = Math.Max(a.Start.Row, b.Start.Row), r2 = Math.Min(a.End.Row, b.End.Row);
				if (a.Start.Row < b.Start.Row)
					result.Add(new Range(a.Start.Row, a.Start.Column, b.Start.Row - 1, a.End.Column));
				if (a.End.Row > b.End.Row)
					result.Add(new Range(b.End.Row + 1, a.Start.Column, a.End.Row, a.End.Column));
				if (a.Start.Column < b.Start.Column)
					result.Add(new Range(r1, a.Start.Column, r2, b.Start.Column - 1));
				if (a.End.Column > b.End.Column)
					result.Add(new Range(r1, b.End.Column + 1, r2, a.End.Column));
			}
			_ranges = result;
		}

		private void Changed(Range range)
		{
			_grid.Invalidate();
			if (SelectionChange != null)
				SelectionChange(_grid, new SelectionChangeEventArgs(range));
		}
	}
}
