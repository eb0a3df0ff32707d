/*
 * Owner-draws WinForms MenuItems. SetMenuImage records an image-list index for each item and hooks
 * the item's MeasureItem and DrawItem events, which fire only for items whose OwnerDraw is true.
 * The measure handler sizes each item from its text and shortcut. The draw handler paints a
 * 24-pixel icon strip, the highlight, the icon and two text columns. The ImageList and the
 * per-item index table are the state both handlers share.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Controls.MenuImage
{
	/// <summary>
	/// Draws owner-drawn menu items with an icon from ImageList (index given per item as a string,
	/// or null for none), their text and shortcut, and separators.
	/// </summary>
	public class MenuImage : System.ComponentModel.Component
	{
		private const int IconWidth = 24;
		private Hashtable imageIndexes = new Hashtable();
		private ImageList imageList;

		public MenuImage()
		{
		}

		public MenuImage(IContainer container)
		{
			container.Add(this);
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		public void SetMenuImage(MenuItem item, string imageIndex)
		{
			// Handlers are attached only the first time an item is seen, so a later call just
			// replaces the index instead of making the item draw twice.
			if (!imageIndexes.ContainsKey(item))
			{
				item.MeasureItem += new MeasureItemEventHandler(MenuItem_MeasureItem);
				item.DrawItem += new DrawItemEventHandler(MenuItem_DrawItem);
			}
			imageIndexes[item] = imageIndex;
		}

		private static string ShortcutText(MenuItem item)
		{
			if (item.Shortcut == Shortcut.None || !item.ShowShortcut)
			{
				return "";
			}
			// Shortcut values are Keys combinations, so the Keys converter renders them, for
			// example Shortcut.CtrlS as "Ctrl+S".
			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)item.Shortcut);
		}

		private static StringFormat TextFormat(StringAlignment alignment)
		{
			StringFormat format = new StringFormat();
			format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = alignment;
			return format;
		}

		private void MenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			if (!item.Visible)
			{
				// Mono measures and draws hidden items too; they take no room.
				e.ItemHeight = 0;
				e.ItemWidth = 0;
				return;
			}
			if (item.Text == "-")
			{
				e.ItemHeight = 8;
				e.ItemWidth = IconWidth;
				return;
			}
			Font font = SystemInformation.MenuFont;
			SizeF text = e.Graphics.MeasureString(item.Text, font);
			SizeF shortcut = e.Graphics.MeasureString(ShortcutText(item), font);
			// Height is at least 22 px. Width is the 24 px strip + 8 + text + a 24 px gap +
			// shortcut, so 50 px of text and a 40 px shortcut give 146.
			e.ItemHeight = Math.Max(22, font.Height + 6);
			e.ItemWidth = IconWidth + 8 + (int)text.Width + 24 + (int)shortcut.Width;
		}

		private void MenuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			if (!item.Visible)
			{
				return;
			}
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;
			bool selected = (e.State & DrawItemState.Selected) != 0;
			bool enabled = item.Enabled && (e.State & (DrawItemState.Disabled | DrawItemState.Grayed)) == 0;

			g.FillRectangle(SystemBrushes.Menu, r);
			g.FillRectangle(SystemBrushes.Control, r.X, r.Y, IconWidth, r.Height);
			if (item.Text == "-")
			{
				int y = r.Y + r.Height / 2;
				g.DrawLine(SystemPens.ControlDark, r.X + IconWidth + 4, y, r.Right - 2, y);
				return;
			}
			if (selected && enabled)
			{
				g.FillRectangle(SystemBrushes.Highlight, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
			}
			string index = (string)imageIndexes[item];
			if (index != null && imageList != null && int.Parse(index) < imageList.Images.Count)
			{
				Image image = imageList.Images[int.Parse(index)];
				// The 16×16 icon is centred in the strip: (24 − 16) / 2 puts it 4 px in, and on a
				// 22 px row it sits 3 px down.
				Rectangle icon = new Rectangle(r.X + (IconWidth - 16) / 2, r.Y + (r.Height - 16) / 2, 16, 16);
				if (enabled)
				{
					g.DrawImage(image, icon);
				}
				else
				{
					ControlPaint.DrawImageDisabled(g, image, icon.X, icon.Y, SystemColors.Menu);
				}
			}
			Color color = !enabled ? SystemColors.GrayText : (selected ? SystemColors.HighlightText : SystemColors.MenuText);
			Rectangle textBounds = new Rectangle(r.X + IconWidth + 6, r.Y, r.Width - IconWidth - 12, r.Height);
			using (Brush brush = new SolidBrush(color))
			{
				g.DrawString(item.Text, SystemInformation.MenuFont, brush, textBounds, TextFormat(StringAlignment.Near));
				// The shortcut shares the text rectangle but is right-aligned, so it sits at the
				// far end of the same line.
				g.DrawString(ShortcutText(item), SystemInformation.MenuFont, brush, textBounds, TextFormat(StringAlignment.Far));
			}
		}
	}
}
