/*
 * A shared base form whose public commands (save, close, clipboard edits, CSV export, device and
 * communication notices) each forward to a protected virtual On... hook that subclasses override.
 * The base hooks do nothing, except that OnIsDirty returns false and OnSave and OnBeforeDisconnect
 * return true, so a form overriding nothing reports clean and agrees to both.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace TORNEVAN
{
	public class CommonForm : Form
	{
		bool _dirtyForm;

		/// <summary>
		/// Constructor of the Common Form
		/// </summary>
		public CommonForm()
		{
			DirtyForm = false;
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof(CommonForm));
			this.AccessibleDescription = ((string)(resources.GetObject ("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject ("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject ("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject ("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject ("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject ("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject ("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject ("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject ("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject ("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject ("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject ("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject ("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject ("$this.MinimumSize")));
			this.Name = "CommonForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject ("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject ("$this.StartPosition")));
			this.Text = ((string)(resources.GetObject ("$this.Text")));
		}

		/// <summary>
		/// Starts false in the constructor; the base OnIsDirty ignores it, so a subclass must read
		/// it in its own override.
		/// </summary>
		protected bool DirtyForm 
		{
			get
			{
				return _dirtyForm;
			}
			set
			{
				_dirtyForm = value;
			}
		}

		public bool IsDirty()
		{
			return OnIsDirty();
		}

		public bool BeforeDisconnect()
		{
			return OnBeforeDisconnect();
		}

		public bool Save()
		{
			return OnSave();
		}

		public void FormClose()
		{
			OnClose();
		}

		public void ExportToCSV()
		{
			OnExportToCSV();
		}

		public void Cut()
		{
			OnCut();
		}

		public void Copy()
		{
			OnCopy();
		}

		public void Paste()
		{
			OnPaste();
		}

		public void Delete()
		{
			OnDelete();
		}

		public void Insert()
		{
			OnInsert();
		}

		public void Modify()
		{
			OnModify();
		}

		public void Communication_Event()
		{
			OnCommunication_Event();
		}

		public void EdiMenuPopup()
		{
			OnEdiMenuPopup();
		}

		public void DeviceChanged()
		{
			OnDeviceChanged();
		}

		protected virtual bool OnIsDirty()
		{
			return false;
		}

		/// <summary>
		/// Default reports success for forms with nothing to save.
		/// </summary>
		protected virtual bool OnSave()
		{
			return true;
		}

		protected virtual void OnClose()
		{}

		protected virtual void OnExportToCSV()
		{}

		protected virtual void OnCut()
		{}

		protected virtual void OnCopy()
		{}

		protected virtual void OnPaste()
		{}

		protected virtual void OnDelete()
		{}

		protected virtual void OnInsert()
		{}

		protected virtual void OnModify()
		{}

		protected virtual void OnCommunication_Event()
		{}

		/// <summary>
		/// An override returns false to refuse the disconnect.
		/// </summary>
		protected virtual bool OnBeforeDisconnect() { 
			return true;
		}

		protected virtual void OnEdiMenuPopup()
		{}

		protected virtual void OnDeviceChanged()
		{}

	}
}
