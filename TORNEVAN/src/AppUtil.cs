using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Collections;
using System.IO;

namespace TORNEVAN
{
	/// <summary>
	/// Common AppUtil function.
	/// </summary>
	public class AppUtil
	{
		/// <summary>
		/// Evaluated once, at type initialisation, so the text stays in the culture that was
		/// current on first use of AppUtil.
		/// </summary>
		public static string ConfigFilePath = Application.StartupPath + @"\Config\Config.xml";
		// Built with the system separator: the path is handed to the PDF viewer as it is.
		public static string HelpFilePath = Path.Combine(Application.StartupPath, "Help", "Help.pdf");
		public static string ApplicationName = GetMessage("ID_MF_APPLICATION_NAME");
		/// <summary>
		/// Must be assigned before any accessor below is called, since they dereference it without
		/// a null check.
		/// </summary>
		public static MainForm MDIForm;

		[DllImport("scrbin.dll", CharSet=CharSet.Ansi)]
		public static extern bool IsASCIIHWKatakana(String szString);

		[DllImport("Kernel32.dll")]
		public static extern Int64 GetDriveType(String driveLetter);

		[DllImport("Kernel32.dll")]
		public static extern Int64 GetVolumeInformation(string strPathName,
			System.Text.StringBuilder strVolumeNameBuffer,
			Int64 lngVolumeNameSize, Int64 lngVolumeSerialNumber,
			Int64 lngMaximumComponentLength, Int64 lngFileSystemFlags,
			System.Text.StringBuilder strFileSystemNameBuffer,
			Int64 lngFileSystemNameSize);

		public AppUtil()
		{
		}

		// Returns MainForm
		public static MainForm GetMainForm()
		{
			return MDIForm;
		}

		
		// Returns Project
		public static FileManager.Project GetActiveProject()
		{
			return MDIForm.GetActiveProject();
		}

		// Returns PortSetting
		public static FileManager.PortSettings GetPortSettings()
		{
			return MDIForm.GetConfig().GetPortSettings();
		}

		// Return FolderSettings
		public static FileManager.FolderSettings GetFolderSettings()
		{
			return MDIForm.GetConfig().GetFolderSettings();
		}

		// Return ConfigFile
		public static FileManager.ConfigFile GetConfig()
		{
			return MDIForm.GetConfig();
		}

		// Returns message from the resources
		public static string GetMessage(string messageId)
		{
			// A new ResourceManager is built on every call; GetString returns null when the id is
			// not in the resources.
			string messageText	= "TORNEVAN.MessagesList";
			ResourceManager r	= new ResourceManager(messageText, System.Reflection.Assembly.GetExecutingAssembly());
			CultureInfo c		= Thread.CurrentThread.CurrentCulture;
			return r.GetString(messageId, c);
		}

		// Returns Communication
		public static Communication GetCommunication()
		{
			return MDIForm.GetCommunication();
		}

		// Triggers the events of the Application
		static public void DoEvents()
		{
			// Only repaints the main form; unlike Application.DoEvents it does not process queued
			// input messages.
			MDIForm.Refresh();
		}

		// This method will fetch the drive list on the user's machine
		// The first entry is always the OCM downloading unit,
		// followed by the local hard disk and removable drives
		// (the floppy drive A:, network, CD and RAM drives are skipped)
		public static ArrayList GetDriveList()
		{
			ArrayList _driveList = new ArrayList();
			string [] theDriveList = Directory.GetLogicalDrives();


			// Type 0 with a given name: Name returns that name instead of a type message.
			DriveInfo di = new DriveInfo(AppUtil.GetMessage("ID_OCM_DEVICE"),0,AppUtil.GetMessage("ID_OCM_DEVICE_DRIVE"));
			_driveList.Add(di);
			int driveType;
			foreach (string theDrive in theDriveList)
			{  
				driveType= DriveType(theDrive);
				// Only a removable A:\ is skipped; other removable drives stay in the list.
				if  (theDrive.Equals(@"A:\") && driveType==2)
				{
					continue;
				}

				// Win32 drive types: 4 remote, 5 CD-ROM, 6 RAM disk.
				if (driveType == 4 || driveType == 5 || driveType == 6)
				{
					continue;
				}

				di = new DriveInfo(theDrive,driveType,string.Empty);
				_driveList.Add(di);
			}
			
			return _driveList;
		}

		private static int DriveType(string drive) // could return (int)System.IO.DriveType
		{
			// Order matters: 3 is tested before 2 because 3 & 2 is also 2, so a fixed drive would
			// otherwise be classed as removable.
			if ((AppUtil.GetDriveType(drive) & 5) == 5)
				return 5;
			if ((AppUtil.GetDriveType(drive) & 3) == 3)
				return 3;
			if ((AppUtil.GetDriveType(drive) & 2) == 2)
				return 2;
			if ((AppUtil.GetDriveType(drive) & 4) == 4)
				return 4;
			if ((AppUtil.GetDriveType(drive) & 6) == 6)
				return 6;
			// Also the value for unknown or invalid roots.
			return 0;
			//Network folders are 4
		}

		private static string GetDriveName(string drive)
		{

			System.Text.StringBuilder driveName		= new System.Text.StringBuilder(256);
			Int64 driveInfoFetched	= 0;
			Int64 nSizeVolume		= 0;
			Int64 fsFlags			= 0;
			System.Text.StringBuilder fsSystemName	= new System.Text.StringBuilder(256);
			Int64 fsSystemNameSize	= 0;

			// Volume label buffer is 256 characters; an empty string is returned when the call
			// fails.
			driveInfoFetched = AppUtil.GetVolumeInformation(drive,driveName,256,nSizeVolume,0,fsFlags,fsSystemName,256);
			// if zero - error.

			if (driveInfoFetched != 0)
			{
				return driveName.ToString();
			}
			else
			{
				return "";
			}

		}


		/*-********************************************************************************
		'*	Name        :ASCIIHWKatakana
		'*	Description.:return TRUE if the argument have no multibyte character.
		'*  Parameter	Type		Name		Content
		'*				string		szString	target string
		'*	Return		Type		Name		Content
		'*				BOOL						TRUE if the agument string is composed of Alphabet, number, punctuations, HW Kana.
		'**********************************************************************************/
		public static bool ASCIIHWKatakana(string szString)
		{

			// Possible characters : alphabet, numbers, ! $ % & ( ) - ^ _ { } and half width Kana

			// The string is converted to code page 932 and every byte is checked;
			// if any byte does not belong to the above groups then return FALSE
			byte[] ab = System.Text.Encoding.GetEncoding(932).GetBytes(szString);
			// Each byte is tested alone; a double-byte character always has a lead byte of 0x81 or
			// above outside 0xA6-0xDF, so it fails the check. An empty string returns true.
			// Example: "AB_1" gives 0x41 0x42 0x5F 0x31, all allowed; a space (0x20) fails.
			for(int i=0;i<ab.Length; i++)
			{
				if ( !(IsAlphabetOrNumber(ab[i]) || IsRightPunctuationMark(ab[i]) || IsHWKanaOrVoicedMark(ab[i])))
				{ 
					return false; 
				}
			}
			return true;
		}

		// Checks whether the argument is a charcter or a number 
		private static bool IsAlphabetOrNumber(byte ch)
		{
			// '0'-'9', 'A'-'Z', 'a'-'z'.
			if (ch >= 0x30 && ch <= 0x39)
			{ 
				return true; 
			}
			if (ch >= 0x41 && ch <= 0x5a)
			{ 
				return true; 
			}
			if (ch >= 0x61 && ch <= 0x7a)
			{ 
				return true; 
			}
			return false;
		}

		/*-********************************************************************************
		'*	Name        :IsRightPancuationMark
		'*	Description.:return TRUE if target char is right punctuation mark includes !$%&()-^_{}
		'*  Parameter	Type		Name		Content
		'*				byte		ch			target char
		'*	Return		Type		Name		Content
		'*				BOOL		ret			TRUE if the argument is a right punctuation mark
		'**********************************************************************************/
		private static bool IsRightPunctuationMark(byte ch)
		{
			bool ret = false;

			switch(ch)
			{
				case 33:	// !
				case 36:	// $
				case 37:	// %
				case 38:	// &
				case 40:	// (
				case 41:	// )
				case 45:	// -
				case 94:	// ^
				case 95:	// _
				case 123:	// {
				case 125:	// }
					ret = true;
					break;
				default:
					ret = false;
					break;
			}

			return ret;
		}
		
		/*-********************************************************************************
		'*	Name        :IsHwKanaOrVoicedMark
		'*	Description.:return TRUE if target char is right half width Kana or Voiced mark(,'Keshon)
		'*  Parameter	Type		Name		Content
		'*				byte		ch			target char
		'*	Return		Type		Name		Content
		'*				BOOL		ret			TRUE if the argument is a right half width Kana or Voiced mark
		'**********************************************************************************/
		private static bool IsHWKanaOrVoicedMark(byte ch)
		{
			// In code page 932 this is half-width katakana through the two voiced marks;
			// 0xA1-0xA5, the half-width punctuation, are excluded.
			if (ch >= 0xa6 && ch <= 0xdf)
				return true;
			else
				return false;
		}

    }

	/// <Summary>
	/// Specific structure to respond to the DriveList created 
	/// It has: 
	/// -> Name
	/// -> Letter,
	/// -> Type
	/// </Summary>
	internal struct DriveInfo
	{
		private string _letter;
		private int _type;
		private string _name;

		public int Type
		{
			get
			{
				return _type;
			}
		}

		public string Letter
		{
			get
			{
				// Drops backslashes, so "C:\" becomes "C:".
				if (_letter!="") return _letter.Replace(@"\",string.Empty);

				return "";
			}
		}

		public string Name
		{
			get
			{
				// An explicit name overrides the type-based message.
				if (_name!="") return _name;
				
				switch(Type)
				{
					case 3: //drive
						// Both the system drive and the other fixed drives are local drives.
						return AppUtil.GetMessage("ID_LOC_DRIVE");

					case 5: //CD
						return AppUtil.GetMessage("ID_CD_DRIVE");

					case 6:// ram disk
						return AppUtil.GetMessage("ID_RAM_DRIVE");

					case 4:// network disk
						return AppUtil.GetMessage("ID_NW_DRIVE");

					case 2:
						if (_letter==@"A:\") 
							return AppUtil.GetMessage("ID_FLOPPY_DRIVE");
						else return AppUtil.GetMessage("ID_REM_DRIVE");

					default:
						return "";
				}
			}
		}

		public DriveInfo(string letter, int type, string name)
		{
			_letter=letter;
			_name = name;
			_type=type;
		}
	}
}
