/*
 * Declares enums that give names and integer positions to sort fields, activation kinds, menu
 * entries and grid columns, plus byte-only structs holding system, connection, time, status and
 * log-count values and a command result. Multi-byte values are split across numbered byte fields,
 * and nothing here combines them.
 */
using System;

namespace TORNEVAN
{
	public enum SortOnField
	{
		StartTime,
        EndTime

	}
	public enum ActivationType
	{
		Cm = 0,
		Bgm ,
		Relay
	}
	public  enum HeadFirstMenu
	{
		/// <summary>
		/// Numbering starts at 1, so Import is 5 and a default value of 0 matches no member.
		/// </summary>
		ShowCaption = 1, 
		BGMPlayList ,
		AtFirst ,
		Modify  ,
		Import
	}
		
	

	public struct JCCPSystemInfo
	{
		public Byte byModel; 
		public Byte byPLNo0; 
		public Byte byPLNo1; 
		public Byte byVerNo0; 
		public Byte byVerNo1;
	}

	public struct JCCPConnectData
	{
		public Byte byPermission;
	}

	public struct JCCPTimeInfo
	{
		public Byte byYear0;
		public Byte byYear1;
		public Byte byMonth;
		public Byte byDay;
		public Byte byHour;
		public Byte byMinute;
		public Byte bySec;
	}

	public struct JCCPStatusInfo
	{
		public Byte byOPStatus;
		public Byte byCtrlStatus;
		public Byte byChimeCMBusy;
		public Byte bybgmBusy;
	}

	public unsafe struct JCCPResultHeader
	{
		public UInt32 ulRequestID;
		public UInt32 ulServiceID;   //- サービスＩＤ
		unsafe public UInt32 ulCommandID;   //-電文種別 
	};

	/// <summary>
	/// The void pointer field means this struct can only be used in unsafe code.
	/// </summary>
	public unsafe struct JCCPResult
	{
		public JCCPResultHeader resultHeader;
		public UInt32  ulResult;
		public UInt32 ulBufferSize;
		public unsafe void* lpBuffer ;
	}

	public struct JCCPLogCount
	{
		public byte byLogCount0;
		public byte byLogCount1;  
	}

	/// <summary>
	/// Sixteen separate byte fields, numbered 0 to 15.
	/// </summary>
	public struct JCCPLogInfo
	{
		public Byte byLogCount0;
		public Byte byLogCount1;
		public Byte byLogCount2;
		public Byte byLogCount3;
		public Byte byLogCount4;
		public Byte byLogCount5;
		public Byte byLogCount6;
		public Byte byLogCount7;
		public Byte byLogCount8;
		public Byte byLogCount9;
		public Byte byLogCount10;
		public Byte byLogCount11;
		public Byte byLogCount12;
		public Byte byLogCount13;
		public Byte byLogCount14;
		public Byte byLogCount15;
	}

	public enum PtnGrd
	{
		EditLink,
		Name, 
		Comment
	}

	public enum PtnEditGrd
	{
		/// <summary>
		/// Members after EditLink count on from 1, so overlap is 10.
		/// </summary>
		stepNo = 0,
		EditLink = 1,
		startTime,
		endTime,
		activation,
		replayCount,
		volume,
		repeatInterval,
		shuffle,
		arrObjectRef,
		overlap
	}
	internal enum CMPLEditFields
	{
		Id = 0,
		FileNo,
		Volume,
		Blank
	}

	/// <summary>
	/// FileNo is 2 here but 1 in CMPLEditFields, because EditLnk comes before it.
	/// </summary>
	internal enum BGMPLEditFields
	{
		Id = 0,
		EditLnk,
		FileNo,
		Volume,
		Blank
	}

	internal enum PLFields
	{
		Id = 0,
		EditLnk,
		Name,
		Volume

	}

	internal enum CtrlInputFields
	{
		/// <summary>
		/// Emergency is 9.
		/// </summary>
		SNo = 0,
		EditLink,
		PRType,
		PRName,
		Volume,
		ORMode,
		RepFreq,
		IntTime,
		Shuffle,
		Emergency
	}

}
