using System;
using System.Collections;

namespace FileManager
{
	/// <summary>
	/// General settings of the configuration file.
	/// </summary>
	public class GeneralSettings
	{
		/// <summary>System log on or off</summary>
		public bool LogStatus;
		/// <summary>Device clock synchronisation interval (ms)</summary>
		public ulong TimeSync;
		/// <summary>Communication time-out (ms)</summary>
		public ulong CommunicationTimeOut;
		/// <summary>Name of the device to connect to</summary>
		public string DA600DeviceName;
		/// <summary>Recently used projects (RecentProject items)</summary>
		public ArrayList RecentProjects;
		/// <summary>Default web site</summary>
		public string DefaultWebSite;

		/// <summary>
		/// Constructor
		/// Initializes the settings with their default values.
		/// </summary>
		public GeneralSettings()
		{
			LogStatus				= FileManagerUtil.DefaultLogStatus;
			TimeSync				= FileManagerUtil.DefaultTimeSync;
			CommunicationTimeOut	= FileManagerUtil.DefaultCommTimeOut;
			DA600DeviceName			= FileManagerUtil.DefaultDA600DeviceName;
			RecentProjects			= new ArrayList();
			DefaultWebSite			= FileManagerUtil.DefaultWebSite;
		}
	}
}
