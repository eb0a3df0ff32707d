/*
 * Defines the item display flags, the hit-test result kinds and the click handler signatures for
 * the bar control.
 */
using System;

namespace Framework.Controls.OLBar
{
	#region ItemsStyle enum
	/// <summary>
	/// Summary description for ItemsStyle.
	/// </summary>
	[Flags()]
		public enum ItemsStyle
	{
		FullSelect = 0x1,
		IconSelect = 0x2,
		SmallIcon = 0x4,
		/// <summary>
		/// Combines all three bits, 0x1 | 0x2 | 0x4 = 0x7, so masking it with any single flag
		/// yields that flag.
		/// </summary>
		UseDefault = FullSelect | IconSelect |SmallIcon
	}
	#endregion
	#region HittedObject
	/// <summary>
	/// Summary description for HittedObject.
	/// </summary>
	public enum HittedObject
	{
		Bar = 1,
		Item =2,
		UpScrollButton =3,
		DownScrollButton =4,
		None =5
	}
	#endregion
	#region Delegates
	public delegate void BarClickedEventHandler(object sender, BarClicked_EventArgs e);

	/// <summary>
	/// Returns bool; with several handlers attached, invoking the delegate yields only the last
	/// handler's result.
	/// </summary>
	public delegate bool ItemClickedEventHandler(object sender, ItemClicked_EventArgs e);
	#endregion
}
