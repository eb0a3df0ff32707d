// Stand-in for the device's driver library and for the device itself, written from the calls of
// TORNEVAN's Communication. Like the driver, every call only starts a request: the answer comes
// later as message 0x8001 posted to the window whose handle came with the request, WParam pointing
// at a result this library allocated and frees in FreeResult.
// The device is a folder, $TORNEVAN_DEVICE or else ~/.tornevan/device, and answers to the folder's
// name or its full path. It keeps what it is sent (files/), its clock as seconds ahead of the
// computer's (clock), its run state (run), the last function key (key) and its log (log, records
// in the JCCPLogInfo layout), so all of it lasts from one run to the next.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Device
{
	public enum JCCP : uint
	{
		OK = 200,
		BUSY = 400, DEVICE_BUSY, DEVICE_FAIL, DEVICE_TIMEOUT, ERROR, FAIL, INVALID_PARAMETER, LINE_ERROR,
		NOT_CONNECTED, NOT_DISCONNECTED, NOT_INITIALIZED, UPLOAD_NO_SUCH_FILE, UPLOAD_NOT_PERMITTED,
		YMODEM_COMMN_TIMEOUT, YMODEM_FILE_READ_ERROR, YMODEM_FILE_WRITE_ERROR, YMODEM_OTHER_ERRORS,
		YMODEM_SEQ_ERROR, YMODEM_USER_ABORT
	}

	public static class Driver
	{
		// same layout as JCCPResult (header: request, service, command; result; size; buffer)
		[StructLayout(LayoutKind.Sequential)]
		private struct Result
		{
			public uint RequestID, ServiceID, CommandID, Code, BufferSize;
			public IntPtr Buffer;
		}

		private delegate JCCP Work(ref byte[] data);

		private static bool _initialized, _connected, _log;

		// one line to the device: requests are answered one at a time, in order
		private static readonly BlockingCollection<ThreadStart> _line = Line();

		private static string Folder
		{
			get
			{
				return Environment.GetEnvironmentVariable("TORNEVAN_DEVICE") ?? Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tornevan", "device");
			}
		}

		public static JCCP Initialize(IntPtr hWnd, uint requestID, bool enableLog)
		{
			_initialized = true;
			_log = enableLog;
			return Start(hWnd, requestID, 1, false, (ref byte[] d) => JCCP.OK);
		}

		public static JCCP Exit(IntPtr hWnd, uint requestID)
		{
			JCCP code = Start(hWnd, requestID, 2, false, (ref byte[] d) => JCCP.OK);
			_initialized = _connected = false;
			return code;
		}

		public static JCCP FindDevice(IntPtr hWnd, uint requestID, string name)
		{
			return Start(hWnd, requestID, 3, false, (ref byte[] d) => Names(name) ? JCCP.OK : JCCP.NOT_CONNECTED);
		}

		// the line settings mean nothing to a folder
		public static JCCP Connect(IntPtr hWnd, uint requestID, string port, uint baudRate, uint dataBits,
			uint stopBits, uint parity, uint flowControl)
		{
			return Start(hWnd, requestID, 4, false, (ref byte[] d) =>
			{
				if(_connected) return JCCP.NOT_DISCONNECTED;
				if(!Names(port)) return JCCP.LINE_ERROR;
				_connected = true;
				return JCCP.OK;
			});
		}

		public static JCCP Disconnect(IntPtr hWnd, uint requestID)
		{
			return Start(hWnd, requestID, 5, true, (ref byte[] d) => { _connected = false; return JCCP.OK; });
		}

		// the device files a file under its name
		public static JCCP SendFile(IntPtr hWnd, uint requestID, string localFile)
		{
			return Start(hWnd, requestID, 6, true, (ref byte[] d) =>
			{
				byte[] bytes;
				try { bytes = File.ReadAllBytes(localFile); }
				catch(Exception) { return JCCP.YMODEM_FILE_READ_ERROR; }
				File.WriteAllBytes(DeviceFile(localFile), bytes);
				return JCCP.OK;
			});
		}

		public static JCCP ReceiveFile(IntPtr hWnd, uint requestID, string deviceFile, string localFile)
		{
			return Start(hWnd, requestID, 7, true, (ref byte[] d) =>
			{
				if(!File.Exists(DeviceFile(deviceFile))) return JCCP.UPLOAD_NO_SUCH_FILE;
				try { File.Copy(DeviceFile(deviceFile), localFile, true); }
				catch(Exception) { return JCCP.YMODEM_FILE_WRITE_ERROR; }
				return JCCP.OK;
			});
		}

		// the device restarts stopped and drops the link
		public static JCCP SystemReset(IntPtr hWnd, uint requestID)
		{
			return Start(hWnd, requestID, 8, true, (ref byte[] d) =>
			{
				Log(0x02);
				File.WriteAllText(Path.Combine(Folder, "run"), "0");
				_connected = false;
				return JCCP.OK;
			});
		}

		public static JCCP GetTime(IntPtr hWnd, uint requestID)
		{
			return Start(hWnd, requestID, 9, true, (ref byte[] d) => { d = TimeBytes(Clock()); return JCCP.OK; });
		}

		public static JCCP FunctionKey(IntPtr hWnd, uint requestID, ushort key)
		{
			return Start(hWnd, requestID, 10, true, (ref byte[] d) =>
			{
				if(key < 1 || key > 4) return JCCP.INVALID_PARAMETER;
				File.WriteAllText(Path.Combine(Folder, "key"), key.ToString());
				Log((byte)(0x10 + key));
				return JCCP.OK;
			});
		}

		public static JCCP Execute(IntPtr hWnd, uint requestID, ushort run)
		{
			return Start(hWnd, requestID, 11, true, (ref byte[] d) =>
			{
				if(run > 1) return JCCP.INVALID_PARAMETER;
				File.WriteAllText(Path.Combine(Folder, "run"), run.ToString());
				Log(run == 1 ? (byte)0x31 : (byte)0x32);
				return JCCP.OK;
			});
		}

		// the log has one kind (1); a count is two bytes, low first
		public static JCCP GetLogCount(IntPtr hWnd, uint requestID, ushort kind)
		{
			return Start(hWnd, requestID, 12, true, (ref byte[] d) =>
			{
				if(kind != 1) return JCCP.INVALID_PARAMETER;
				int count = LogCount();
				d = new byte[] { (byte)count, (byte)(count >> 8) };
				return JCCP.OK;
			});
		}

		// entry 1 is the newest
		public static JCCP GetLogInformation(IntPtr hWnd, uint requestID, ushort kind, ushort index)
		{
			return Start(hWnd, requestID, 13, true, (ref byte[] d) =>
			{
				int count = LogCount();
				if(kind != 1 || index < 1 || index > count) return JCCP.INVALID_PARAMETER;
				d = new byte[16];
				Array.Copy(File.ReadAllBytes(Path.Combine(Folder, "log")), (count - index) * 16, d, 0, 16);
				return JCCP.OK;
			});
		}

		public static JCCP ClearLog(IntPtr hWnd, uint requestID)
		{
			return Start(hWnd, requestID, 14, true, (ref byte[] d) => { File.Delete(Path.Combine(Folder, "log")); return JCCP.OK; });
		}

		public static JCCP FreeResult(IntPtr result)
		{
			Result r = (Result)Marshal.PtrToStructure(result, typeof(Result));
			if(r.Buffer != IntPtr.Zero) Marshal.FreeHGlobal(r.Buffer);
			Marshal.FreeHGlobal(result);
			return JCCP.OK;
		}

		private static BlockingCollection<ThreadStart> Line()
		{
			BlockingCollection<ThreadStart> line = new BlockingCollection<ThreadStart>();
			Thread worker = new Thread(() => { foreach(ThreadStart request in line.GetConsumingEnumerable()) request(); });
			worker.IsBackground = true;
			worker.Start();
			return line;
		}

		// queues the request on the line; its answer is posted when it is done
		private static JCCP Start(IntPtr hWnd, uint requestID, uint command, bool link, Work work)
		{
			if(!_initialized) return JCCP.NOT_INITIALIZED;
			if(link && !_connected) return JCCP.NOT_CONNECTED;
			_line.Add(delegate
			{
				byte[] data = null;
				JCCP code;
				try
				{
					Directory.CreateDirectory(Path.Combine(Folder, "files"));
					code = work(ref data);
					if(_log) File.AppendAllText(Path.Combine(Folder, "driver.log"), String.Format(
						"{0:s} request {1} command {2}: {3}\n", DateTime.Now, requestID, command, code));
				}
				catch(Exception) { code = JCCP.DEVICE_FAIL; }
				Post(hWnd, Allocate(requestID, command, code, data));
			});
			return JCCP.OK;
		}

		private static IntPtr Allocate(uint requestID, uint command, JCCP code, byte[] data)
		{
			Result r = new Result();
			r.RequestID = requestID;
			r.ServiceID = 1;
			r.CommandID = command;
			r.Code = (uint)code;
			if(data != null)
			{
				r.BufferSize = (uint)data.Length;
				r.Buffer = Marshal.AllocHGlobal(data.Length);
				Marshal.Copy(data, 0, r.Buffer, data.Length);
			}
			IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Result)));
			Marshal.StructureToPtr(r, p, false);
			return p;
		}

		[DllImport("user32.dll")]
		private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		// Mono's WinForms has no user32: its own message queue takes the message through XplatUI
		private static void Post(IntPtr hWnd, IntPtr result)
		{
			if(Type.GetType("Mono.Runtime") == null)
			{
				PostMessage(hWnd, 0x8001, result, IntPtr.Zero);
				return;
			}
			Assembly forms = typeof(Control).Assembly;
			Type msg = forms.GetType("System.Windows.Forms.Msg");
			forms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic,
				null, new Type[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
				.Invoke(null, new object[] { hWnd, Enum.ToObject(msg, 0x8001), result, IntPtr.Zero });
		}

		private static bool Names(string name)
		{
			string dir = Path.GetFullPath(Folder).TrimEnd(Path.DirectorySeparatorChar);
			return String.Compare(name, Path.GetFileName(dir), true) == 0
				|| (Path.IsPathRooted(name) && String.Compare(Path.GetFullPath(name).TrimEnd(Path.DirectorySeparatorChar), dir, true) == 0);
		}

		private static string DeviceFile(string name)
		{
			return Path.Combine(Folder, "files", name.Substring(Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\')) + 1));
		}

		private static DateTime Clock()
		{
			string file = Path.Combine(Folder, "clock");
			return DateTime.Now.AddSeconds(File.Exists(file) ? Double.Parse(File.ReadAllText(file)) : 0);
		}

		// year (low byte first), month, day, hour, minute, second: the JCCPTimeInfo layout
		private static byte[] TimeBytes(DateTime t)
		{
			return new byte[] { (byte)t.Year, (byte)(t.Year >> 8), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second };
		}

		private static int LogCount()
		{
			FileInfo log = new FileInfo(Path.Combine(Folder, "log"));
			return log.Exists ? (int)(log.Length / 16) : 0;
		}

		// a 16-byte record: kind 1 (operation), JCCPTimeInfo, the event code in three bytes, padding
		private static void Log(byte code)
		{
			byte[] r = new byte[16];
			r[0] = 1;
			TimeBytes(Clock()).CopyTo(r, 1);
			r[8] = code;
			using(FileStream f = new FileStream(Path.Combine(Folder, "log"), FileMode.Append))
			{
				f.Write(r, 0, 16);
			}
		}
	}
}
