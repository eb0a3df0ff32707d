using System;
using System.IO;
using System.Windows.Forms;

namespace TORNEVAN
{
	/// <summary>
	/// Starts the program: one running instance, the splash screen, then the main window.
	/// </summary>
	public class StartupObject
	{
		/// <summary>
		/// Switch of the extended mode (Options shows the serial port page).
		/// </summary>
		public const string ExtendedSwitch = "/extended";

		/// <summary>
		/// Shared memory of the running instance; MainForm writes its window handle into it.
		/// </summary>
		public static SharedMemory sharedMemory = new SharedMemory();

		[STAThread]
		static void Main(string[] args)
		{
			if (!sharedMemory.Open())
			{
				MessageBox.Show(AppUtil.GetMessage("ERR_MF_MULTIPLE_INSTANCE"), AppUtil.ApplicationName,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			SplashScreen.ShowSplashScreen();
			// libgdiplus' font code is not thread safe: the main window is built only once the
			// splash screen's thread has created its window.
			while (SplashScreen.SplashForm == null || !SplashScreen.SplashForm.IsHandleCreated)
			{
				System.Threading.Thread.Sleep(10);
			}
			if (args.Length > 0 && args[0] == ExtendedSwitch)
			{
				Application.Run(new MainForm(true));
			}
			else
			{
				Application.Run(new MainForm());
			}
		}
	}

	/// <summary>
	/// A small file in the temporary folder that the running instance keeps locked; it holds the
	/// main window's handle. A second instance cannot take the lock.
	/// </summary>
	public class SharedMemory
	{
		private FileStream _stream;

		// -------------------------------------------------------------------
		// name : Open
		// desc : takes the lock; false when another instance holds it
		// -------------------------------------------------------------------
		public bool Open()
		{
			try
			{
				_stream = new FileStream(Path.Combine(Path.GetTempPath(), "TORNEVAN.instance"),
					FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				_stream.Lock(0, 8);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		// -------------------------------------------------------------------
		// name : WriteHandle
		// desc : stores the main window's handle
		// -------------------------------------------------------------------
		public void WriteHandle(IntPtr handle)
		{
			if (_stream == null)
			{
				Open();
			}
			_stream.Position = 0;
			_stream.Write(BitConverter.GetBytes(handle.ToInt64()), 0, 8);
			_stream.Flush();
		}
	}
}
