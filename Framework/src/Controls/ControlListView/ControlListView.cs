/*
 * Lays out TileListItem controls as a vertical, scrollable column and keeps one selection among
 * them. Add and RemoveAt keep the items list and the Controls collection in step, hook or unhook
 * each tile's ItemSelected event, and call LayoutItems to place every tile again from its index.
 * When a tile reports selection, item_ItemSelected clears the others, stores it as SelectedItem,
 * switches the list's background and raises SelectedIndexChanged with that tile. The constructor
 * builds placeholder icon and background image lists, which the properties can replace.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;


namespace Framework.Controls.ControlListView
{
	#region Enums

	/// <summary>
	/// Passes the selected item itself instead of an EventArgs object.
	/// </summary>
	public delegate void SelectedIndexChangedEventHandler(object sender, TileListItem item);
	#endregion

	/// <summary>
	/// Vertical list of TileListItem tiles; one tile at a time is selected.
	/// </summary>
	public class ControlListView : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Order here is display order: a tile's index fixes its vertical slot in LayoutItems.
		/// </summary>
		private ArrayList items = new ArrayList();
		/// <summary>
		/// Stays null until a tile raises ItemSelected, and goes back to null when RemoveAt takes
		/// that tile out.
		/// </summary>
		private TileListItem selectedItem;
		private ImageList itemIconImageList;
		private ImageList itemBackgroundImage;
		private bool autoAdjustHeight;
		private bool autoResize;
		private int horizontalSpacing = 5;
		private int verticleSpacing = 5;
		private int itemHeight = 72;
		private int itemWidth = 150;
		private Color itemHorverColor = Color.Snow;
		private Color itemNormalColor = Color.White;
		private Color itemSelectionColor = Color.WhiteSmoke;
		private Color normalColor = SystemColors.Control;
		private Color selectedColor = SystemColors.Control;
		private bool selected;
		private string title = "";

		public event SelectedIndexChangedEventHandler SelectedIndexChanged;

		public ControlListView()
		{
			// Tiles placed past the visible height make scroll bars appear instead of being
			// clipped.
			AutoScroll = true;
			// Placeholder images: icon 0 is a drive, 1 to 7 the weekdays; backgrounds 0 normal,
			// 1 hover, 2 selected, 3 unused, 4 and 5 the two blink images.
			itemIconImageList = new ImageList();
			itemIconImageList.ColorDepth = ColorDepth.Depth32Bit;
			itemIconImageList.ImageSize = new Size(32, 32);
			for (int i = 0; i < 8; i++)
			{
				Bitmap icon = new Bitmap(32, 32);
				using (Graphics g = Graphics.FromImage(icon))
				{
					g.FillRectangle(i == 0 ? Brushes.DimGray : Brushes.White, 2, 6, 28, 22);
					g.FillRectangle(i == 0 ? Brushes.LimeGreen : Brushes.SteelBlue, i == 0 ? 22 : 2, i == 0 ? 22 : 6, i == 0 ? 4 : 28, i == 0 ? 3 : 7);
					g.DrawRectangle(Pens.Gray, 2, 6, 27, 21);
				}
				itemIconImageList.Images.Add(icon);
			}
			itemBackgroundImage = new ImageList();
			itemBackgroundImage.ImageSize = new Size(16, 16);
			Color[] backs = { Color.White, Color.Snow, Color.LightSteelBlue, Color.LightGray, Color.LightCoral, Color.Khaki };
			foreach (Color back in backs)
			{
				Bitmap image = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(image))
				{
					g.Clear(back);
				}
				itemBackgroundImage.Images.Add(image);
			}
		}

		/// <summary>
		/// The tile at index, or null when index is out of range.
		/// </summary>
		public TileListItem this[int index]
		{
			get { return index >= 0 && index < items.Count ? (TileListItem)items[index] : null; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public TileListItem SelectedItem
		{
			get { return selectedItem; }
		}

		/// <summary>
		/// Adds the tile below the others with the Item* size and colours; an ImageIndex set before
		/// Add takes its icon now.
		/// </summary>
		public void Add(TileListItem item)
		{
			// Size comes from the current ItemWidth and ItemHeight, so changing those later
			// affects only tiles added afterwards.
			item.Size = new Size(itemWidth, itemHeight);
			item.NormalColor = itemNormalColor;
			item.HorverColor = itemHorverColor;
			item.SelectionColor = itemSelectionColor;
			item.BackColor = item.Selected ? itemSelectionColor : itemNormalColor;
			item.ItemSelected += new EventHandler(item_ItemSelected);
			items.Add(item);
			Controls.Add(item);
			item.ImageIndex = item.ImageIndex;
			LayoutItems();
		}

		public void RemoveAt(int index)
		{
			// An index out of range throws here, before the list, the controls or the selection
			// change.
			TileListItem item = (TileListItem)items[index];
			// A new delegate over the same target and method compares equal, so this detaches the
			// handler that Add attached.
			item.ItemSelected -= new EventHandler(item_ItemSelected);
			items.RemoveAt(index);
			Controls.Remove(item);
			if (item == selectedItem)
			{
				selectedItem = null;
			}
			// The tile is disposed here, so the caller cannot add it again.
			item.Dispose();
			// Moves each later tile up one slot to close the gap.
			LayoutItems();
		}

		private void LayoutItems()
		{
			// Example with spacing 5 and height 72: tile 2 goes to y = 5 + 2 × 77 = 159.
			// AutoScrollPosition is zero or negative once scrolled, so adding it turns these
			// content positions into client positions.
			for (int i = 0; i < items.Count; i++)
			{
				((TileListItem)items[i]).Location = new Point(horizontalSpacing + AutoScrollPosition.X,
					verticleSpacing + i * (itemHeight + verticleSpacing) + AutoScrollPosition.Y);
			}
		}

		/// <summary>
		/// A tile became selected: the others are deselected and SelectedIndexChanged is raised.
		/// </summary>
		private void item_ItemSelected(object sender, EventArgs e)
		{
			TileListItem item = (TileListItem)sender;
			foreach (TileListItem other in items)
			{
				if (other != item && other.Selected)
				{
					other.Selected = false;
				}
			}
			selectedItem = item;
			// Sets the list's background to SelectedColor through the Selected setter.
			Selected = true;
			// Raised only after the other tiles are cleared and selectedItem is updated, so
			// handlers see the final state.
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, item);
			}
		}

		#region Properties
		public ImageList ItemIconImageList
		{
			get { return itemIconImageList; }
			set { itemIconImageList = value; }
		}

		public ImageList ItemBackgroundImage
		{
			get { return itemBackgroundImage; }
			set { itemBackgroundImage = value; }
		}

		public bool AutoAdjustHeight
		{
			get { return autoAdjustHeight; }
			set { autoAdjustHeight = value; }
		}

		public bool AutoResize
		{
			get { return autoResize; }
			set { autoResize = value; }
		}

		public int HorizontalSpacing
		{
			get { return horizontalSpacing; }
			// Re-placing the tiles right away makes the new spacing take effect at once.
			set { horizontalSpacing = value; LayoutItems(); }
		}

		public int VerticleSpacing
		{
			get { return verticleSpacing; }
			set { verticleSpacing = value; LayoutItems(); }
		}

		public int ItemHeight
		{
			get { return itemHeight; }
			// Existing tiles keep their old size, and their positions use the new height only at
			// the next LayoutItems call.
			set { itemHeight = value; }
		}

		public int ItemWidth
		{
			get { return itemWidth; }
			set { itemWidth = value; }
		}

		public Color ItemHorverColor
		{
			get { return itemHorverColor; }
			set { itemHorverColor = value; }
		}

		public Color ItemNormalColor
		{
			get { return itemNormalColor; }
			set { itemNormalColor = value; }
		}

		public Color ItemSelectionColor
		{
			get { return itemSelectionColor; }
			set { itemSelectionColor = value; }
		}

		public Color NormalColor
		{
			get { return normalColor; }
			// The list repaints with this colour only the next time Selected is assigned.
			set { normalColor = value; }
		}

		public Color SelectedColor
		{
			get { return selectedColor; }
			set { selectedColor = value; }
		}

		/// <summary>
		/// True once a tile has been selected; the list then takes SelectedColor, else NormalColor.
		/// </summary>
		public bool Selected
		{
			get { return selected; }
			set
			{
				selected = value;
				BackColor = selected ? selectedColor : normalColor;
			}
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		#endregion
	}

}
