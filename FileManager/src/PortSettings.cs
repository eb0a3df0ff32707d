using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace FileManager
{
	/// <summary>
	/// PortSettings Object
	/// </summary>
	public class PortSettings
	{
		/// <summary>Transmission Rate</summary>
		private ulong		_transmissionRate;
		/// <summary>Data Bits (8 or 7)</summary>
		private ulong		_dataBits;
		/// <summary>Stop Bits (1 or 2)</summary>
		private ulong		_stopBits;
		/// <summary>Parity (None, Even, Odd, Mark)</summary>
		private string		_parity;
		/// <summary>Flow Control (None, Software, Hardware)</summary>
		private string		_flowControl;
		/// <summary>Comm Port (COM1, COM2, etc.)</summary>
		private string		_comPort;

		/// <summary>
		///	Query COM ports using API.
		/// </summary>
		/// <returns>All COM type strings</returns>
		[DllImport("kernel32.dll", EntryPoint = "QueryDosDevice", SetLastError = true)]
		static extern uint QueryDosDevice(string lpDeviceName, IntPtr lpTargetPath, uint ucchMax);
		/// <summary>
		///	Implementation of query COM ports using API.
		/// </summary>
		/// <returns>All device name strings</returns>
		private static string[] QueryDosDevice()
		{
			// charsReturned holds the character count returned by the API; the loop runs until it
			// is nonzero or an exception is thrown.
			int		charsReturned	= 0;
			int		charCount	= 100;
			string	devAllDef	= null;
			while (charsReturned == 0)
			{
				// AllocHGlobal takes bytes; ANSI characters are one byte each, so this matches the
				// count given to the API.
				IntPtr ptr = Marshal.AllocHGlobal(charCount);
				if (ptr != IntPtr.Zero)
				{
					try
					{
						// A null device name asks for every DOS device name, separated by NUL
						// characters.
						charsReturned = (int)QueryDosDevice(null, ptr, (uint)charCount);
						if (charsReturned != 0)
						{
							// Convert to a string and parse the string array.
							devAllDef  = Marshal.PtrToStringAnsi(ptr, charsReturned);
							// The list ends with NULs, so the array contains empty strings;
							// QueryCOMPorts skips them with its prefix filter.
							string[] strArray = devAllDef.Split(new char[]{'\0'});
							return (strArray);
						}
						else 
						{
							// Error 122 means the buffer is too small; the buffer grows tenfold
							// (100, 1000, 10000 ...) and the call is retried.
							if (Marshal.GetLastWin32Error() == 122)
							{
								charCount *= 10;

							}
							else
							{
								Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
							}
						}
					}
					finally
					{
						// The buffer is freed on every path, including the return and a thrown
						// exception.
						Marshal.FreeHGlobal(ptr);
					}
				}
				else
				{
					throw new OutOfMemoryException();
				}
			}
			
			return (new string[] {});
		}

		/// <summary>
		/// Called by PADCOMP0005x .
		/// </summary>
		/// <returns>COM strings</returns>
		public static ArrayList QueryCOMPorts()
		{
			string[]	resultStrings	= QueryDosDevice();
			ArrayList	retList			= new ArrayList();
			for (int i = 0; i < resultStrings.Length; i++) 
			{
				// The match is culture-sensitive and case-sensitive; names such as COM3 are kept,
				// in the order the API returned them.
				if (resultStrings[i].StartsWith("COM"))
				{
					retList.Add(resultStrings[i]);
				}
			}
			return retList;
		}

		/// <summary>
		/// Constructor
		/// Initializes member variable with the default values.
		/// </summary>
		public PortSettings()
		{
			this._comPort			= FileManagerUtil.GetMessage("ID_PORT_DEFAULT_COMPORT"); 
			this._transmissionRate	= FileManagerUtil.DefaultTxRate;
			this._parity			= FileManagerUtil.GetMessage("ID_PORT_DEFAULT_PARITY");
			this._stopBits			= FileManagerUtil.DefaultStopBits;
			this._dataBits			= FileManagerUtil.DefaultDataBits;
			this._flowControl		= FileManagerUtil.GetMessage("ID_PORT_DEFAULT_FLOWCONTROL");
		}


		/// <summary>
		/// Called by RS232C send or receive
		/// </summary>
		/// <returns>parity for API</returns>
		public uint GetParity_uint()
		{
			// Parity is stored as display text, so it is compared with the resource strings; any
			// text that matches none gives 0 (none).
			if (this._parity == FileManagerUtil.GetMessage("ID_PARITY_NONE"))
			{
				return 0;
			}
			else if (this._parity == FileManagerUtil.GetMessage("ID_PARITY_ODD"))
			{
				return 1;
			}
			else if (this._parity == FileManagerUtil.GetMessage("ID_PARITY_EVEN"))
			{
				return 2;
			}
			else if (this._parity == FileManagerUtil.GetMessage("ID_PARITY_MARK"))
			{
				return 3;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Called by RS232C send or receive
		/// </summary>
		/// <returns>flowcontrol for API</returns>
		public uint GetFlowControl_uint()
		{
			// Hardware maps to 1 and software to 2, which is not the order listed in the field
			// comment; unknown text gives 0.
			if (this._flowControl == FileManagerUtil.GetMessage("ID_FLW_NONE"))
			{
				return 0;
			}
			else if (this._flowControl == FileManagerUtil.GetMessage("ID_FLW_HW"))
			{
				return 1;
			}
			else if (this._flowControl == FileManagerUtil.GetMessage("ID_FLW_SW"))
			{
				return 2;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Called by RS232C send or receive
		/// </summary>
		/// <returns>StopBits for API</returns>
		public uint GetStopBit_uint()
		{
			if (this._stopBits == 1)
			{
				return 0;
			}
			else if (this._stopBits == 1.5)
			{
				return 1;
			}
			else if (this._stopBits == 2)
			{
				return 2;
			}
			else
			{
				// Any value other than 1 or 2 gives 0, the same code as one stop bit.
				return 0;
			}
		}

		/// <summary>
		/// "Tx:" text box 
		/// </summary>
		public ulong TransmissionRate
		{
			get 
			{
				return this._transmissionRate;
			}
			set
			{
				this._transmissionRate = value;
			}
		}
		/// <summary>
		/// "Data:" combo box 
		/// </summary>
		public ulong DataBits
		{
			get 
			{
				return this._dataBits;
			}
			set
			{
				this._dataBits = value;
			}
		}
		/// <summary>
		/// "Stop:" combo box 
		/// </summary>
		public ulong StopBits
		{
			get
			{
				return this._stopBits;
			}
			set
			{
				this._stopBits = value;
			}
		}
		/// <summary>
		/// "Parity:" combo box
		/// </summary>
		public string Parity
		{
			get
			{
				return this._parity;
			}
			set
			{
				this._parity = value;
			}
		}
		/// <summary>
		/// "Flw:" combo box 
		/// </summary>
		public string FlowControl
		{
			get
			{
				return this._flowControl;
			}
			set
			{
				this._flowControl = value;
			}
		}
		/// <summary>
		/// "Port:" combo box
		/// </summary>
		public string ComPort
		{
			get 
			{
				return this._comPort;
			}
			set
			{
				this._comPort = value;
			}
		}
	}
}
