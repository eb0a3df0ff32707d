// A small stand-in for the SourceGrid2 grid library, written from the program's callers:
// the owner-drawn grid control. GridVirtual asks GettingCell for a shared cell template per
// position; Grid holds one real cell per position.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.BehaviorModels;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.DataModels;

namespace SourceGrid2
{
	public class GridVirtual : UserControl
	{
		internal enum SelectAction { Add, Replace, Toggle, Extend }

		private RowInfo.RowInfoCollection _rows;
		private ColumnInfo.ColumnInfoCollection _cols = new ColumnInfo.ColumnInfoCollection();
		private SourceGrid2.Selection.SelectionBase _selection;
		private VScrollBar _vs = new VScrollBar();
		private HScrollBar _hs = new HScrollBar();
		private ToolTip _tip = new ToolTip();
		private bool _vShown, _hShown, _redraw = true, _stretchCols, _stretchRows, _tipOn = true;
		private int _fixedRows, _fixedCols, _minHeight = 10, _minWidth = 10, _clicks, _sizingY;
		private GridSpecialKeys _keys = GridSpecialKeys.Default;
		private ContextMenuStyle _menuStyle;
		private RowInfo _focusRow, _sizingRow, _editRow;
		private int _focusCol, _editCol;
		private Position _anchor = Position.Empty, _pressed = Position.Empty, _tipPos = Position.Empty;
		private CellVirtual _editCell;
		private Control _editor;

		public GridVirtual()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
			_rows = new RowInfo.RowInfoCollection(this);
			_selection = new SourceGrid2.Selection.SelectionBase(this);
			BackColor = SystemColors.Window;
			_vs.TabStop = _hs.TabStop = false;
			_vs.Visible = _hs.Visible = false;
			_vs.ValueChanged += Scrolled;
			_hs.ValueChanged += Scrolled;
			Controls.Add(_vs);
			Controls.Add(_hs);
			TabStop = true;
		}

		#region Properties

		/// <summary>
		/// AutoSizeMinHeight, AutoSizeMinWidth, the two AutoStretch flags, GridToolTipActive,
		/// SpecialKeys, Redraw and FixedColumns can only be set in this stub. SourceGrid2 also lets
		/// callers read them.
		/// </summary>
		public int AutoSizeMinHeight { set { _minHeight = value; } }
		public int AutoSizeMinWidth { set { _minWidth = value; } }
		public bool AutoStretchColumnsToFitWidth { set { _stretchCols = value; } }
		public bool AutoStretchRowsToFitHeight { set { _stretchRows = value; } }
		/// <summary>CellContextMenu: a right click first focuses the cell under the mouse.</summary>
		public ContextMenuStyle ContextMenuStyle { set { _menuStyle = value; } }
		/// <summary>No focus frame is drawn; None is the only style.</summary>
		public FocusStyle FocusStyle { set { } }
		public bool GridToolTipActive { set { _tipOn = value; } }
		public GridSpecialKeys SpecialKeys { set { _keys = value; } }

		/// <summary>False suspends painting and layout during bulk updates.</summary>
		public bool Redraw
		{
			set
			{
				_redraw = value;
				AfterLayoutChange();
			}
		}

		public int RowsCount { get { return _rows.Count; } }
		public int ColumnsCount { get { return _cols._list.Count; } }

		public int FixedRows
		{
			get { return _fixedRows; }
			set
			{
				_fixedRows = value;
				AfterLayoutChange();
			}
		}

		public int FixedColumns
		{
			set
			{
				_fixedCols = value;
				AfterLayoutChange();
			}
		}

		public RowInfo.RowInfoCollection Rows { get { return _rows; } }
		public ColumnInfo.ColumnInfoCollection Columns { get { return _cols; } }
		public SourceGrid2.Selection.SelectionBase Selection { get { return _selection; } }
		public Range CompleteRange { get { return RowsCount == 0 || ColumnsCount == 0 ? Range.Empty : new Range(0, 0, RowsCount - 1, ColumnsCount - 1); } }
		public Position FocusCellPosition { get { return FocusRow == null ? Position.Empty : new Position(_focusRow._index, _focusCol); } }
		public RowInfo FocusRow { get { return _focusRow == null || _focusRow._index < 0 ? null : _focusRow; } }

		/// <summary>Raised for every position the grid needs; the handler sets e.Cell.</summary>
		public event PositionEventHandler GettingCell;
		/// <summary>Raised before a cell takes the focus.</summary>
		public event PositionCancelEventHandler CellGotFocus;

		#endregion

		#region Cells and structure

		public virtual ICellVirtual GetCell(int row, int col)
		{
			PositionEventArgs e = new PositionEventArgs(new Position(row, col), null) { _grid = this };
			if (GettingCell != null)
				GettingCell(this, e);
			return e.Cell;
		}

		internal virtual int Span(int row, int col)
		{
			return 1;
		}

		/// <summary>The column where the cell covering (row, col) starts.</summary>
		internal int SpanStart(int row, int col)
		{
			for (int k = 0; k <= col; )
			{
				int s = Math.Max(1, Span(row, k));
				if (k + s > col)
					return k;
				k += s;
			}
			return col;
		}

		public void Redim(int rows, int cols)
		{
			bool shrink = rows < RowsCount || cols < ColumnsCount;
			if (shrink)
				EndEdit(true, false);
			while (_cols._list.Count < cols)
				_cols._list.Add(new ColumnInfo(this));
			_cols._list.RemoveRange(cols, _cols._list.Count - cols);
			_rows.SetColumns(cols);
			_rows.SetCount(rows);
			// cleared once the rows are gone, so the change names only cells that still stand
			if (shrink)
				_selection.Clear();
			AfterLayoutChange();
		}

		internal void BeforeRowsChange()
		{
			EndEdit(true, false);
			_selection.Clear();
		}

		internal void AfterLayoutChange()
		{
			if (_rows == null || !_redraw)
				return;
			UpdateScrollBars();
			Invalidate();
		}

		/// <summary>
		/// The whole control is repainted here whatever range is passed. SourceGrid2 repaints only
		/// the area that the range covers.
		/// </summary>
		public void InvalidateRange(Range range)
		{
			Invalidate();
		}

		/// <summary>Sizes the columns that allow it to their widest text, then stretches if asked to.</summary>
		public void AutoSizeView(bool useAllColumns)
		{
			for (int c = 0; c < ColumnsCount; c++)
			{
				if (_cols[c]._mode == SourceGrid2.AutoSizeMode.None)
					continue;
				int w = _minWidth;
				for (int r = 0; r < RowsCount; r++)
				{
					CellVirtual cell = SpanStart(r, c) == c && Span(r, c) == 1 ? GetCell(r, c) as CellVirtual : null;
					if (cell != null)
						w = Math.Max(w, cell._visual.Measure(cell.GetDisplayText(new Position(r, c)), Font));
				}
				_cols[c]._width = w;
			}
			if (_stretchCols)
				StretchColumnsToFitWidth();
			AfterLayoutChange();
		}

		/// <summary>Shares the spare width among the columns that allow autosize, in proportion to their widths.</summary>
		public void StretchColumnsToFitWidth()
		{
			int avail = ClientSize.Width - (TotalHeight() > ClientSize.Height ? SystemInformation.VerticalScrollBarWidth : 0);
			int total = 0, flex = 0, given = 0, last = -1;
			foreach (ColumnInfo ci in _cols._list)
			{
				total += ci._width;
				flex += ci._mode == SourceGrid2.AutoSizeMode.None ? 0 : ci._width;
			}
			for (int c = 0; c < ColumnsCount && avail > total && flex > 0; c++)
			{
				ColumnInfo ci = _cols[c];
				if (ci._mode == SourceGrid2.AutoSizeMode.None || ci._width == 0)
					continue;
				int add = (avail - total) * ci._width / flex;
				given += add;
				ci._width += add;
				last = c;
			}
			if (last >= 0)
				_cols[last]._width += avail - total - given;
			AfterLayoutChange();
		}

		#endregion

		#region Layout and painting

		private int TotalHeight()
		{
			int h = 0;
			for (int r = 0; r < RowsCount; r++)
				h += _rows[r]._height;
			return h;
		}

		private int FixedHeight()
		{
			int h = 0;
			for (int r = 0; r < Math.Min(_fixedRows, RowsCount); r++)
				h += _rows[r]._height;
			return h;
		}

		private int ColumnsWidth(int from, int to)
		{
			int w = 0;
			for (int c = from; c < Math.Min(to, ColumnsCount); c++)
				w += _cols[c]._width;
			return w;
		}

		private int ViewWidth { get { return ClientSize.Width - (_vShown ? _vs.Width : 0); } }
		private int ViewHeight { get { return ClientSize.Height - (_hShown ? _hs.Height : 0); } }
		private int MaxTop { get { return _vs.Maximum - _vs.LargeChange + 1; } }

		private void UpdateScrollBars()
		{
			int w = ClientSize.Width, h = ClientSize.Height, tw = ColumnsWidth(0, ColumnsCount), th = TotalHeight();
			int sw = SystemInformation.VerticalScrollBarWidth, sh = SystemInformation.HorizontalScrollBarHeight;
			_vShown = th > h;
			_hShown = tw > w - (_vShown ? sw : 0);
			_vShown = _vShown || (_hShown && th > h - sh);
			int vw = w - (_vShown ? sw : 0), vh = h - (_hShown ? sh : 0);
			_vs.SetBounds(vw, 0, sw, Math.Max(0, vh));
			_hs.SetBounds(0, vh, Math.Max(0, vw), sh);
			_vs.Visible = _vShown;
			_hs.Visible = _hShown;
			// The vertical bar counts scrollable rows; top is how many can be scrolled away.
			int n = Math.Max(0, RowsCount - _fixedRows), room = vh - FixedHeight(), top = n, used = 0;
			while (top > 0 && used + _rows[_fixedRows + top - 1]._height <= room)
				used += _rows[_fixedRows + --top]._height;
			SetBar(_vs, _vShown ? n : 0, _vShown ? top : 0, 1);
			int fw = ColumnsWidth(0, _fixedCols);
			SetBar(_hs, _hShown ? tw - fw : 0, _hShown ? tw - vw : 0, 20);
		}

		private static void SetBar(ScrollBar bar, int size, int max, int small)
		{
			int large = Math.Max(1, size - max);
			bar.Minimum = 0;
			bar.Maximum = Math.Max(0, max + large - 1);
			bar.LargeChange = large;
			bar.SmallChange = small;
			bar.Value = Math.Min(bar.Value, Math.Max(0, max));
		}

		private void Scrolled(object sender, EventArgs e)
		{
			EndEdit(false, true);
			Invalidate();
		}

		/// <summary>The rows on screen and their tops: the fixed rows, then the scrolled ones.</summary>
		private List<KeyValuePair<int, int>> VisibleRows()
		{
			List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>();
			for (int r = 0, y = 0; r < RowsCount && y < ViewHeight; r++)
			{
				if (r == _fixedRows)
					r += _vs.Value;
				if (r >= RowsCount)
					break;
				list.Add(new KeyValuePair<int, int>(r, y));
				y += _rows[r]._height;
			}
			return list;
		}

		private int[] ColumnLefts()
		{
			int[] x = new int[ColumnsCount + 1];
			for (int c = 0; c < ColumnsCount; c++)
				x[c + 1] = x[c] + _cols[c]._width;
			for (int c = _fixedCols; c <= ColumnsCount; c++)
				x[c] -= _hs.Value;
			return x;
		}

		private Position HitTest(Point pt)
		{
			if (pt.X < 0 || pt.Y < 0 || pt.X >= ViewWidth || pt.Y >= ViewHeight)
				return Position.Empty;
			int row = -1, col = -1, fw = ColumnsWidth(0, _fixedCols);
			foreach (KeyValuePair<int, int> r in VisibleRows())
			{
				if (pt.Y >= r.Value && pt.Y < r.Value + _rows[r.Key]._height)
					row = r.Key;
			}
			int[] x = ColumnLefts();
			for (int c = 0; c < ColumnsCount; c++)
			{
				if (pt.X >= x[c] && pt.X < x[c + 1] && (c < _fixedCols || pt.X >= fw))
					col = c;
			}
			return row < 0 || col < 0 ? Position.Empty : new Position(row, SpanStart(row, col));
		}

		private Rectangle CellRect(Position p)
		{
			int y = -1000;
			foreach (KeyValuePair<int, int> r in VisibleRows())
			{
				if (r.Key == p.Row)
					y = r.Value;
			}
			return new Rectangle(ColumnLefts()[p.Column], y, ColumnsWidth(p.Column, p.Column + Math.Max(1, Span(p.Row, p.Column))), _rows[p.Row]._height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!_redraw)
				return;
			Graphics g = e.Graphics;
			int[] x = ColumnLefts();
			int fw = Math.Min(ColumnsWidth(0, _fixedCols), ViewWidth);
			foreach (KeyValuePair<int, int> r in VisibleRows())
			{
				int h = _rows[r.Key]._height;
				// Scrolled columns first, clipped so they never run under the fixed ones.
				g.SetClip(new Rectangle(fw, r.Value, ViewWidth - fw, h));
				DrawRow(g, r.Key, r.Value, x, false);
				g.SetClip(new Rectangle(0, r.Value, fw, h));
				DrawRow(g, r.Key, r.Value, x, true);
			}
			g.ResetClip();
		}

		private void DrawRow(Graphics g, int row, int y, int[] x, bool fixedPart)
		{
			for (int c = 0; c < ColumnsCount; )
			{
				int span = Math.Max(1, Math.Min(Span(row, c), ColumnsCount - c));
				Rectangle rc = new Rectangle(x[c], y, ColumnsWidth(c, c + span), _rows[row]._height);
				CellVirtual cell = (c < _fixedCols) == fixedPart && rc.Width > 0 && rc.Right > 0 && rc.Left < ViewWidth ? GetCell(row, c) as CellVirtual : null;
				if (cell != null)
				{
					Position p = new Position(row, c);
					bool pressed = _pressed == p && BehaviorModelCollection.Find<BehaviorModels.Button>(cell.Behaviors) != null;
					cell._visual.Draw(g, rc, cell.GetDisplayText(p), Font, _selection.Contains(row, c), pressed);
				}
				c += span;
			}
		}

		private void EnsureVisible(Position p)
		{
			if (p.Row >= _fixedRows && _vShown)
			{
				int off = p.Row - _fixedRows, room = ViewHeight - FixedHeight(), used = 0, top = p.Row;
				while (top >= _fixedRows && used + _rows[top]._height <= room)
					used += _rows[top--]._height;
				int value = Math.Max(Math.Min(_vs.Value, off), Math.Min(top + 1 - _fixedRows, off));
				_vs.Value = Math.Max(0, Math.Min(value, MaxTop));
			}
			if (p.Column >= _fixedCols && _hShown)
			{
				int left = ColumnsWidth(_fixedCols, p.Column), w = _cols[p.Column]._width, room = ViewWidth - ColumnsWidth(0, _fixedCols);
				int value = left < _hs.Value ? left : left + w > _hs.Value + room ? left + w - room : _hs.Value;
				_hs.Value = Math.Max(0, Math.Min(value, _hs.Maximum - _hs.LargeChange + 1));
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (_rows == null)
				return;
			if (_stretchCols)
				StretchColumnsToFitWidth();
			int spare = ClientSize.Height - TotalHeight();
			for (int r = 0; _stretchRows && spare > 0 && r < RowsCount; r++)
				_rows[r]._height += spare / RowsCount;
			AfterLayoutChange();
		}

		#endregion

		#region Focus and selection

		private bool CanFocus(Position p)
		{
			CellVirtual cell = p.Row < 0 || p.Row >= RowsCount || p.Column < 0 || p.Column >= ColumnsCount ? null : GetCell(p.Row, p.Column) as CellVirtual;
			return cell != null && BehaviorModelCollection.Find<Unselectable>(cell.Behaviors) == null;
		}

		public bool SetFocusCell(Position position)
		{
			return SetFocusCell(position, true);
		}

		public bool SetFocusCell(Position position, bool deselectOtherCells)
		{
			return FocusCell(position, deselectOtherCells ? SelectAction.Replace : SelectAction.Add);
		}

		/// <summary>
		/// Moves the focus to p (CellGotFocus may refuse it), updates the selection as asked, then
		/// tells the cell and its behaviours and opens the editor if the cell edits on focus.
		/// </summary>
		internal bool FocusCell(Position p, SelectAction action)
		{
			if (!CanFocus(p))
				return false;
			CellVirtual cell = (CellVirtual)GetCell(p.Row, p.Column);
			bool moved = p != FocusCellPosition;
			if (moved)
			{
				PositionCancelEventArgs e = new PositionCancelEventArgs(p, cell) { _grid = this };
				if (CellGotFocus != null)
					CellGotFocus(this, e);
				if (e.Cancel)
					return false;
				EndEdit(false, false);
				_focusRow = _rows[p.Row];
				_focusCol = p.Column;
			}
			Range one = _selection.Of(p);
			if (action == SelectAction.Extend && _anchor.Row >= 0 && _anchor.Row < RowsCount)
			{
				Range a = _selection.Of(_anchor);
				_selection.Set(new Range(Math.Min(a.Start.Row, one.Start.Row), Math.Min(a.Start.Column, one.Start.Column), Math.Max(a.End.Row, one.End.Row), Math.Max(a.End.Column, one.End.Column)));
			}
			else if (action == SelectAction.Add)
				_selection.Add(one);
			else if (action == SelectAction.Toggle && _selection.Contains(p.Row, p.Column))
				_selection.Remove(one);
			else if (action == SelectAction.Toggle)
				_selection.Add(one);
			else
				_selection.Set(one);
			if (action != SelectAction.Extend)
				_anchor = p;
			if (moved)
			{
				EnsureVisible(p);
				cell.OnFocusEntered(new PositionEventArgs(p, cell) { _grid = this });
				if (FocusCellPosition == p)
					TryEdit(p, EditableMode.Focus, null);
			}
			Invalidate();
			return true;
		}

		#endregion

		#region Mouse and keys

		private RowInfo ResizingRowAt(Point pt)
		{
			Position p = HitTest(new Point(pt.X, pt.Y - 3));
			if (p == Position.Empty || Math.Abs(CellRect(p).Bottom - pt.Y) > 2)
				return null;
			CellVirtual cell = GetCell(p.Row, p.Column) as CellVirtual;
			Resize resize = cell == null ? null : BehaviorModelCollection.Find<Resize>(cell.Behaviors);
			return resize != null && resize._mode == CellResizeMode.Height ? _rows[p.Row] : null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			EndEdit(false, false);
			Focus();
			_clicks = e.Clicks;
			_sizingRow = e.Button == MouseButtons.Left ? ResizingRowAt(e.Location) : null;
			Position p = HitTest(e.Location);
			if (_sizingRow != null)
				_sizingY = e.Y - _sizingRow._height;
			else if (p == Position.Empty)
				return;
			else if (e.Button == MouseButtons.Right)
			{
				if (_menuStyle == ContextMenuStyle.CellContextMenu && !_selection.Contains(p.Row, p.Column))
					FocusCell(p, SelectAction.Replace);
			}
			else if (e.Button == MouseButtons.Left)
			{
				_pressed = p;
				bool multi = _selection.Multi;
				if (multi && (ModifierKeys & Keys.Shift) != 0 && (_keys & GridSpecialKeys.Shift) != 0)
					FocusCell(p, SelectAction.Extend);
				else if (multi && (ModifierKeys & Keys.Control) != 0 && (_keys & GridSpecialKeys.Control) != 0)
					FocusCell(p, SelectAction.Toggle);
				else
					FocusCell(p, SelectAction.Replace);
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Position p = _pressed;
			_pressed = Position.Empty;
			_sizingRow = null;
			if (p == Position.Empty)
				return;
			Invalidate();
			CellVirtual cell = GetCell(p.Row, p.Column) as CellVirtual;
			if (_clicks != 1 || HitTest(e.Location) != p || cell == null)
				return;
			cell.OnClick(new PositionEventArgs(p, cell) { _grid = this });
			if (FocusCellPosition == p)
				TryEdit(p, EditableMode.SingleClick, null);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			Position p = HitTest(e.Location);
			CellVirtual cell = p == Position.Empty || e.Button != MouseButtons.Left ? null : GetCell(p.Row, p.Column) as CellVirtual;
			if (cell == null)
				return;
			cell.OnDoubleClick(new PositionEventArgs(p, cell) { _grid = this });
			if (FocusCellPosition == p)
				TryEdit(p, EditableMode.DoubleClick, null);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_sizingRow != null)
			{
				_sizingRow._height = Math.Max(_minHeight, e.Y - _sizingY);
				AfterLayoutChange();
				return;
			}
			Position p = HitTest(e.Location);
			CellVirtual cell = p == Position.Empty ? null : GetCell(p.Row, p.Column) as CellVirtual;
			Cursor = ResizingRowAt(e.Location) != null ? Cursors.HSplit : cell is Cells.Virtual.Link || cell is Cells.Real.Link ? Cursors.Hand : Cursors.Default;
			if (p != _tipPos)
			{
				_tipPos = p;
				_tip.Hide(this);
				if (_tipOn && cell != null && !string.IsNullOrEmpty(cell.ToolTip) && TopLevelControl != null)
					_tip.Show(cell.ToolTip, this, e.X, e.Y + 20, 5000);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_tipPos = Position.Empty;
			_tip.Hide(this);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (_vShown)
				_vs.Value = Math.Max(0, Math.Min(MaxTop, _vs.Value - Math.Sign(e.Delta) * 3));
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
				case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: case Keys.Enter: case Keys.Escape:
					return true;
				case Keys.Tab:
					return (_keys & GridSpecialKeys.Tab) != 0 && (keyData & (Keys.Control | Keys.Alt)) == 0;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// The focused cell and its behaviours see the key first; then the grid moves the focus with
		/// the keys SpecialKeys allows, or opens the editor on F2.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			Position p = FocusCellPosition;
			CellVirtual cell = p == Position.Empty ? null : GetCell(p.Row, p.Column) as CellVirtual;
			if (cell != null)
				cell.OnKeyDown(new PositionKeyEventArgs(p, cell, e) { _grid = this });
			if (e.Handled || p == Position.Empty || p != FocusCellPosition)
				return;
			if (e.KeyCode == Keys.F2)
			{
				TryEdit(p, EditableMode.F2Key, null);
				return;
			}
			bool arrows = (_keys & GridSpecialKeys.Arrows) != 0, pages = (_keys & GridSpecialKeys.PageDownUp) != 0;
			int dr = 0, dc = 0, page = Math.Max(1, _vs.LargeChange);
			switch (e.KeyCode)
			{
				case Keys.Up: dr = arrows ? -1 : 0; break;
				case Keys.Down: dr = arrows ? 1 : 0; break;
				case Keys.Left: dc = arrows ? -1 : 0; break;
				case Keys.Right: dc = arrows ? 1 : 0; break;
				case Keys.PageUp: dr = pages ? -page : 0; break;
				case Keys.PageDown: dr = pages ? page : 0; break;
				case Keys.Tab: dc = (_keys & GridSpecialKeys.Tab) != 0 ? (e.Shift ? -1 : 1) : 0; break;
			}
			if (dr == 0 && dc == 0)
				return;
			e.Handled = true;
			SelectAction action = e.Shift && e.KeyCode != Keys.Tab && _selection.Multi && (_keys & GridSpecialKeys.Shift) != 0 ? SelectAction.Extend : SelectAction.Replace;
			if (dr != 0)
			{
				// Nearest focusable row from the target back towards the current one.
				for (int r = Math.Max(0, Math.Min(RowsCount - 1, p.Row + dr)); r != p.Row; r -= Math.Sign(dr))
				{
					if (FocusCell(new Position(r, p.Column), action))
						return;
				}
			}
			for (int c = p.Column; dc != 0; )
			{
				c = dc > 0 ? c + Math.Max(1, Span(p.Row, c)) : c > 0 ? SpanStart(p.Row, c - 1) : -1;
				if (c < 0 || c >= ColumnsCount || FocusCell(new Position(p.Row, c), action))
					return;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			Position p = FocusCellPosition;
			if (p != Position.Empty && !char.IsControl(e.KeyChar) && TryEdit(p, EditableMode.AnyKey, e.KeyChar.ToString()))
				e.Handled = true;
		}

		#endregion

		#region Editing

		internal bool IsEditing(CellVirtual cell, Position? p)
		{
			return _editor != null && _editCell == cell && (p == null || p.Value == new Position(_editRow._index, _editCol));
		}

		/// <summary>
		/// Opens the cell's editor when its data model allows editing by this trigger and
		/// OnEditStarting lets it; text replaces the value shown when given (a typed key).
		/// </summary>
		private bool TryEdit(Position p, EditableMode trigger, string text)
		{
			CellVirtual cell = GetCell(p.Row, p.Column) as CellVirtual;
			EditorTextBox model = cell == null ? null : cell.DataModel as EditorTextBox;
			if (model == null || !model._enabled || (model._mode & trigger) == 0 || _editor != null)
				return false;
			PositionCancelEventArgs e = new PositionCancelEventArgs(p, cell) { _grid = this, Cancel = true };
			cell.OnEditStarting(e);
			if (e.Cancel)
				return false;
			EnsureVisible(p);
			Control editor = model.CreateEditor();
			editor.Font = cell._visual._font ?? Font;
			model.SetText(editor, text ?? model.Format(cell.GetValue(p)));
			editor.Bounds = CellRect(p);
			editor.PreviewKeyDown += delegate(object s, PreviewKeyDownEventArgs a) { a.IsInputKey |= a.KeyCode == Keys.Enter || a.KeyCode == Keys.Escape; };
			editor.KeyDown += EditorKeyDown;
			editor.Leave += EditorLeave;
			_editor = editor;
			_editCell = cell;
			_editRow = _rows[p.Row];
			_editCol = p.Column;
			Controls.Add(editor);
			editor.Focus();
			TextBox box = editor as TextBox;
			if (box != null && text != null)
				box.Select(box.TextLength, 0);
			else if (box != null)
				box.SelectAll();
			return true;
		}

		private void EditorKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				e.Handled = e.SuppressKeyPress = true;
				EndEdit(e.KeyCode == Keys.Escape, true);
			}
		}

		private void EditorLeave(object sender, EventArgs e)
		{
			EndEdit(false, false);
		}

		/// <summary>
		/// Closes the editor. Unless cancelled, a valid text is stored with SetValue and OnEditEnded
		/// follows; an invalid one is dropped.
		/// </summary>
		internal bool EndEdit(bool cancel, bool refocus)
		{
			if (_editor == null)
				return true;
			Control editor = _editor;
			CellVirtual cell = _editCell;
			Position p = new Position(_editRow._index, _editCol);
			object value = null;
			bool ok = !cancel && p.Row >= 0 && ((EditorTextBox)cell.DataModel).TryParse(editor.Text, out value);
			_editor = null;
			_editCell = null;
			editor.Leave -= EditorLeave;
			Controls.Remove(editor);
			editor.Dispose();
			if (refocus)
				Focus();
			if (ok)
			{
				cell.SetValue(p, value);
				cell.OnEditEnded(new PositionCancelEventArgs(p, cell) { _grid = this });
			}
			Invalidate();
			return ok || cancel;
		}

		#endregion
	}

	/// <summary>
	/// The grid of real cells: this[row, col] holds a cell; ColumnSpan merges cells to the right.
	/// </summary>
	public class Grid : GridVirtual
	{
		public ICell this[int row, int col]
		{
			get { return Rows[row]._cells[col]; }
			set
			{
				Rows[row]._cells[col] = value;
				if (value != null)
					value.BindToGrid(this, new Position(row, col));
				Invalidate();
			}
		}

		public new int RowsCount
		{
			get { return base.RowsCount; }
			set { Redim(value, ColumnsCount); }
		}

		public new int ColumnsCount
		{
			get { return base.ColumnsCount; }
			set { Redim(RowsCount, value); }
		}

		/// <summary>The grid never sorts, so there is no custom sort to switch.</summary>
		public bool CustomSort { set { } }

		public void RemoveCell(int row, int col)
		{
			this[row, col] = null;
		}

		public override ICellVirtual GetCell(int row, int col)
		{
			return this[row, SpanStart(row, col)];
		}

		/// <summary>
		/// Only ColumnSpan is read, so cells merge only to the right in this stub. SourceGrid2's
		/// real cells can also span rows with RowSpan, which this layout never does.
		/// </summary>
		internal override int Span(int row, int col)
		{
			ICell cell = Rows[row]._cells[col];
			return cell == null ? 1 : cell.ColumnSpan;
		}
	}
}
