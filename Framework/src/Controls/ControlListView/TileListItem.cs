/*
 * A tile-style list entry showing an icon, a bold title and a description, plus a date and footer
 * label that start hidden. Mouse-down, mouse-up and double-click on the tile or its child controls
 * feed shared handlers; mouse-down first marks the tile selected and then re-raises the event. The
 * background follows three states (selected, hover, normal), using an image when one is set and a
 * color otherwise. The index properties look up images in the parent ControlListView's image
 * lists, so they only show an image once the tile has such a parent. The text setters copy Title
 * and Description into an attached DataRow and rebuild one tooltip shared by the tile and its
 * child controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Framework.Controls.ControlListView
{
	/// <summary>
	/// Summary description for TileListItem.
	/// </summary>
	public class TileListItem : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox  picBox;
		private System.Windows.Forms.Label       lblTitle;
		private System.Windows.Forms.Label       lblDescription;
		private System.Windows.Forms.Label		lblCreateDate;
        
		/// <summary>
		/// These fields back the `new` events below, which hide Control's own events, so a
		/// subscriber using a TileListItem reference is called only by the forwarding handlers
		/// further down.
		/// </summary>
		private MouseEventHandler				 MouseDownEvent;
		private MouseEventHandler				 MouseUpEvent;
		private EventHandler					 DoubleClickEvent;
		private EventHandler					 ItemSelectedEvent;
		private ToolTip							 itemTip;
		private System.Windows.Forms.Label lblFooter;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private string				type;
		private string				id = "";
		private bool				selected;
		private DateTime			createDate = DateTime.Now;
		/// <summary>
		/// Matches the footer label's initial text set in InitializeComponent.
		/// </summary>
		private string				footer	= "0:00";
		private int					imageIndex;
		/// <summary>
		/// The blink indexes are only stored here; the mouse-move handler compares them with
		/// _bkImageIndex to decide whether the hover image may be shown.
		/// </summary>
		private int					_blink1ImageIndex;
		private int					_blink2ImageIndex;
		private int					_bkImageIndex;
		private int					_normalImageIndex;
		private int					_hoverImageIndex;
		private DataRow				attachmentDataRow;

		private Image				selectionImage;
		/// <summary>
		/// When set, each image takes precedence over the matching color field below.
		/// </summary>
		private Image				horverImage;
		private Image				normalImage;

		private Color				selectionColor;
		private Color				horverColor;
		private Color				normalColor;

		private bool				showToolTips;


		// Events Declaration
		public new event			MouseEventHandler MouseDown 
		{
			add
			{
				MouseDownEvent = (MouseEventHandler)Delegate.Combine(MouseDownEvent, value);
			}
			remove
			{
				MouseDownEvent = (MouseEventHandler)Delegate.Remove(MouseDownEvent, value);
			}
		}


		public new event			MouseEventHandler MouseUp 
		{
			add
			{
				MouseUpEvent = (MouseEventHandler)Delegate.Combine(MouseUpEvent, value);
			}
			remove
			{
				MouseUpEvent = (MouseEventHandler)Delegate.Remove(MouseUpEvent, value);
			}
		}

		public new event			EventHandler DoubleClick 
		{
			add
			{
				DoubleClickEvent = (EventHandler)Delegate.Combine(DoubleClickEvent, value);
			}
			remove
			{
				DoubleClickEvent = (EventHandler)Delegate.Remove(DoubleClickEvent, value);
			}
		}

		public event				EventHandler ItemSelected 
		{
			add
			{
				ItemSelectedEvent = (EventHandler)Delegate.Combine(ItemSelectedEvent, value);
			}
			remove
			{
				ItemSelectedEvent = (EventHandler)Delegate.Remove(ItemSelectedEvent, value);
			}
		}
        


		/// <summary>
		/// Order matters: InitializeMyComponent must create itemTip before the CreateDate setter
		/// runs, because that setter calls SetToolTipText, which would otherwise dereference a null
		/// tooltip.
		/// </summary>
		public TileListItem()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeMyComponent();
			id = Guid.NewGuid().ToString();
			CreateDate = DateTime.Now;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.picBox = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblCreateDate = new System.Windows.Forms.Label();
			this.lblFooter = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
			this.SuspendLayout();
			// 
			// picBox
			// 
			this.picBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
			this.picBox.BackColor = System.Drawing.Color.Transparent;
			this.picBox.Location = new System.Drawing.Point(8, 14);
			this.picBox.Name = "picBox";
			this.picBox.Size = new System.Drawing.Size(32, 32);
			this.picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picBox.TabIndex = 0;
			this.picBox.TabStop = false;
			this.picBox.Click += new System.EventHandler(this.TileListItem_Click);
			this.picBox.DoubleClick += new System.EventHandler(this.TileListItem_DoubleClick);
			this.picBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseDown);
			this.picBox.MouseEnter += new System.EventHandler(this.TileListItem_MouseEnter);
			this.picBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseMove);
			this.picBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseUp);
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(48, 6);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(88, 18);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "Title";
			this.lblTitle.Click += new System.EventHandler(this.TileListItem_Click);
			this.lblTitle.DoubleClick += new System.EventHandler(this.TileListItem_DoubleClick);
			this.lblTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseDown);
			this.lblTitle.MouseEnter += new System.EventHandler(this.TileListItem_MouseEnter);
			this.lblTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseMove);
			this.lblTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseUp);
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblDescription.BackColor = System.Drawing.Color.Transparent;
			this.lblDescription.ForeColor = System.Drawing.Color.Black;
			this.lblDescription.Location = new System.Drawing.Point(48, 24);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(88, 32);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.Text = "Description";
			this.lblDescription.UseMnemonic = false;
			this.lblDescription.Click += new System.EventHandler(this.TileListItem_Click);
			this.lblDescription.DoubleClick += new System.EventHandler(this.TileListItem_DoubleClick);
			this.lblDescription.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseDown);
			this.lblDescription.MouseEnter += new System.EventHandler(this.TileListItem_MouseEnter);
			this.lblDescription.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseMove);
			this.lblDescription.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseUp);
			// 
			// lblCreateDate
			// 
			this.lblCreateDate.BackColor = System.Drawing.Color.Transparent;
			this.lblCreateDate.ForeColor = System.Drawing.Color.Gray;
			this.lblCreateDate.Location = new System.Drawing.Point(8, 48);
			this.lblCreateDate.Name = "lblCreateDate";
			this.lblCreateDate.Size = new System.Drawing.Size(8, 8);
			this.lblCreateDate.TabIndex = 3;
			this.lblCreateDate.Text = "Create Date";
			this.lblCreateDate.Visible = false;
			this.lblCreateDate.Click += new System.EventHandler(this.TileListItem_Click);
			this.lblCreateDate.DoubleClick += new System.EventHandler(this.TileListItem_DoubleClick);
			this.lblCreateDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseDown);
			this.lblCreateDate.MouseEnter += new System.EventHandler(this.TileListItem_MouseEnter);
			this.lblCreateDate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseMove);
			this.lblCreateDate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseUp);
			// 
			// lblFooter
			// 
			this.lblFooter.BackColor = System.Drawing.Color.Transparent;
			this.lblFooter.Location = new System.Drawing.Point(128, 48);
			this.lblFooter.Name = "lblFooter";
			this.lblFooter.Size = new System.Drawing.Size(8, 8);
			this.lblFooter.TabIndex = 4;
			this.lblFooter.Text = "0:00";
			this.lblFooter.Visible = false;
			this.lblFooter.DoubleClick += new System.EventHandler(this.TileListItem_DoubleClick);
			this.lblFooter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseDown);
			this.lblFooter.MouseEnter += new System.EventHandler(this.TileListItem_MouseEnter);
			this.lblFooter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseMove);
			this.lblFooter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseUp);
			// 
			// TileListItem
			// 
			this.Controls.Add(this.lblFooter);
			this.Controls.Add(this.lblCreateDate);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.picBox);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Name = "TileListItem";
			this.Size = new System.Drawing.Size(144, 64);
			this.Load += new System.EventHandler(this.TileListItem_Load);
			this.MouseEnter += new System.EventHandler(this.TileListItem_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.TileListItem_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TileListItem_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		
		
		
		/// <summary>
		/// The designer code wires child mouse events but not the tile's own MouseUp, DoubleClick
		/// and MouseDown, so they are attached here. The tooltip stays inactive until ShowToolTips
		/// is set to true.
		/// </summary>
		private void InitializeMyComponent()
		{
			base.MouseUp		+= new MouseEventHandler(TileListItem_MouseUp);
			base.DoubleClick	+= new EventHandler(TileListItem_DoubleClick);
			base.MouseDown		+= new MouseEventHandler(TileListItem_MouseDown);
			itemTip = new ToolTip();
			itemTip.Active = false;
			
		}

		#endregion


		private void TileListItem_MouseEnter(object sender, System.EventArgs e)
		{
			// A selected tile keeps its selection look, so hover has no effect until it is
			// deselected.
			if (!selected)
			{
				if (horverImage != null)
				{
					this.BackgroundImage = horverImage;
				}
				else
				{
					this.BackColor = horverColor;
				}
			}
		}

		/// <summary>
		/// This handler is attached only to the tile itself, not to its child controls.
		/// </summary>
		private void TileListItem_MouseLeave(object sender, System.EventArgs e)
		{
			if (!selected)
			{
				if (normalImage != null)
				{
					this.BackgroundImage = normalImage;
				}
				else
				{
					this.BackColor = normalColor;
				}
			}
		}

		public string  ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public string  Type
		{
			get
			{
				return type;
			}
			set
			{
				this.type = value;
				SetToolTipText();
			}
		}

		public bool    Selected 
		{
			get
			{
				return selected;
			}
			// ItemSelected fires on every assignment of true, even if the tile was already
			// selected. Assigning false restores the normal look and raises nothing.
			set
			{
				this.selected = value;
				if (selected)
				{
					if (selectionImage != null)
					{
						this.BackgroundImage	= selectionImage;
					}
					else
					{
						this.BackColor			= selectionColor;
					}
					if (ItemSelectedEvent != null)
					{
						ItemSelectedEvent(this, new System.EventArgs());
					}
				}
				else
				{
					if (normalImage != null)
					{
						this.BackgroundImage	= normalImage;
					}
					else
					{
						this.BackColor			= normalColor;
					}
				}
			}
		}

		public Image  Image
		{
			get
			{
				return picBox.Image;
			}
			set
			{
				picBox.Image = value;
			}
		}
        
		public int    ImageIndex
		{
			get
			{
				return imageIndex;
			}
			set
			{
				// The index is always stored, but the image is applied only when the parent is a
				// ControlListView. An index outside that image list throws. A value set before the
				// tile is parented is not applied later by any code here.
				imageIndex = value;
				if (this.Parent != null)
				{
					if (this.Parent is ControlListView)
					{
						ControlListView listView  = (ControlListView) this.Parent;
						this.Image = listView.ItemIconImageList.Images[imageIndex];
					}
				}
			}
		}
        

		public int    Blink1ImageIndex
		{
			get
			{
				return _blink1ImageIndex;
			}
			set
			{
				_blink1ImageIndex = value;
			}
		}
        
		public int    Blink2ImageIndex
		{
			get
			{
				return _blink2ImageIndex;
			}
			set
			{
				_blink2ImageIndex = value;
			}
		}

		public int   BkImageIndex
		{
			get
			{
				return _bkImageIndex;
			}
			set
			{
				// This sets BackgroundImage directly, whatever the selection state. The stored
				// index is also the value the mouse-move handler compares with the blink indexes.
				_bkImageIndex = value;
				if (this.Parent != null)
				{
					if (this.Parent is ControlListView)
					{
						ControlListView listView  = (ControlListView) this.Parent;

						this.BackgroundImage = listView.ItemBackgroundImage.Images[_bkImageIndex];
					}
				}
			}
		}

		public int NormalImageIndex
		{
			get
			{
				return _normalImageIndex;
			}
			set
			{
				_normalImageIndex = value;
				if (this.Parent != null)
				{
					if (this.Parent is ControlListView)
					{
						ControlListView listView  = (ControlListView) this.Parent;
						// The new normal image appears only at the next mouse leave or
						// deselection.
						this.NormalImage = listView.ItemBackgroundImage.Images[_normalImageIndex];
					}
				}
			}
		}

		public int HoverImageIndex
		{
			get
			{
				return _hoverImageIndex;
			}
			set
			{
				_hoverImageIndex = value;
				if (this.Parent != null)
				{
					if (this.Parent is ControlListView)
					{
						ControlListView listView  = (ControlListView) this.Parent;

						this.HorverImage = listView.ItemBackgroundImage.Images[_hoverImageIndex];
					}
				}
			}
		}

		public DataRow AttachmentDataRow
		{
			get
			{
				return attachmentDataRow;
			}
			set
			{
				attachmentDataRow = value;
			}
		}


		public string  Title
		{
			get
			{
				return lblTitle.Text;
			}
			set
			{
				lblTitle.Text = value;
				// The attached row must have a "Title" column, or this assignment throws.
				if (AttachmentDataRow != null)
				{
					AttachmentDataRow["Title"] = value;
				}
				SetToolTipText();
			}
		}

		public string  Description
		{
			get
			{
				return lblDescription.Text;
			}
			set
			{
				lblDescription.Text = value;
				if (AttachmentDataRow != null)
				{
					AttachmentDataRow["Description"] = value;
				}
				SetToolTipText();
			}
		}

		public DateTime  CreateDate
		{
			get
			{
				return createDate;
			}
			set
			{
				createDate = value;
				// The label shows only the short date, while the tooltip uses the full ToString
				// form.
				lblCreateDate.Text	= createDate.ToShortDateString();
				SetToolTipText();
			}
		}

		public string  Footer
		{
			get
			{
				return footer;
			}
			set
			{
				// The footer is not part of the tooltip text, so rebuilding it here leaves its
				// contents unchanged.
				footer				= value;
				lblFooter.Text = footer;
				SetToolTipText();
			}
		}

		/// <summary>
		/// The tooltip is built from Title, Type, Description and CreateDate, one per line, for
		/// example "Title: Report\r\nType: \r\n..." when Type is null. The same text goes to the
		/// tile and four child controls; the footer label gets none.
		/// </summary>
		private void SetToolTipText()
		{
			string text = "";
			text += "Title: " + Title + "\r\n";
			text += "Type: " + Type + "\r\n";
			text += "Description: " + Description + "\r\n";
			text += "Create Date: " + CreateDate.ToString() + "\r\n";
			itemTip.SetToolTip(this, text);
			itemTip.SetToolTip(lblCreateDate, text);
			itemTip.SetToolTip(lblDescription, text);
			itemTip.SetToolTip(lblTitle, text);
			itemTip.SetToolTip(picBox, text);
		}


		public Image SelectionImage
		{
			get
			{
				return selectionImage;
			}
			set
			{
				selectionImage = value;
			}
		}

		public Image HorverImage
		{
			get
			{
				return horverImage;
			}
			set
			{
				horverImage = value;
			}
		}

		public Image NormalImage
		{
			get
			{
				return normalImage;
			}
			set
			{
				normalImage = value;
			}
		}

		public Color SelectionColor
		{
			get
			{
				return selectionColor;
			}
			set
			{
				selectionColor = value;
			}
		}

		public Color HorverColor
		{
			get
			{
				return horverColor;
			}
			set
			{
				horverColor = value;
			}
		}

		public Color NormalColor
		{
			get
			{
				return normalColor;
			}
			set
			{
				normalColor = value;
			}
		}

		public PictureBox PictureBox
		{
			get
			{
				return picBox;
			}
		}

		public Label TitleLabel
		{
			get
			{
				return lblTitle;
			}
		}

		public Label DescriptionLabel
		{
			get
			{
				return lblDescription;
			}
		}

		public bool ShowToolTips
		{
			get
			{
				return showToolTips;
			}
			set
			{
				showToolTips = value;
				// Setting Active turns the tooltip on or off for the tile and all its child
				// controls at once.
				if (showToolTips)
				{
					itemTip.Active = true;
				}
				else
				{
					itemTip.Active = false;
				}
			}
		}

		private void TileListItem_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!selected)
			{
				// The hover image is used only when the background index equals neither blink
				// index. All three indexes default to 0, so until they differ the color branch
				// runs even when a hover image exists. For example, with bk 2 and blinks 2 and 3,
				// BackColor is set.
				if ((horverImage != null) && (_bkImageIndex != _blink1ImageIndex) && (_bkImageIndex != _blink2ImageIndex))
				{
					this.BackgroundImage = horverImage;
				}
				else
				{
					this.BackColor = horverColor;
				}
			}
		}

		private void TileListItem_MouseHover(object sender, System.EventArgs e)
		{
			if (!selected)
			{
				if ((horverImage != null) && (_bkImageIndex != _blink1ImageIndex) && (_bkImageIndex != _blink2ImageIndex))
				{
					this.BackgroundImage = horverImage;
				}
				else
				{
					this.BackColor = horverColor;
				}
			}
		}

		private void TileListItem_Click(object sender, System.EventArgs e)
		{
		}

		private void TileListItem_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Selection happens before forwarding, so ItemSelected subscribers run first and
			// MouseDown subscribers see the tile already selected. The sender passed on is the
			// control that was pressed, which may be a child label rather than the tile.
			Selected = true;
			if (MouseDownEvent != null)
			{
				MouseDownEvent(sender, e);
			}
		}

		private void TileListItem_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (MouseUpEvent != null)
			{
				MouseUpEvent(sender, e);
			}
		}

		private void TileListItem_DoubleClick(object sender, System.EventArgs e)
		{
			if (DoubleClickEvent != null)
			{
				// Unlike MouseDown and MouseUp, this always passes the tile itself as the sender,
				// even when a child control was double-clicked.
				DoubleClickEvent(this, e);
			}
		}

		private void TileListItem_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Only the title label's text color changes; the description keeps its designer-set black.
		/// </summary>
		public void SetTitleColor(Color color)
		{
			lblTitle.ForeColor = color;
		}
	}
}
