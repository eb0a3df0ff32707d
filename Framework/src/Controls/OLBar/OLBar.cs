/*
 * Outlook-style navigation bar whose bars stack top to bottom, each a caption button followed by
 * its items. Item rectangles are recomputed from the current ImageList, font and width on every
 * paint and every mouse hit test, so nothing is cached. A left click on an item, or Select, raises
 * ItemClicked, and the highlight moves to that item only when the handler returns true. Hover
 * highlighting follows the mouse while the control is enabled.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Controls.OLBar
{
	#region Event arguments
	public class BarClicked_EventArgs : EventArgs
	{
		private Bar bar;

		public BarClicked_EventArgs(Bar bar)
		{
			this.bar = bar;
		}

		public Bar Bar
		{
			get { return bar; }
		}
	}

	public class ItemClicked_EventArgs : EventArgs
	{
		private Item item;

		public ItemClicked_EventArgs(Item item)
		{
			this.item = item;
		}

		public Item Item
		{
			get { return item; }
		}
	}
	#endregion

	#region Item, Bar and their collections
	/// <summary>
	/// One entry of a bar: text and image of the bar's ImageList; Index is its place in the bar.
	/// </summary>
	public class Item
	{
		private string text;
		private int imageIndex;
		private int index;

		internal Item(string text, int imageIndex, int index)
		{
			this.text = text;
			this.imageIndex = imageIndex;
			this.index = index;
		}

		public string Text
		{
			get { return text; }
		}

		public int ImageIndex
		{
			get { return imageIndex; }
		}

		public int Index
		{
			get { return index; }
		}
	}

	public class ItemCollection : CollectionBase
	{
		public Item this[int index]
		{
			get { return (Item)List[index]; }
		}

		public Item Add(string text, int imageIndex)
		{
			// Index is the count before adding, so items number 0, 1, 2 in Add order; it is set
			// once and never recomputed.
			Item item = new Item(text, imageIndex, Count);
			List.Add(item);
			return item;
		}
	}

	/// <summary>
	/// A caption with its items below it.
	/// </summary>
	public class Bar
	{
		private string text;
		private ItemsStyle itemsStyle = ItemsStyle.UseDefault;
		private ItemCollection items = new ItemCollection();

		internal Bar(string text)
		{
			this.text = text;
		}

		public string Text
		{
			get { return text; }
		}

		public ItemsStyle ItemsStyle
		{
			get { return itemsStyle; }
			set { itemsStyle = value; }
		}

		public ItemCollection Items
		{
			get { return items; }
		}
	}

	public class BarCollection : CollectionBase
	{
		public Bar this[int index]
		{
			get { return (Bar)List[index]; }
		}

		public Bar Add(string text)
		{
			Bar bar = new Bar(text);
			List.Add(bar);
			return bar;
		}
	}
	#endregion

	/// <summary>
	/// Outlook-style navigation bar. Clicking an item raises ItemClicked; the item stays highlighted
	/// only when the handler returns true.
	/// </summary>
	public class OLBar : System.Windows.Forms.UserControl
	{
		private const int BarHeight = 24;
		private BarCollection bars = new BarCollection();
		private ImageList imageList;
		private Item selectedItem;
		private Item hoverItem;

		public event ItemClickedEventHandler ItemClicked;

		public OLBar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = SystemColors.ControlDark;
		}

		public BarCollection Bars
		{
			get { return bars; }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; Invalidate(); }
		}

		/// <summary>
		/// The highlighted item: the last one whose ItemClicked handler returned true.
		/// </summary>
		public Item SelectedItem
		{
			get { return selectedItem; }
		}

		/// <summary>
		/// Clicks item index of the first bar.
		/// </summary>
		public void Select(int index)
		{
			// Only the first bar is reached; with no bars, or with an out-of-range index, the
			// collection indexer throws.
			OnItemClick(bars[0].Items[index]);
		}

		private void OnItemClick(Item item)
		{
			// With several handlers attached, the multicast call returns only the last handler's
			// bool, and that value alone decides the selection.
			if (ItemClicked != null && ItemClicked(this, new ItemClicked_EventArgs(item)))
			{
				selectedItem = item;
				Invalidate();
			}
		}

		#region Layout and drawing
		private int ItemHeight(Bar bar)
		{
			int image = imageList != null ? imageList.ImageSize.Height : 16;
			if ((bar.ItemsStyle & ItemsStyle.SmallIcon) != 0)
			{
				// With 16 px images and a 13 px font, SmallIcon rows are max(16, 13) + 12 = 28 px
				// and other rows are 16 + 13 + 16 = 45 px.
				return Math.Max(image, Font.Height) + 12;
			}
			return image + Font.Height + 16;
		}

		/// <summary>
		/// Bounds of every item, bars stacked with their items below each caption.
		/// </summary>
		private Hashtable ItemBounds()
		{
			Hashtable bounds = new Hashtable();
			int y = 0;
			foreach (Bar bar in bars)
			{
				// Each bar first takes BarHeight for its caption. With two bars of two 45 px
				// items, the second caption starts at 24 + 90 = 114 and its first item at 138.
				y += BarHeight;
				foreach (Item item in bar.Items)
				{
					bounds[item] = new Rectangle(0, y, Width, ItemHeight(bar));
					y += ItemHeight(bar);
				}
			}
			return bounds;
		}

		private Item ItemAt(Point p)
		{
			Hashtable bounds = ItemBounds();
			foreach (Item item in bounds.Keys)
			{
				// Row heights are always positive and y only grows, so the rectangles never
				// overlap, and the unordered Hashtable scan matches at most one item.
				if (((Rectangle)bounds[item]).Contains(p))
				{
					return item;
				}
			}
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			Hashtable bounds = ItemBounds();
			StringFormat center = new StringFormat();
			center.Alignment = center.LineAlignment = StringAlignment.Center;
			Size image = imageList != null ? imageList.ImageSize : new Size(16, 16);
			int y = 0;
			foreach (Bar bar in bars)
			{
				Rectangle caption = new Rectangle(0, y, Width, BarHeight);
				ControlPaint.DrawButton(g, caption, ButtonState.Normal);
				g.DrawString(bar.Text, Font, SystemBrushes.ControlText, caption, center);
				// This jump uses the same arithmetic as ItemBounds, so the next caption lands
				// directly below the last item's rectangle.
				y += BarHeight + bar.Items.Count * ItemHeight(bar);
				bool small = (bar.ItemsStyle & ItemsStyle.SmallIcon) != 0;
				foreach (Item item in bar.Items)
				{
					Rectangle r = (Rectangle)bounds[item];
					// The selected item stays highlighted even while disabled; hover highlighting
					// shows only while enabled.
					bool highlighted = item == selectedItem || (item == hoverItem && Enabled);
					if (highlighted)
					{
						Rectangle box = Rectangle.Inflate(r, -3, -2);
						using (Brush b = new SolidBrush(item == selectedItem ? Color.FromArgb(255, 220, 140) : Color.FromArgb(200, 215, 240)))
						{
							g.FillRectangle(b, box);
						}
						g.DrawRectangle(SystemPens.Highlight, box);
					}
					// SmallIcon: icon left of the text; otherwise icon centred above it.
					Point at = small ? new Point(r.X + 8, r.Y + (r.Height - image.Height) / 2)
						: new Point(r.X + (r.Width - image.Width) / 2, r.Y + 6);
					// An ImageIndex at or past the image count draws no icon, leaving only the
					// text.
					if (imageList != null && item.ImageIndex < imageList.Images.Count)
					{
						if (Enabled)
						{
							imageList.Draw(g, at, item.ImageIndex);
						}
						else
						{
							ControlPaint.DrawImageDisabled(g, imageList.Images[item.ImageIndex], at.X, at.Y, BackColor);
						}
					}
					// SmallIcon text starts 6 px right of the icon. Otherwise the text fills the
					// space below the icon: in a 45 px row with 16 px images it starts 22 px down
					// and is 23 px tall.
					Rectangle text = small ? new Rectangle(at.X + image.Width + 6, r.Y, r.Right - at.X - image.Width - 6, r.Height)
						: new Rectangle(r.X, at.Y + image.Height, r.Width, r.Bottom - at.Y - image.Height);
					StringFormat format = new StringFormat(center);
					format.Alignment = small ? StringAlignment.Near : StringAlignment.Center;
					// Highlighted rows use black text over their light fill; other rows are white,
					// or light grey when disabled.
					Color color = highlighted ? Color.Black : (Enabled ? Color.White : SystemColors.ControlLight);
					using (Brush b = new SolidBrush(color))
					{
						g.DrawString(item.Text, Font, b, text, format);
					}
				}
			}
			base.OnPaint(e);
		}
		#endregion

		#region Mouse
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Item item = ItemAt(e.Location);
			// The repaint and the cursor change happen only when the item under the mouse changes,
			// not on every move.
			if (item != hoverItem)
			{
				hoverItem = item;
				Cursor = item != null ? Cursors.Hand : Cursors.Default;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			hoverItem = null;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Only left-button releases count; a release over a caption or empty space finds no
			// item and raises nothing.
			Item item = e.Button == MouseButtons.Left ? ItemAt(e.Location) : null;
			if (item != null)
			{
				OnItemClick(item);
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// Repaints so icons and text switch between normal and disabled drawing.
			Invalidate();
		}
		#endregion
	}
}
