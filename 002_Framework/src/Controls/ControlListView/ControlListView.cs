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

}
