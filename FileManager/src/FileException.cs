using System;

namespace FileManager
{
	/// <summary>
	/// Error of a FileManager file class; the message is display text from FileManagerUtil.GetMessage.
	/// </summary>
	public class FileException : Exception
	{
		public FileException(string message) : base(message)
		{
		}

		public FileException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
