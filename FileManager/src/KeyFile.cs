/*
 * Holds key settings in an in-memory INIFile (Keys) and reads or writes them through one
 * remembered file path. Create, Open and Save use the argument path, or the remembered _fileName
 * when none is given, and pass Keys to INIFile.WriteIni or ReadIni; Create and Open store the path
 * only after that call succeeds. ReadKeySettings and SetKeySettings map one category's keys to a
 * fixed set of string fields, and the category's type value decides which keys apply. Exceptions
 * inside the try blocks are rethrown as FileException with a message looked up by key.
 */
using System;
using System.IO;

namespace FileManager
{
	#region キー情報ファイルステータス管理クラス
	/// <summary>
	/// キー情報ファイルステータス管理クラス
	/// </summary>
	public	class KeyFile
	{
		#region INI 定数定義
		private const string TY		= "TYPE";
		private const string PAT	= "PATTERN";
		private const string MOD	= "MODE";
		private const string RLY	= "RY";
		private const string TIM	= "TIME";
		private const string PLAYLIST	= "PLAYLIST";
		private const string NON		= "NONE";
		#endregion

		#region メンバー変数
		/// <summary>
		/// キー情報ファイル名
		/// </summary>
		private	string _fileName;				
		/// <summary>
		/// キー情報
		/// </summary>
		public	INIFile Keys;					
		#endregion

		#region 構築処理
		/// <summary>
		/// 構築処理
		/// </summary>
		public	KeyFile()
		{
			// With no name, Save and Refresh return false until Create or Open supplies a path.
			_fileName	=null;
			Keys		=new INIFile();
		}

		/// <summary>
		/// 構築処理
		/// </summary>
		/// <param name="fileName">キー情報ファイル名</param>
		public	KeyFile(string fileName)
		{
			_fileName	=fileName;
			Keys		=new INIFile();
		}
		#endregion

		#region 保存
		/// <summary>
		/// ファイルの作成
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <returns>ファイルを正常に作成(保存)したとき true 、他方、false</returns>
		public	bool	Create(string fileName)
		{
			string szTempFileName = "";	// 一時ファイルの作成

			// A null or empty argument falls back to the remembered name; if that is also missing,
			// nothing is written and false is returned.
			if(fileName == null || fileName.Length == 0){
				if(_fileName == null || _fileName.Length == 0)return false;
				szTempFileName = _fileName;	
			}else{
				szTempFileName = fileName;
			}

			// 一時ファイルとして保存
			try{
				if( INIFile.WriteIni(Keys, szTempFileName)){
					// The path is remembered only after a successful write, so a failed write to a
					// new path leaves the previous target in place.
					_fileName = szTempFileName;
					return true;
				}else{
					return false;
				}
			}
			catch(Exception err)
			{
				throw(new FileException(FileManagerUtil.GetMessage("KEY_SAVE_ERR"), err));	
			}
		}
		#endregion

		#region オープン
		/// <summary>
		/// ファイルオープン
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <returns>処理に成功したとき true 、失敗したとき false</returns>
		public	bool	Open(string fileName)
		{
			string szTempFileName = "";

			// ファイルの名前の決定
			if(fileName == null)
			{
				if(_fileName == null || _fileName.Length == 0) return false;
				szTempFileName = _fileName;	
			}
			else if(fileName.Length == 0)
			{
				if(_fileName == null || _fileName.Length == 0) return false;
				szTempFileName = _fileName;			
			}
			else
			{
				szTempFileName = fileName;		
			}
			try
			{
				// Keys is replaced by the freshly read INIFile. If ReadIni throws, the assignments
				// are skipped, so Keys and _fileName keep their previous values.
				Keys			=INIFile.ReadIni(szTempFileName);
				_fileName		=szTempFileName;
				return true;
			}
			catch(Exception err)
			{
				throw(new FileException(FileManagerUtil.GetMessage("KEY_OPEN_ERR"), err));
			}
		}
		#endregion

		#region ファイル保存
		/// <summary>
		/// ファイルを上書き保存する。
		/// </summary>
		public	bool Save()
		{
			// Save never picks a path itself. It needs an earlier Create or Open to have stored
			// one.
			if(_fileName == null || _fileName.Length == 0)return false;
			try
			{
				return INIFile.WriteIni(Keys, _fileName);
			}		
			catch(Exception err)
			{
				throw(new FileException(FileManagerUtil.GetMessage("KEY_SAVE_ERR"), err));	
			}
		}
		#endregion

		#region ファイル名を付けて保存
		/// <summary>
		/// ファイルを名前を付けて保存する。
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		public	bool SaveAs(string fileName)
		{
			if(fileName == null || fileName.Length == 0)return false;
			try
			{
				// The current Keys are first written to the remembered file, and that file is then
				// copied over the new name. _fileName is left unchanged, so a later Save still
				// writes to the old path.
				if(!INIFile.WriteIni(Keys, _fileName))return false;
				System.IO.FileInfo info = new System.IO.FileInfo(_fileName);
				info.CopyTo(fileName, true);
				return true;
			}		
			catch(Exception err)
			{
				throw(new FileException(FileManagerUtil.GetMessage("KEY_SAVEAS_ERR"), err));	
			}
		}
		#endregion

		#region ファイルクローズ
		public	void	Close()
		{
			// An empty name counts as missing in Save, Open and Create, so they return false until
			// a path is given again. Keys is not cleared.
			_fileName="";
		}
		#endregion

		#region ファイルの再読み込み
		public	bool Refresh()
		{
			// Reloads from the remembered path, which replaces Keys and drops any edits that were
			// not saved.
			return(Open(null));
		}
		#endregion


		#region キー情報設定 : ReadKeySettings()
		/// <summary>
		/// 指定されたカテゴリのキー情報を読み込む
		/// </summary>
		/// <param name="categoryName">カテゴリ名</param>
		/// <param name="typeName">参照するタイプ名</param>
		/// <param name="PRName">参照するプレイリスト名</param>
		/// <param name="ORMode">参照するモード名</param>
		/// <param name="playCount">参照する再生回数</param>
		/// <param name="intTime">参照する時間間隔</param>
		/// <param name="shuffle">参照するシャッフルのオンオフフラグ</param>
		public bool ReadKeySettings(string categoryName, ref string typeName, ref string PRName, ref string ORMode, ref string playCount, ref string intTime, ref string shuffle, ref string emergency)
		{
			try
			{
				// A null or empty category returns false and leaves every ref argument unchanged.
				if(categoryName == null)return false;
				if(categoryName == "")return false;

				// A category without a Types value reports None and returns at once, leaving the
				// other ref arguments as the caller passed them.
				typeName = Keys.GetValue(categoryName, FileManagerUtil.Types);
				if(typeName == null){
					typeName = FileManagerUtil.None;
					return true;
				}
				
				if(typeName.Equals(FileManagerUtil.CM) || typeName.Equals(FileManagerUtil.BGM))
				{
					PRName=Keys.GetValue(categoryName, FileManagerUtil.PlayList);
					ORMode=Keys.GetValue(categoryName, FileManagerUtil.PlayMode);

					// Play count and interval are read only in ContMode. If the count string
					// equals IntTimeLessRepCount as text, the interval is not read and becomes
					// empty.
					if(ORMode.Equals(FileManagerUtil.ContMode))
					{
						playCount=Keys.GetValue(categoryName, FileManagerUtil.PlayCount);

						if(!playCount.Equals(FileManagerUtil.IntTimeLessRepCount.ToString()))
							intTime=Keys.GetValue(categoryName, FileManagerUtil.TimeInterval);
						else
							intTime = string.Empty;
					}
					else
					{
						playCount = string.Empty;
						intTime   = string.Empty;
					}

					shuffle=Keys.GetValue(categoryName, FileManagerUtil.Shuffle);

					// Emergency is read only for CM. BGM gets an empty string.
					if(typeName.Equals(FileManagerUtil.CM))
					{
						emergency=Keys.GetValue(categoryName, FileManagerUtil.Emergency);
					}
					else
					{
						emergency = string.Empty;
					}
				}
				else if(typeName.Equals(FileManagerUtil.PatternType))
				{
					PRName=Keys.GetValue(categoryName, FileManagerUtil.PatternType);
					ORMode=Keys.GetValue(categoryName, FileManagerUtil.Mode);
				}
				else if(typeName.Equals(FileManagerUtil.Make))
				{
					PRName=Keys.GetValue(categoryName, FileManagerUtil.Relay);
				}
				else if(typeName.Equals(FileManagerUtil.Recording))
				{
					PRName=Keys.GetValue(categoryName, FileManagerUtil.PlayList);
				}
				else if(typeName.Equals(FileManagerUtil.Deletion))
				{
					PRName=Keys.GetValue(categoryName, FileManagerUtil.PlayList);
				}

			}
			catch(Exception err)
			{
				throw(new FileException(FileManagerUtil.GetMessage("KEY_READ_ERR"), err));
			}

			return true;
		}
		#endregion

		#region キー情報設定 : SetKeySettings()
		/// <summary>
		/// 指定されたカテゴリにキー情報を書き込む
		/// </summary>
		/// <param name="categoryName">カテゴリ名</param>
		/// <param name="typeName">タイプ名</param>
		/// <param name="PRName">プレイリスト名</param>
		/// <param name="ORMode">モード名</param>
		/// <param name="playCount">再生回数</param>
		/// <param name="intTime">時間間隔</param>
		/// <param name="shuffle">シャッフルのオンオフフラグ</param>
		public bool SetKeySettings(string categoryName, string typeName, string PRName, string ORMode, string playCount, string intTime, string shuffle, string emergency)
		{
			try
			{
				if(categoryName == null)return false;
				if(categoryName == "")return false;

				//カテゴリが登録されているか
				bool	_bExist = false;
				// A linear scan of the category names decides whether the category must be added
				// before it is written.
				foreach(string cat in Keys.GetCategories()) 
				{
					if(cat.Equals(categoryName)) 
					{	// 存在していればキー情報をすべて削除する
						_bExist = true;
						break;
					}
				}
				if(!_bExist) 
				{	//カテゴリを追加
					Keys.AddCategory(categoryName);
				}
				{
					// An existing category is emptied key by key before the new values are
					// written, so no value from the previous type survives. A category that did
					// not exist is added first and then receives the values.
					string[] keys = Keys.GetKeys(categoryName);
					for(int i = 0; i < keys.Length; i++) 
					{
						Keys.DeleteValue(categoryName, keys[i]);
					}
					if(typeName.Equals(FileManagerUtil.CM) || typeName.Equals(FileManagerUtil.BGM)) 
					{
						Keys.DeleteValue(categoryName, FileManagerUtil.PlayList);
						if(typeName.Equals(FileManagerUtil.CM))
						{
							Keys.AddValue(categoryName, FileManagerUtil.Types, FileManagerUtil.CM);
						}
						else if(typeName.Equals(FileManagerUtil.BGM))
						{
							Keys.AddValue(categoryName, FileManagerUtil.Types, FileManagerUtil.BGM);
						}
						Keys.AddValue(categoryName, FileManagerUtil.PlayList, PRName);
						Keys.AddValue(categoryName, FileManagerUtil.PlayMode, ORMode);
						// Count and interval are stored only in ContMode and only when they are
						// non-empty. The interval is also skipped when the count equals
						// IntTimeLessRepCount, which mirrors ReadKeySettings.
						if(ORMode.Equals(FileManagerUtil.ContMode))
						{
							if(!playCount.Equals(string.Empty))
								Keys.AddValue(categoryName, FileManagerUtil.PlayCount, playCount);

							if(!playCount.Equals(FileManagerUtil.IntTimeLessRepCount.ToString()))
							{
								if(!intTime.Equals(string.Empty))
									Keys.AddValue(categoryName, FileManagerUtil.TimeInterval, intTime);
							}
						}
						Keys.AddValue(categoryName, FileManagerUtil.Shuffle, shuffle);

						// PRName must parse as an integer. Otherwise int.Parse throws after the
						// old keys are already deleted and some new ones written, and the
						// exception surfaces as FileException.
						int playList = int.Parse(PRName);

						// Whether Emergency is stored depends on the playlist number lying in the
						// inclusive CM range, not on typeName.
						if(	playList >= FileManagerUtil.PlaylistCMStart &&
							playList <= FileManagerUtil.PlaylistCMEnd )
						{
							Keys.AddValue(categoryName, FileManagerUtil.Emergency, emergency);
						}
					} 
					else if(typeName.Equals(FileManagerUtil.PatternType)) 
					{
						Keys.AddValue(categoryName, FileManagerUtil.Types, FileManagerUtil.PatternType);
						Keys.AddValue(categoryName, FileManagerUtil.PatternType, PRName);
						Keys.AddValue(categoryName, FileManagerUtil.Mode, ORMode);
					}  
					else if(typeName.Equals(FileManagerUtil.Make))
					{
						Keys.AddValue(categoryName, FileManagerUtil.Types, FileManagerUtil.Make);
						Keys.AddValue(categoryName, FileManagerUtil.Relay, PRName);
					}
					else if(typeName.Equals(FileManagerUtil.Recording))
					{
						Keys.AddValue(categoryName, FileManagerUtil.Types, FileManagerUtil.Recording);
						Keys.AddValue(categoryName, FileManagerUtil.PlayList, PRName);
					}
					else if(typeName.Equals(FileManagerUtil.Deletion))
					{
						Keys.AddValue(categoryName, FileManagerUtil.Types, FileManagerUtil.Deletion);
						Keys.AddValue(categoryName, FileManagerUtil.PlayList, PRName);
					}
					else
					{
						// An unrecognised type is stored as its Types value alone, with no further
						// keys.
						Keys.AddValue(categoryName, FileManagerUtil.Types, typeName);
					}

				} //カテゴリが登録されているか
			}
			catch(Exception err)
			{
				throw(new FileException(FileManagerUtil.GetMessage("KEY_SET_ERR"), err));
			}

			return true;
		}
		#endregion
	
		#region バイナリ登録分削除処理(共通プロパティから指定するとき(生成) 時)
		/// <summary>
		/// 共通PROPから指定された時の既存キー情報を削除する
		/// </summary>
		/// <returns></returns>
		public bool DeleteBinarySections() 
		{
			// Deletes the categories named ControlInputSec followed by each number from
			// DirectCISecCount + 1 through BinaryCISecCount. For example, counts 2 and 5 remove
			// the suffixes 3, 4 and 5. Nothing is removed when the first count is not below the
			// second.
			for(int i = FileManagerUtil.DirectCISecCount + 1; i <= FileManagerUtil.BinaryCISecCount; i++) 
			{
				string key = FileManagerUtil.ControlInputSec + i;
				// キーを削除する
				Keys.DeleteCategory(key);
			}
			// The result is true in every case, because no outcome of the deletions is checked.
			return true;
		}
		#endregion

	}
	#endregion
}
