namespace FileManager
{
	/// <summary>
	/// パターンCSV要素
	/// </summary>
	public enum CsvPtnCol {
		/// <summary>
		/// The enum order is the column index in the pattern CSV, starting at 0. Reordering it
		/// changes how every column maps.
		/// </summary>
		StartTime,	// 開始時刻
		EndTime,	// 終了時刻
		Activation,	// 発動条件
		RepeatTime,	// リピート時間
		Volume,		// 再生音量
		Blank,		// 1パターンブランク
		Shuffle,	// シャッフル	
	}

	/// <summary>
	/// スケジュールCSV要素
	/// </summary>
	public enum CsvScheduleCol {
		Date = 0,	// 日付
		PatternName	= 1,	// パターンファイル名
	}
	/// <summary>
	/// BGMプレイリストCSV要素
	/// </summary>
	public enum CsvBGMPlCol {
		/// <summary>
		/// The enum order is the column index in the playlist CSV, starting at 0.
		/// </summary>
		FileNo,			// ファイルNo
		FileVol,		// ファイル音量
		Blank,			// ブランク
	}
}
