// A small stand-in for SourceLibrary (the grid library's companion), written from the program's
// callers: its error dialog, and the namespaces the program imports.
using System;
using System.Windows.Forms;

namespace SourceLibrary
{
	internal static class SourceLibraryNamespace
	{
	}
}

namespace SourceLibrary.ComponentModel.Validator
{
	internal static class ValidatorNamespace
	{
	}
}

namespace SourceLibrary.Windows.Forms
{
	public static class ErrorDialog
	{
		/// <summary>
		/// Shows the error's message and details in a modal box over owner.
		/// </summary>
		public static void Show(IWin32Window owner, Exception error, string caption)
		{
			MessageBox.Show(owner, error.Message + Environment.NewLine + Environment.NewLine + error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
