using System.Collections;
using Microsoft.Win32;

namespace FileManager
{
	#region プロジェクトクラス
	/// <summary>
	/// プロジェクトクラス
	/// </summary>
	public class Project
	{
		#region 構築処理
		/// <summary>
		/// 構築処理
		/// </summary>
		public Project()
		{
		}
		#endregion

		#region プロジェクト作成
		/// <summary>
		/// プロジェクトを作成する。
		/// </summary>
		/// <param name="projectName">プロジェクト名</param>
		/// <returns>プロジェクトを正常に作成できたとき true 、他方、false</returns>
		public bool Create(string projectName, string projectPath, string setupPath)
		{
			// Each public method only forwards to its protected virtual On method. Derived project
			// types override those methods to do the actual work, and this class holds no state of
			// its own.
			return	OnCreate(projectName, projectPath, setupPath);
		}
		#endregion

		#region プロジェクトをオープンする
		/// <summary>
		/// プロジェクトをオープンする
		/// </summary>
		/// <param name="projectFileName">プロジェクトファイル名</param>
		/// <returns>プロジェクトを正常に開けたとき true 、他方、false</returns>
		public bool Open(string projectFileName)
		{
			return	OnOpen(projectFileName);
		}
		#endregion

		#region プロジェクトを名前を付けて保存
		/// <summary>
		/// プロジェクトを名前を付けて保存する。
		/// </summary>
		/// <param name="newProjectName">新プロジェクト名</param>
		/// <returns>プロジェクトを正常に保存できたとき true 、他方、false</returns>
		public bool SaveAs(string newProjectName, string newPath)
		{
			return	OnSaveAs(newProjectName, newPath);
		}
		#endregion

		#region プロジェクトを閉じる
		/// <summary>
		/// プロジェクトを閉じる。
		/// </summary>
		/// <returns>プロジェクトを正常に閉じたとき true 、他方、false</returns>
		public bool Close()
		{
			// The result is whatever OnClose reports, and the base always reports true.
			return	OnClose();
		}
		#endregion

		#region 構成情報取得
		/// <summary>
		/// 現在開いているプロジェクトの構成情報を取得する
		/// </summary>
		/// <returns>構成情報</returns>
		public SetUpFile GetSetUPFile()
		{
			return	OnGetSetUpFile();
		}
		#endregion

		#region キー情報取得
		/// <summary>
		/// 現在開いているプロジェクトのキー情報を取得する
		/// </summary>
		/// <returns>キー情報</returns>
		public KeyFile GetKeyFile()
		{
			return	OnGetKeyFile();
		}
		#endregion

		#region パターン情報取得
		/// <summary>
		/// 現在開いているプロジェクトのパターン情報を取得する
		/// </summary>
		/// <returns>パターン情報</returns>
		public PatternFile GetPatternFile()
		{
			return	OnGetPatternFile();
		}
		#endregion

		#region スケジュールファイル情報取得
		/// <summary>
		/// 現在開いているプロジェクトのスケジュール情報を取得する
		/// </summary>
		/// <returns>スケジュール情報</returns>
		public ScheduleFile GetScheduleFile()
		{
			return	OnGetScheduleFile();
		}
		#endregion

		#region プロジェクトファイル取得
		/// <summary>
		/// 現在開いているプロジェクトのプロジェクト情報を取得する
		/// </summary>
		/// <returns>プロジェクト情報</returns>
		public ProjectFile GetProjectFile()
		{
			return	OnGetProjectFile();
		}
		#endregion

		#region CM一覧ファイル取得
		/// <summary>
		/// 現在開いているプロジェクトのCM一覧ファイルを取得する
		/// </summary>
		/// <returns>CM一覧ファイル</returns>
		public CMListFile GetCMListFile()
		{
			return	OnGetCMListFile();
		}
		#endregion
		
		#region BGM一覧ファイル取得
		/// <summary>
		/// 現在開いているプロジェクトのBGM一覧ファイルを取得する
		/// </summary>
		/// <returns>BGM一覧ファイル</returns>
		public BGMListFile GetBGMListFile()
		{
			return	OnGetBGMListFile();
		}
		#endregion

		#region プレイリスト情報取得
		/// <summary>
		/// 現在開いているプロジェクトのプレイリスト情報を取得する
		/// </summary>
		/// <returns>プレイリスト情報</returns>
		public PlFile GetPlaylistFile()
		{
			return	OnGetPlFile();
		}
		#endregion

		#region パターン説明ファイル取得

		/// <summary>
		/// 現在開いているプロジェクトの親パターン説明情報を取得する
		/// </summary>
		public PatternCommentFile GetPatternCommentFile()
		{
			return	OnGetPatternCommentFile();
		}

		#endregion

		#region 年間管理表取得

		/// <summary>
		/// 現在開いているプロジェクトの年間管理表を取得する
		/// </summary>
		public YearFile GetYearFile()
		{
			return	OnGetYearFile();
		}

		#endregion

		#region エクスポート処理

		/// <summary> エクスポート処理 </summary>
		/// <param name="exportToDir"> エクスポート先ディレクトリ名</param>
		/// <returns> True：正常終了、False：異常終了</returns>
		public bool Export( string exportToDir )
		{
			// The base writes nothing to exportToDir and still returns true.
			return	OnExport(exportToDir);
		}

		#endregion

		#region インポート処理

		/// <summary> インポート処理 </summary>
		/// <param name="importFrom"> インポート元ディレクトリ名</param>
		/// <returns> True：正常終了、False：異常終了</returns>
		public bool Import( string importFrom )
		{
			// The base reads nothing from importFrom and still returns true.
			return	OnImport(importFrom);
		}

		#endregion

		#region エクスポート先パス取得

		/// <summary> エクスポート先パス取得 </summary>
		/// <param name="driveSelected"> 選択ドライブ </param>
		/// <returns> 存在パスArrayList</returns>
		///  <History>
		///         指定したドライブがローカルディスクでなければnull
		///  </History>
		public ArrayList GetExportPath(string driveSelected)
		{
			// The documented contract is null for a drive that is not a local disk. The base
			// implementation returns null for every drive, so null alone does not prove the drive
			// was rejected.
			return	OnGetExportPath(driveSelected);
		}

		#endregion

		#region インポート先パス取得

		/// <summary> インポート先パス取得 </summary>
		/// <param name="driveSelected"> 選択ドライブ </param>
		/// <returns> 存在パスArrayList</returns>
		///  <History>
		///         指定したドライブがローカルディスクでなければnull
		///  </History>
		public ArrayList GetImportPath(string driveSelected)
		{
			// This follows the same rule as the export path: null for a non-local drive, and the
			// base always returns null.
			return	OnGetImportPath(driveSelected);
		}

		#endregion

		#region プロジェクトで取り扱う全ファイルパス名の配列を返す

		/// <summary> プロジェクトで取り扱う全ファイルパス名の配列を返す </summary>
		/// <returns> プロジェクトで取り扱う全ファイルパス名の配列</returns>
		public string[] GetAllFileNames()
		{
			// The base returns null rather than an empty array, so check for null before
			// iterating.
			return	OnGetAllFileNames();
		}

		#endregion

		#region SCR->BIN変換処理

		/// <summary> SCR->BIN変換処理 </summary>
		/// <param name="szErrMsg"> エラー文字列取得用</param>
		/// <returns> true:成功 false:失敗</returns>
		public bool Scr2Bin( ref string szErrMsg )
		{
			// szErrMsg is passed by reference so that an override can hand back an error text
			// together with false.
			return OnScr2Bin(ref szErrMsg);
		}

		#endregion

		#region BIN->SCR変換処理

		/// <summary> BIN->SCR変換処理 </summary>
		/// <param name="szErrMsg"> エラー文字列取得用</param>
		/// <returns> true:成功 false:失敗</returns>
		public bool Bin2Scr( ref string szErrMsg )
		{
			return OnBin2Scr(ref szErrMsg);
		}

		#endregion

		#region プロジェクト作成
		/// <summary>
		/// プロジェクトを作成する。
		/// </summary>
		/// <param name="projectName">プロジェクト名</param>
		/// <returns>プロジェクトを正常に作成できたとき true 、他方、false</returns>
		protected	virtual	bool OnCreate(string projectName, string projectPath, string setupPath)
		{
			// The base implementations of the operations report success without doing anything. A
			// derived type that does not override one of them will appear to succeed while nothing
			// happens.
			return	true;
		}
		#endregion

		#region プロジェクトをオープンする
		/// <summary>
		/// プロジェクトをオープンする
		/// </summary>
		/// <param name="projectFileName">プロジェクトファイル名</param>
		/// <returns>プロジェクトを正常に開けたとき true 、他方、false</returns>
		protected	virtual	bool OnOpen(string projectFileName)
		{
			return	true;
		}
		#endregion

		#region プロジェクトを名前を付けて保存
		/// <summary>
		/// プロジェクトを名前を付けて保存する。
		/// </summary>
		/// <param name="newProjectName">新プロジェクト名</param>
		/// <returns>プロジェクトを正常に保存できたとき true 、他方、false</returns>
		protected	virtual	bool OnSaveAs(string newProjectName, string newPath)
		{
			return	true;
		}
		#endregion

		#region プロジェクトを閉じる
		/// <summary>
		/// プロジェクトを閉じる。
		/// </summary>
		/// <returns>プロジェクトを正常に閉じたとき true 、他方、false</returns>
		protected	virtual	bool OnClose()
		{
			return	true;
		}
		#endregion
	
		#region 構成情報取得
		/// <summary>
		/// 現在開いているプロジェクトの構成情報を取得する
		/// </summary>
		/// <returns>構成情報</returns>
		protected	virtual	SetUpFile OnGetSetUpFile()
		{
			// The base getters return null. Callers must be ready for null whenever the derived
			// project type does not supply that file.
			return	null;
		}
		#endregion

		#region キー情報取得
		/// <summary>
		/// 現在開いているプロジェクトのキー情報を取得する
		/// </summary>
		/// <returns>キー情報</returns>
		protected	virtual	KeyFile OnGetKeyFile()
		{
			return	null;
		}
		#endregion

		#region パターン情報取得
		/// <summary>
		/// 現在開いているプロジェクトのパターン情報を取得する
		/// </summary>
		/// <returns>パターン情報</returns>
		protected	virtual	PatternFile OnGetPatternFile()
		{
			return	null;
		}
		#endregion

		#region スケジュール情報取得
		/// <summary>
		/// 現在開いているプロジェクトのスケジュール情報を取得する
		/// </summary>
		/// <returns>スケジュール情報</returns>
		protected	virtual	ScheduleFile OnGetScheduleFile()
		{
			return	null;
		}
		#endregion

		#region プロジェクト情報取得
		/// <summary>
		/// 現在開いているプロジェクトのプロジェクト情報を取得する
		/// </summary>
		/// <returns>プロジェクト情報</returns>
		protected	virtual	ProjectFile OnGetProjectFile()
		{
			return	null;
		}
		#endregion

		#region CM一覧ファイル取得
		/// <summary>
		/// 現在開いているプロジェクトのCM一覧ファイルを取得する
		/// </summary>
		/// <returns>CM一覧ファイル</returns>
		protected	virtual	CMListFile OnGetCMListFile()
		{
			return	null;
		}
		#endregion
		
		#region BGM一覧ファイル取得
		/// <summary>
		/// 現在開いているプロジェクトのBGM一覧ファイルを取得する
		/// </summary>
		/// <returns>BGM一覧ファイル</returns>
		protected	virtual	BGMListFile OnGetBGMListFile()
		{
			return	null;
		}
		#endregion

		#region プレイリスト情報取得
		/// <summary>
		/// 現在開いているプロジェクトのプレイリスト情報を取得する
		/// </summary>
		/// <returns>プレイリスト情報</returns>
		protected	virtual PlFile OnGetPlFile()
		{
			return	null;
		}
		#endregion

		#region パターン説明ファイル取得

		/// <summary>
		/// 現在開いているプロジェクトの親パターン説明情報を取得する
		/// </summary>
		protected	virtual PatternCommentFile OnGetPatternCommentFile()
		{
			return	null;
		}

		#endregion

		#region 年間管理表取得

		/// <summary>
		/// 現在開いているプロジェクトの年間管理表を取得する
		/// </summary>
		protected	virtual YearFile OnGetYearFile()
		{
			return	null;
		}

		#endregion

		#region エクスポート処理

		/// <summary> エクスポート処理 </summary>
		/// <param name="exportToDir"> エクスポート先ディレクトリ名</param>
		/// <returns> True：正常終了、False：異常終了</returns>
		protected	virtual bool OnExport( string exportToDir )
		{
			return	true;
		}

		#endregion

		#region インポート処理

		/// <summary> インポート処理 </summary>
		/// <param name="importFrom"> インポート元ディレクトリ名</param>
		/// <returns> True：正常終了、False：異常終了</returns>
		protected	virtual bool OnImport( string importFrom )
		{
			return	true;
		}

		#endregion

		#region エクスポート先パス取得

		/// <summary> エクスポート先パス取得 </summary>
		/// <returns> 存在パスArrayList</returns>
		protected	virtual ArrayList OnGetExportPath(string driveSelected)
		{
			return null;
		}

		#endregion
		#region インポート先パス取得

		/// <summary> インポート先パス取得 </summary>
		/// <returns> 存在パスArrayList</returns>
		protected	virtual ArrayList OnGetImportPath(string driveSelected)
		{
			return null;
		}

		#endregion

		#region プロジェクトで取り扱う全ファイルパス名の配列を返す

		/// <summary> プロジェクトで取り扱う全ファイルパス名の配列を返す </summary>
		/// <returns> プロジェクトで取り扱う全ファイルパス名の配列</returns>
		protected	virtual string[] OnGetAllFileNames()
		{
			return	null;
		}

		#endregion

		#region SCR->BIN変換処理

		/// <summary> SCR->BIN変換処理 </summary>
		/// <param name="szErrMsg"> エラー文字列取得用</param>
		/// <returns> true:成功 false:失敗</returns>
		protected virtual bool OnScr2Bin( ref string szErrMsg )
		{
			// The base neither converts anything nor touches szErrMsg, so the caller's string
			// comes back unchanged.
			return	true;
		}

		#endregion

		#region BIN->SCR変換処理

		/// <summary> BIN->SCR変換処理 </summary>
		/// <param name="szErrMsg"> エラー文字列取得用</param>
		/// <returns> true:成功 false:失敗</returns>
		protected virtual bool OnBin2Scr( ref string szErrMsg )
		{
			// This is the reverse conversion of the same pattern. The base also returns true and
			// leaves szErrMsg unchanged.
			return	true;
		}

		#endregion

	}
	#endregion
}
