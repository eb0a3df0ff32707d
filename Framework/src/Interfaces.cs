#region Using Directives

using System;

#endregion

namespace Framework	
{

	public interface ISerializer
	{
		/// <summary>
		/// Receives a property name and returns whether that property should be serialized.
		/// </summary>
		bool ShouldSerialize(string propertyName);
	};

	public interface IValidate
	{
		/// <summary>
		/// Returns whether the implementing object is valid.
		/// </summary>
		bool Validate();
	};

	/// <summary>
	/// Summary description for Validate_EventHandler.
	/// </summary>
	public delegate void Validate_EventHandler(object sender, Validate_EventArgs e);

	/// <summary>
	/// Summary description for ViewStyleChangedEventHandler.
	/// </summary>
	public delegate void  ViewStyleChangedEventHandler(Object sender,ViewStyle_EventArgs e);
}
