using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Device;

namespace TORNEVAN
{
	// -------------------------------------------------------------------
	// name : Communication
	// desc : requests to the device through its driver. The driver answers
	//        each request by posting 0x8001 to the hidden CommWindow, which
	//        copies the result and sets the event this class waits on.
	//        Every result other than 200 leaves its display text in errMsg.
	// -------------------------------------------------------------------
	public class Communication
	{
		private delegate JCCP DriverCall(IntPtr hWnd, uint requestID);

		private AutoResetEvent	_autoEvent = new AutoResetEvent(false);	// set by CommWindow
		private CommWindow		_commWindow = null;						// receives the results
		private IntPtr			_hWnd = IntPtr.Zero;					// its handle, given with every request
		private uint			_requestID = 0;							// id of the last request
		private int				_timeOut = 0;							// ms to wait for an answer
		private bool			_isConnected = false;					// link to the device is open
		private JCCPResult		_result;								// last result read from CommWindow
		private ManualResetEvent	_pump = new ManualResetEvent(false);	// CommWindow takes messages while set

		// -------------------------------------------------------------------
		// name : Initialize
		// desc : starts CommWindow on its own thread, then the driver
		// -------------------------------------------------------------------
		public long Initialize(bool enableLog, ref string errMsg)
		{
			_timeOut = (int)AppUtil.GetConfig().GetCommunicationTimeOut();
			Thread thread = new Thread(new ThreadStart(RunWindow));
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();

			long result = -1;
			// the window sets the event once it has loaded
			if(_autoEvent.WaitOne(_timeOut, false))
			{
				_hWnd = _commWindow.Handle;
				result = Request((h, id) => Driver.Initialize(h, id, enableLog), ref errMsg);
			}
			if(result != 200)
			{
				errMsg = AppUtil.GetMessage("ID_INIT_FAIL");
			}
			return result;
		}

		// -------------------------------------------------------------------
		// name : RunWindow
		// desc : message loop of CommWindow, shown off screen and hidden at
		//        once, so it never paints. It runs only while a request waits:
		//        under Mono all windows share one X connection, and a loop that
		//        runs all the time takes the events a scrolling list of the
		//        main thread waits for, which then hangs
		// -------------------------------------------------------------------
		private void RunWindow()
		{
			_commWindow = new CommWindow(_autoEvent);
			_commWindow.StartPosition = FormStartPosition.Manual;
			_commWindow.Location = new Point(-10000, -10000);
			_commWindow.Shown += delegate { _commWindow.Hide(); };
			_commWindow.Show();
			while(!_commWindow.IsDisposed)
			{
				_pump.WaitOne();
				Application.DoEvents();
				Thread.Sleep(1);
			}
		}

		// -------------------------------------------------------------------
		// name : Finish
		// desc : closes an open link, the driver and CommWindow
		// -------------------------------------------------------------------
		public void Finish()
		{
			if(_hWnd == IntPtr.Zero)
			{
				return;
			}
			string errMsg = "";
			if(_isConnected)
			{
				Disconnect(ref errMsg);
			}
			Request(new DriverCall(Driver.Exit), ref errMsg);
			_hWnd = IntPtr.Zero;
			_pump.Set();
			_commWindow.BeginInvoke(new MethodInvoker(_commWindow.Close));
		}

		public bool IsConnected()
		{
			return _isConnected;
		}

		// -------------------------------------------------------------------
		// name : IsConnectedDevice
		// desc : true when the device of that name is there
		// -------------------------------------------------------------------
		public bool IsConnectedDevice(string deviceName, ref string errMsg)
		{
			return 200 == Request((h, id) => Driver.FindDevice(h, id, deviceName), ref errMsg);
		}

		// -------------------------------------------------------------------
		// name : Connect
		// desc : opens the link; 200 at once when it is open already
		// -------------------------------------------------------------------
		public long Connect(string portName, uint baudRate, uint dataBits, uint stopBits, uint parity,
			uint flowControl, uint reserved1, uint reserved2, ref string errMsg)
		{
			if(_isConnected)
			{
				return 200;
			}
			long result = Request((h, id) => Driver.Connect(h, id, portName, baudRate, dataBits, stopBits, parity, flowControl), ref errMsg);
			_isConnected = (result == 200);
			return result;
		}

		public long Disconnect(ref string errMsg)
		{
			long result = Request(new DriverCall(Driver.Disconnect), ref errMsg);
			if(result == 200)
			{
				_isConnected = false;
			}
			else
			{
				errMsg = AppUtil.GetMessage("ID_DISCONNECT_FAIL");
			}
			return result;
		}

		public long SendFile(string localFile, ref string errMsg)
		{
			return Request((h, id) => Driver.SendFile(h, id, localFile), ref errMsg);
		}

		public long ReceiveFile(string deviceFile, string localFile, ref string errMsg)
		{
			return Request((h, id) => Driver.ReceiveFile(h, id, deviceFile, localFile), ref errMsg);
		}

		// -------------------------------------------------------------------
		// name : SystemResetAsync
		// desc : resets the device, which drops the link
		// -------------------------------------------------------------------
		public long SystemResetAsync(ref string errMsg)
		{
			long result = Request(new DriverCall(Driver.SystemReset), ref errMsg);
			if(result == 200)
			{
				_isConnected = false;
			}
			return result;
		}

		// -------------------------------------------------------------------
		// name : GetTimeNow
		// desc : clock of the device (JCCPTimeInfo)
		// -------------------------------------------------------------------
		unsafe public long GetTimeNow(ref string timeText, ref string dateText, ref DateTime deviceTime, ref string errMsg)
		{
			JCCPResult r;
			long result = Request(new DriverCall(Driver.GetTime), out r, ref errMsg);
			if(result == 200)
			{
				JCCPTimeInfo t = *(JCCPTimeInfo*)r.lpBuffer;
				deviceTime = new DateTime(t.byYear0 + t.byYear1 * 256, t.byMonth, t.byDay, t.byHour, t.byMinute, t.bySec);
				timeText = deviceTime.ToString("HH:mm:ss");
				dateText = deviceTime.ToString("yyyy/MM/dd");
			}
			return result;
		}

		public long FunctionKey(ushort key, ref string errMsg)
		{
			return Request((h, id) => Driver.FunctionKey(h, id, key), ref errMsg);
		}

		public long Execute(ushort run, ref string errMsg)
		{
			return Request((h, id) => Driver.Execute(h, id, run), ref errMsg);
		}

		// -------------------------------------------------------------------
		// name : GetLogCount
		// desc : number of entries in the device log (JCCPLogCount)
		// -------------------------------------------------------------------
		unsafe public long GetLogCount(ushort kind, ref uint count, ref string errMsg)
		{
			JCCPResult r;
			long result = Request((h, id) => Driver.GetLogCount(h, id, kind), out r, ref errMsg);
			if(result == 200)
			{
				JCCPLogCount c = *(JCCPLogCount*)r.lpBuffer;
				count = (uint)(c.byLogCount0 + c.byLogCount1 * 256);
			}
			return result;
		}

		// -------------------------------------------------------------------
		// name : GetLogInformation
		// desc : one log entry (JCCPLogInfo: kind, JCCPTimeInfo, code in three
		//        bytes) as a line: date, time, kind text, event or error text
		// -------------------------------------------------------------------
		unsafe public long GetLogInformation(ushort kind, ushort index, ref string line, ref string errMsg)
		{
			JCCPResult r;
			long result = Request((h, id) => Driver.GetLogInformation(h, id, kind, index), out r, ref errMsg);
			if(result != 200)
			{
				return result;
			}
			JCCPLogInfo l = *(JCCPLogInfo*)r.lpBuffer;
			string[] kinds = { "ID_LOG_OP_RECORD", "ID_LOG_WARNING", "ID_LOG_ERROR", "ID_LOG_FATAL_ERROR", "ID_LOG_SYSTEM_ERROR", "ID_LOG_DBG_LOG" };
			DateTime time = DateTime.MinValue;
			try
			{
				time = new DateTime(l.byLogCount1 + l.byLogCount2 * 256, l.byLogCount3, l.byLogCount4, l.byLogCount5, l.byLogCount6, l.byLogCount7);
			}
			catch(ArgumentOutOfRangeException)
			{
			}
			if(time == DateTime.MinValue || l.byLogCount0 < 1 || l.byLogCount0 > kinds.Length)
			{
				line = AppUtil.GetMessage("ID_INVALID_LOGDATA");
				return result;
			}
			// events have a text per code, errors per code or per main code
			string prefix = (l.byLogCount0 == 1) ? "EVT_LOG_" : "ERR_LOG_";
			string code = l.byLogCount8.ToString("X2") + l.byLogCount9.ToString("X2") + l.byLogCount10.ToString("X2");
			string text = AppUtil.GetMessage(prefix + code);
			if(text == null)
			{
				text = AppUtil.GetMessage(prefix + code.Substring(0, 2));
			}
			if(text == null)
			{
				text = AppUtil.GetMessage(prefix + "UNKNOWN");
			}
			line = time.ToString("yyyy/MM/dd HH:mm:ss") + " " + AppUtil.GetMessage(kinds[l.byLogCount0 - 1]) + " " + text;
			return result;
		}

		public long ClearLog(ref string errMsg)
		{
			return Request(new DriverCall(Driver.ClearLog), ref errMsg);
		}

		// -------------------------------------------------------------------
		// name : FreeResult
		// desc : hands a result back to the driver (CommWindow has copied it)
		// -------------------------------------------------------------------
		unsafe public long FreeResult(JCCPResult* result, ref string errMsg)
		{
			return Answer((long)Driver.FreeResult((IntPtr)result), ref errMsg);
		}

		private long Request(DriverCall call, ref string errMsg)
		{
			JCCPResult r;
			return Request(call, out r, ref errMsg);
		}

		// -------------------------------------------------------------------
		// name : Request
		// desc : starts a request and waits for its answer; r.lpBuffer stays
		//        valid until the next answer arrives
		// -------------------------------------------------------------------
		private long Request(DriverCall call, out JCCPResult r, ref string errMsg)
		{
			r = new JCCPResult();
			if(_hWnd == IntPtr.Zero)
			{
				return Answer((long)JCCP.NOT_INITIALIZED, ref errMsg);
			}
			uint requestID = ++_requestID;
			_pump.Set();
			long result = (long)call(_hWnd, requestID);
			if(result == 200)
			{
				// a late answer to a request that timed out is passed over
				do
				{
					if(!_autoEvent.WaitOne(_timeOut, false))
					{
						errMsg = AppUtil.GetMessage("ID_APP_TIMEOUT");
						_pump.Reset();
						return -1;
					}
					// read on the window's thread, between two messages
					_commWindow.Invoke(new MethodInvoker(ReadResult));
					r = _result;
				}
				while(r.resultHeader.ulRequestID != requestID);
				result = r.ulResult;
			}
			_pump.Reset();
			return Answer(result, ref errMsg);
		}

		private void ReadResult()
		{
			_result = _commWindow.GetResult();
		}

		// -------------------------------------------------------------------
		// name : Answer
		// desc : display text of a result other than 200
		// -------------------------------------------------------------------
		private long Answer(long result, ref string errMsg)
		{
			if(result != 200)
			{
				errMsg = AppUtil.GetMessage(Enum.IsDefined(typeof(JCCP), (uint)result) ? "JCCP_" + (JCCP)result : "JCCP_ERROR");
			}
			return result;
		}
	}
}
