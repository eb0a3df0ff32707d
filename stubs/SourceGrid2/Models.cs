// A small stand-in for the SourceGrid2 grid library, written from the program's callers:
// behaviour models (event handlers shared by cells), visual models (how a cell looks) and data
// models (the in-place editors).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SourceGrid2.BehaviorModels
{
	/// <summary>
	/// Handlers the grid calls for every cell the behaviour is attached to.
	/// </summary>
	public interface IBehaviorModel
	{
		void OnClick(PositionEventArgs e);
		void OnDoubleClick(PositionEventArgs e);
		void OnKeyDown(PositionKeyEventArgs e);
		void OnEditStarting(PositionCancelEventArgs e);
		void OnEditEnded(PositionCancelEventArgs e);
		void OnFocusEntered(PositionEventArgs e);
	}

	public class BehaviorModelCollection : IEnumerable
	{
		private List<IBehaviorModel> _list = new List<IBehaviorModel>();

		public void Add(IBehaviorModel behavior)
		{
			_list.Add(behavior);
		}

		internal IBehaviorModel[] ToArray() { return _list.ToArray(); }
		public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }

		/// <summary>
		/// The first behaviour of type T attached, directly or inside a group, or null.
		/// </summary>
		internal static T Find<T>(IEnumerable behaviors) where T : class
		{
			foreach (IBehaviorModel b in behaviors)
			{
				BehaviorModelGroup g = b as BehaviorModelGroup;
				T found = b as T ?? (g != null ? Find<T>(g._subModels) : null);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>
	/// A behaviour made of other behaviours; each handler forwards to them.
	/// </summary>
	public class BehaviorModelGroup : IBehaviorModel
	{
		internal List<IBehaviorModel> _subModels = new List<IBehaviorModel>();

		public BehaviorModelGroup()
		{
		}

		internal void AddSub(params IBehaviorModel[] models)
		{
			foreach (IBehaviorModel m in models)
			{
				if (m != null)
					_subModels.Add(m);
			}
		}

		public virtual void OnClick(PositionEventArgs e) { foreach (IBehaviorModel m in _subModels) m.OnClick(e); }
		public virtual void OnDoubleClick(PositionEventArgs e) { foreach (IBehaviorModel m in _subModels) m.OnDoubleClick(e); }
		public virtual void OnKeyDown(PositionKeyEventArgs e) { foreach (IBehaviorModel m in _subModels) m.OnKeyDown(e); }
		public virtual void OnEditStarting(PositionCancelEventArgs e) { foreach (IBehaviorModel m in _subModels) m.OnEditStarting(e); }
		public virtual void OnEditEnded(PositionCancelEventArgs e) { foreach (IBehaviorModel m in _subModels) m.OnEditEnded(e); }
		public virtual void OnFocusEntered(PositionEventArgs e) { foreach (IBehaviorModel m in _subModels) m.OnFocusEntered(e); }
	}

	/// <summary>
	/// The cell is drawn pressed while the left button is down on it.
	/// </summary>
	public class Button : BehaviorModelGroup
	{
		public static readonly Button Default = new Button();
	}

	/// <summary>
	/// Whether the cell may be resized by mouse; Height lets the row height be dragged at the cell's
	/// bottom edge, None and Fixed forbid it.
	/// </summary>
	public class Resize : BehaviorModelGroup
	{
		internal CellResizeMode _mode;

		public Resize(CellResizeMode mode)
		{
			_mode = mode;
		}
	}

	/// <summary>
	/// The cell can take neither the focus nor the selection.
	/// </summary>
	public class Unselectable : BehaviorModelGroup
	{
		public static readonly Unselectable Default = new Unselectable();
	}

	public class ColumnHeader : BehaviorModelGroup
	{
		public ColumnHeader(bool allowSort, IComparer ascending, IComparer descending, Resize resize, Button button, Unselectable unselectable)
		{
			AddSub(resize, button, unselectable);
		}
	}

	public class RowHeader : BehaviorModelGroup
	{
		public RowHeader(Resize resize, Button button, Unselectable unselectable)
		{
			AddSub(resize, button, unselectable);
		}
	}
}

namespace SourceGrid2.VisualModels
{
	public interface IVisualModel
	{
	}

	/// <summary>
	/// Colours, font and alignment of a cell; one instance is usually shared by many cells.
	/// </summary>
	public class Common : IVisualModel
	{
		public static readonly Common LinkStyle = new Common(true) { ForeColor = Color.Blue, Font = new Font(Control.DefaultFont, FontStyle.Underline) };
		internal static readonly Common Default = new Common(true);

		internal Color _back = SystemColors.Window, _fore = SystemColors.ControlText;
		internal Font _font;
		internal ContentAlignment _align = ContentAlignment.MiddleLeft;

		public Common()
		{
		}

		public Common(bool readOnly)
		{
		}

		public Common(Common source, bool readOnly)
		{
			_back = source._back;
			_fore = source._fore;
			_font = source._font;
			_align = source._align;
		}

		public Color BackColor { set { _back = value; } }
		public Color ForeColor { set { _fore = value; } }
		public Font Font { set { _font = value; } }
		public ContentAlignment TextAlignment { set { _align = value; } }

		public object Clone() { return Clone(false); }
		public virtual object Clone(bool readOnly) { return new Common(this, readOnly); }

		internal virtual void Draw(Graphics g, Rectangle r, string text, Font gridFont, bool selected, bool pressed)
		{
			using (Brush b = new SolidBrush(_back))
				g.FillRectangle(b, r);
			if (selected)
			{
				using (Brush b = new SolidBrush(Color.FromArgb(90, SystemColors.Highlight)))
					g.FillRectangle(b, r);
			}
			g.DrawLine(Pens.LightGray, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			g.DrawLine(Pens.LightGray, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
			DrawText(g, r, text, gridFont);
		}

		internal void DrawText(Graphics g, Rectangle r, string text, Font gridFont)
		{
			int a = (int)_align;
			TextFormatFlags f = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
				| ((a & 0x444) != 0 ? TextFormatFlags.Right : (a & 0x222) != 0 ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left)
				| (a < 0x10 ? TextFormatFlags.Top : a >= 0x100 ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter);
			r.Inflate(-2, 0);
			TextRenderer.DrawText(g, text, _font ?? gridFont, r, _fore, f);
		}

		internal int Measure(string text, Font gridFont)
		{
			return TextRenderer.MeasureText(text, _font ?? gridFont).Width + 8;
		}
	}

	/// <summary>
	/// A raised header look; drawn sunken while pressed.
	/// </summary>
	public class Header : Common
	{
		public static readonly Header RowHeader = new Header(true) { TextAlignment = ContentAlignment.MiddleCenter };

		public Header(bool readOnly) : base(readOnly)
		{
			_back = SystemColors.Control;
		}

		private Header(Header source, bool readOnly) : base(source, readOnly)
		{
		}

		public override object Clone(bool readOnly) { return new Header(this, readOnly); }

		internal override void Draw(Graphics g, Rectangle r, string text, Font gridFont, bool selected, bool pressed)
		{
			using (Brush b = new SolidBrush(_back))
				g.FillRectangle(b, r);
			ControlPaint.DrawBorder3D(g, r, pressed ? Border3DStyle.SunkenOuter : Border3DStyle.Raised);
			if (pressed)
				r.Offset(1, 1);
			DrawText(g, r, text, gridFont);
		}
	}
}

namespace SourceGrid2.DataModels
{
	/// <summary>
	/// EditableMode says which triggers open the in-place editor; EnableEdit false forbids editing.
	/// </summary>
	public interface IDataModel
	{
		EditableMode EditableMode { set; }
		bool EnableEdit { set; }
	}

	/// <summary>
	/// A text box editor that formats and parses values of one type.
	/// </summary>
	public class EditorTextBox : IDataModel
	{
		internal Type _type;
		internal EditableMode _mode = EditableMode.DoubleClick | EditableMode.F2Key | EditableMode.AnyKey;
		internal bool _enabled = true;

		public EditorTextBox(Type type)
		{
			_type = type;
		}

		public EditableMode EditableMode { set { _mode = value; } }
		public bool EnableEdit { set { _enabled = value; } }

		internal virtual Control CreateEditor()
		{
			return new TextBox();
		}

		internal virtual void SetText(Control editor, string text)
		{
			editor.Text = text;
		}

		internal string Format(object value)
		{
			return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Converts the editor's text to the model type; false when it is not a valid value.
		/// </summary>
		internal virtual bool TryParse(string text, out object value)
		{
			value = null;
			if (_type == typeof(string) || _type == null)
				value = text;
			else if (text.Length > 0)
			{
				try
				{
					value = Convert.ChangeType(text, _type, CultureInfo.CurrentCulture);
				}
				catch (Exception)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// A drop-down editor offering the standard values; with limitToValuesList other text is refused
	/// (an empty text is allowed when AllowNull is set).
	/// </summary>
	public class EditorComboBox : EditorTextBox
	{
		private ICollection _values;
		private bool _limit;
		private bool _allowNull;

		public EditorComboBox(Type type, ICollection values, bool limitToValuesList) : base(type)
		{
			_values = values;
			_limit = limitToValuesList;
		}

		public bool AllowNull { set { _allowNull = value; } }

		internal override Control CreateEditor()
		{
			System.Windows.Forms.ComboBox box = new System.Windows.Forms.ComboBox();
			box.DropDownStyle = _limit && !_allowNull ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			foreach (object v in _values)
				box.Items.Add(Format(v));
			return box;
		}

		internal override void SetText(Control editor, string text)
		{
			System.Windows.Forms.ComboBox box = (System.Windows.Forms.ComboBox)editor;
			int i = box.FindStringExact(text);
			if (i >= 0)
				box.SelectedIndex = i;
			else if (box.DropDownStyle != ComboBoxStyle.DropDownList)
				box.Text = text;
		}

		internal override bool TryParse(string text, out object value)
		{
			value = null;
			if (_limit && !(_allowNull && text.Length == 0))
			{
				bool found = false;
				foreach (object v in _values)
					found |= Format(v) == text;
				if (!found)
					return false;
			}
			return base.TryParse(text, out value);
		}
	}
}
