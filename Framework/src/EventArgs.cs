using System;

namespace Framework
{
	/// <summary>
	/// Arguments of Validate_EventHandler.
	/// </summary>
	public class Validate_EventArgs : EventArgs
	{
	}

	/// <summary>
	/// Arguments of ViewStyleChangedEventHandler.
	/// </summary>
	public class ViewStyle_EventArgs : EventArgs
	{
	}
}
