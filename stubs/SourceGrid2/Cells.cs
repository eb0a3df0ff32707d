// A small stand-in for the SourceGrid2 grid library, written from the program's callers:
// the cells. Virtual cells are shared templates asked for their value per position; real cells
// hold their own value at one place of a Grid.
using System;
using System.Collections;
using System.Drawing;
using SourceGrid2.BehaviorModels;
using SourceGrid2.DataModels;
using SourceGrid2.VisualModels;

namespace SourceGrid2.Cells
{
	public interface ICellVirtual
	{
		void SetValue(Position position, object value);
		string GetDisplayText(Position position);
		bool IsEditing(Position position);
		bool EndEdit(bool cancel);
		IVisualModel VisualModel { set; }
		IDataModel DataModel { get; }
		BehaviorModelCollection Behaviors { get; }
	}

	public interface ICell : ICellVirtual
	{
		void BindToGrid(Grid grid, Position position);
		int ColumnSpan { get; set; }
		object Value { get; set; }
		string DisplayText { get; }
		string ToolTipText { set; }
		bool Select { set; }
	}
}

namespace SourceGrid2.Cells.Virtual
{
	public abstract class CellVirtual : ICellVirtual
	{
		internal Common _visual = Common.Default;
		private BehaviorModelCollection _behaviors = new BehaviorModelCollection();

		public GridVirtual Grid { get; internal set; }
		public BehaviorModelCollection Behaviors { get { return _behaviors; } }
		public IDataModel DataModel { get; set; }

		public abstract object GetValue(Position position);
		public abstract void SetValue(Position position, object value);

		public virtual void BindToGrid(GridVirtual grid)
		{
			Grid = grid;
		}

		public virtual IVisualModel VisualModel
		{
			set
			{
				_visual = (Common)value;
				Invalidate();
			}
		}

		public virtual bool EnableEdit { set { if (DataModel != null) DataModel.EnableEdit = value; } }
		public virtual EditableMode EditableMode { set { if (DataModel != null) DataModel.EditableMode = value; } }

		// These change one property of a copy of the current visual model.
		public Font Font { set { Common m = (Common)_visual.Clone(false); m.Font = value; VisualModel = m; } }
		public Color ForeColor { set { Common m = (Common)_visual.Clone(false); m.ForeColor = value; VisualModel = m; } }
		public ContentAlignment TextAlignment { set { Common m = (Common)_visual.Clone(false); m.TextAlignment = value; VisualModel = m; } }

		public virtual string GetDisplayText(Position position)
		{
			EditorTextBox editor = DataModel as EditorTextBox;
			object v = GetValue(position);
			return editor != null ? editor.Format(v) : v == null ? string.Empty : v.ToString();
		}

		public bool IsEditing(Position position)
		{
			return Grid != null && Grid.IsEditing(this, position);
		}

		/// <summary>
		/// Closes this cell's open editor: false commits the text, true throws it away.
		/// </summary>
		public bool EndEdit(bool cancel)
		{
			return Grid == null || !Grid.IsEditing(this, null) || Grid.EndEdit(cancel, true);
		}

		public virtual void OnClick(PositionEventArgs e) { foreach (IBehaviorModel b in _behaviors.ToArray()) b.OnClick(e); }
		public virtual void OnDoubleClick(PositionEventArgs e) { foreach (IBehaviorModel b in _behaviors.ToArray()) b.OnDoubleClick(e); }
		public virtual void OnKeyDown(PositionKeyEventArgs e) { foreach (IBehaviorModel b in _behaviors.ToArray()) b.OnKeyDown(e); }
		public virtual void OnEditEnded(PositionCancelEventArgs e) { foreach (IBehaviorModel b in _behaviors.ToArray()) b.OnEditEnded(e); }
		public virtual void OnFocusEntered(PositionEventArgs e) { foreach (IBehaviorModel b in _behaviors.ToArray()) b.OnFocusEntered(e); }

		/// <summary>
		/// The grid asks with Cancel set; this base lets the edit start unless a behaviour cancels it,
		/// so an override that skips the base keeps the editor closed.
		/// </summary>
		public virtual void OnEditStarting(PositionCancelEventArgs e)
		{
			e.Cancel = false;
			foreach (IBehaviorModel b in _behaviors.ToArray())
				b.OnEditStarting(e);
		}

		protected virtual void OnValueChanged(PositionEventArgs e)
		{
			Invalidate();
		}

		internal void Invalidate()
		{
			if (Grid != null)
				Grid.Invalidate();
		}

		internal virtual string ToolTip { get { return null; } }
	}

	public abstract class ColumnHeader : CellVirtual
	{
		public ColumnHeader()
		{
			_visual = new Header(true);
		}

		public virtual SortStatus GetSortStatus(Position position)
		{
			return new SortStatus(GridSortMode.None, false);
		}

		public virtual void SetSortMode(Position position, GridSortMode mode)
		{
		}
	}

	public abstract class RowHeader : CellVirtual
	{
		public RowHeader()
		{
			_visual = Header.RowHeader;
		}
	}

	/// <summary>
	/// Drawn as a hyperlink with the hand cursor; a click calls OnClick.
	/// </summary>
	public abstract class Link : CellVirtual
	{
		public Link()
		{
			_visual = Common.LinkStyle;
		}
	}
}

namespace SourceGrid2.Cells.Real
{
	/// <summary>
	/// A cell holding its own value at one place of a Grid.
	/// </summary>
	public class Cell : Virtual.CellVirtual, ICell
	{
		private object _value;
		private int _span = 1;
		internal RowInfo _row;
		internal int _col;

		public Cell(object value)
		{
			_value = value;
		}

		public Cell(object value, Type type) : this(value)
		{
			DataModel = Utility.CreateDataModel(type);
		}

		public Cell(object value, IDataModel dataModel) : this(value)
		{
			DataModel = dataModel;
		}

		public Cell(object value, IDataModel dataModel, IVisualModel visualModel) : this(value, dataModel)
		{
			if (visualModel != null)
				_visual = (Common)visualModel;
		}

		public object Value
		{
			get { return _value; }
			set
			{
				_value = value;
				Invalidate();
			}
		}

		public string DisplayText { get { return GetDisplayText(Position); } }
		public string ToolTipText { internal get; set; }
		internal override string ToolTip { get { return ToolTipText; } }

		/// <summary>
		/// The number of columns the cell covers to its right.
		/// </summary>
		public int ColumnSpan
		{
			get { return _span; }
			set
			{
				_span = value;
				Invalidate();
			}
		}

		public bool Select
		{
			set
			{
				if (Grid == null || Position == Position.Empty)
					return;
				Range r = Grid.Selection.Of(Position);
				if (value)
					Grid.Selection.Add(r);
				else
					Grid.Selection.Remove(r);
			}
		}

		internal Position Position { get { return _row == null || _row._index < 0 ? Position.Empty : new Position(_row._index, _col); } }

		public void BindToGrid(Grid grid, Position position)
		{
			Grid = grid;
			_row = grid.Rows[position.Row];
			_col = position.Column;
		}

		public override object GetValue(Position position)
		{
			return _value;
		}

		public override void SetValue(Position position, object value)
		{
			_value = value;
			OnValueChanged(new PositionEventArgs(position, this));
		}

		public override string ToString()
		{
			return DisplayText;
		}
	}

	public class Header : Cell
	{
		public Header(object value, IVisualModel visualModel, IBehaviorModel behavior) : base(value)
		{
			_visual = (Common)visualModel ?? new VisualModels.Header(true);
			if (behavior != null)
				Behaviors.Add(behavior);
		}
	}

	/// <summary>
	/// A hyperlink cell; a click raises Click.
	/// </summary>
	public class Link : Cell
	{
		public Link(object value) : base(value)
		{
			_visual = Common.LinkStyle;
		}

		public event PositionEventHandler Click;

		public override void OnClick(PositionEventArgs e)
		{
			base.OnClick(e);
			if (Click != null)
				Click(this, e);
		}
	}

	/// <summary>
	/// A cell edited with a drop-down list of standard values.
	/// </summary>
	public class ComboBox : Cell
	{
		public ComboBox(object value, Type type, ICollection standardValues, bool limitToValuesList) : base(value)
		{
			DataModel = new EditorComboBox(type, standardValues, limitToValuesList);
		}
	}
}
