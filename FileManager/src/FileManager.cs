/*
 * Holds device setup values in memory and moves them to and from a binary file with a fixed field
 * order. It also keeps a year and month in an INI document through INIFile. Both classes remember
 * one current file name: Create or Open sets it, Save writes back to it, SaveAs writes it and then
 * copies it to another path without adopting that path, Close clears it, and Refresh reopens it.
 * SetUpFile writes every field in one pass in SaveFile and reads them back in the same order in
 * PopulateValuesFromFile, so the two methods must change together. I/O failures come back as
 * FileException with a message looked up by key, while an empty argument or no stored name usually
 * ends a call with false. Two plain structs carry path pairs and recent-project entries.
 */
using System;
using System.Text;
using System.IO;

namespace FileManager
{
	/// <summary>
	/// 基本機能ファイルクラス
	/// </summary>
	public class SetUpFile
	{
		#region フィールド
		// 未使用領域のバイト数
		private const int _unusedBytes = 16;
		// 未使用領域の初期値（各バイトこの値を持たせる）
		private const byte _unusedValue = 0;
		// ファイル名
		private string _fileName;
		// LCD条件設定
		private byte _lcdBackLightSetting;
		// 自動起動設定
		private byte _autoStartSetting;
		// AMP同期時間
		private byte _ampSyncTime;
		// 出力レベル設定
		private byte _outputLevel;
		// シリアルポート設定
		private byte _serialPort;
		// 拡張設定
		private byte _enhancingSetting;
		// BGM同期出力時間
		private ushort _bgmSyncOutputTime;
		// フェード開始設定
		private byte _fadeInCurve;
		// フェード曲線設定
		private byte _fadeOutCurve;
		// 記録設定
		private byte _recordingMode;
		// リレー名
		private string _ry1Name;
		private string _ry2Name;
		private string _ry3Name;
		private string _ry4Name;
		private string _ry5Name;
		private string _ry6Name;
		private string _ry7Name;
		private string _ry8Name;
		// BGM同期出力
		private byte _bgmSyncOutputMode;
		// 未使用ブロック--未だ使用していない領域全体
		// 制御入力設定
		private byte _controlInputMode;
		// 出力設定
		private byte _outputMode;
		// 起動優先設定
		private byte _startPriorityMode;
		// CM同期時間
		private byte _cmSyncOutputMode;
		// CM出力時間
		private ushort _cmSyncOutputTime;
		// CMブランク
		private byte _blankInterval;
		// 外部入力レベル
		private byte _externalInputLevel;
		// 優先ソース
		private byte _prioritySoundSource;
		// 合成音量
		private byte _mixingLevel;
		// 優先フェードアウト
		private byte _fadeInOut;
		// パディング
		private byte _padding;

		/// <summary>
		/// LCD条件設定
		/// 基本機能画面の「LCD輝度」に対応
		/// </summary>
		public byte LCDBackLightSetting
		{
			// Plain byte properties like this one do no range checking: any byte is stored and
			// later written to the file as is.
			get { return _lcdBackLightSetting;	}
			set { _lcdBackLightSetting = value; }
		}
		
		/// <summary>
		/// 自動起動設定
		/// 基本機能画面の「システム機器起動」に対応
		/// </summary>
		public byte AutoStartSetting
		{
			get { return _autoStartSetting;	}
			set { _autoStartSetting = value; }
		}
		
		/// <summary>
		/// AMP同期時間
		/// 基本機能画面の「アンプ出力時間」に対応
		/// </summary>
		public byte AmpSyncTime
		{
			get { return _ampSyncTime;	}
			set { _ampSyncTime = value; }
		}
		
		/// <summary>
		/// 出力レベル設定
		/// 基本機能画面の「基本レベル」に対応
		/// </summary>
		public byte OutputLevel
		{
			get { return _outputLevel;	}
			set { _outputLevel = value; }
		}

		/// <summary>
		/// シリアルポート設定
		/// 基本機能画面の「シリアルポート」に対応
		/// </summary>
		public byte SerialPort
		{
			get { return _serialPort;	}
			set { _serialPort = value; }
		}
		
		/// <summary>
		/// 拡張設定
		/// 基本機能画面の「拡張機能」に対応
		/// </summary>
		public byte EnhancingSetting
		{
			get { return _enhancingSetting;	}
			set { _enhancingSetting = value; }
		}
		
		/// <summary>
		/// BGM同期出力時間
		/// 基本機能画面の「入力遅延ライン数」に対応
		/// </summary>
		public ushort BGMSyncOutputTime
		{
			// The file stores this value in two bytes, which BinaryWriter writes in little-endian
			// order.
			get { return _bgmSyncOutputTime;	}
			set { _bgmSyncOutputTime = value;	}
		}
		
		/// <summary>
		/// フェード開始設定
		/// 基本機能画面の「フェード開始時間」に対応
		/// </summary>
		public byte FadeInCurve
		{
			get { return _fadeInCurve;	}
			set { _fadeInCurve = value;	}
		}
		
		/// <summary>
		/// フェード曲線設定
		/// 基本機能画面の「フェードアウト曲線」に対応
		/// </summary>
		public byte FadeOutCurve
		{
			get { return _fadeOutCurve;	}
			set { _fadeOutCurve = value;	}
		}

		/// <summary>
		/// リレー１名
		/// 各リレー名称の対応
		/// </summary>
		public string RY1Name
		{
			get { return _ry1Name;	}
			set 
			{ 
				// Names of RelayNameLength characters or more are cut to RelayNameLength - 1
				// characters, so a single-byte name always leaves at least one zero byte in its
				// file block. Shorter names are kept whole.
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry1Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry1Name = value; 
			}
		}

		/// <summary>
		/// RY2Name to RY8Name repeat the RY1Name trimming rule, each for its own field.
		/// </summary>
		public string RY2Name
		{
			get { return _ry2Name;	}
			set 
			{ 
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry2Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry2Name = value; 
			}
		}

		public string RY3Name
		{
			get { return _ry3Name;	}
			set 
			{ 
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry3Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry3Name = value; 
			}
		}

		public string RY4Name
		{
			get { return _ry4Name;	}
			set 
			{ 
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry4Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry4Name = value; 
			}
		}

		public string RY5Name
		{
			get { return _ry5Name;	}
			set 
			{ 
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry5Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry5Name = value; 
			}
		}

		public string RY6Name
		{
			get { return _ry6Name;	}
			set 
			{ 
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry6Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry6Name = value; 
			}
		}

		public string RY7Name
		{
			get { return _ry7Name;	}
			set 
			{ 
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry7Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry7Name = value; 
			}
		}

		public string RY8Name
		{
			get { return _ry8Name;	}
			set 
			{ 
				if (value.Length >= FileManagerUtil.RelayNameLength)
					_ry8Name = value.Substring(0, FileManagerUtil.RelayNameLength - 1); 
				else
					_ry8Name = value; 
			}
		}
		
		/// <summary>
		/// BGM同期出力
		/// 基本機能画面の「アンプON」に対応
		/// </summary>
		public byte BGMSyncOutputMode
		{
			get { return _bgmSyncOutputMode;	}
			set { _bgmSyncOutputMode = value;	}
		}

		/// <summary>
		/// 制御入力設定
		/// 基本機能画面の「外部アナログ入力」に対応
		/// </summary>
		public byte ControlInputMode
		{
			get { return _controlInputMode;	}
			set { _controlInputMode = value;	}
		}
		
		/// <summary>
		/// 出力設定
		/// 基本機能画面の「合成出力」に対応
		/// </summary>
		public byte OutputMode
		{
			get { return _outputMode;	}
			set { _outputMode = value;	}
		}
		
		/// <summary>
		/// 起動優先設定
		/// 基本機能画面の優先起動設定に対応
		/// "0":優先起動"1":VT優先"2":RD優先
		/// </summary>
		public byte StartPriorityMode
		{
			get { return _startPriorityMode;	}
			set { _startPriorityMode = value;	}
		}
		
		/// <summary>
		/// CM同期時間
		/// 基本機能画面の「CM同期」に対応
		/// "0"：OFF"1":ON
		/// </summary>
		public byte CMSyncOutputMode
		{
			get { return _cmSyncOutputMode;	}
			set { _cmSyncOutputMode = value;	}
		}
		
		/// <summary>
		/// CM出力時間
		/// 基本機能画面の「CM同期出力時間」に対応
		/// </summary>
		public ushort CMSyncOutputTime
		{
			get { return _cmSyncOutputTime;	}
			set { _cmSyncOutputTime = value;	}
		}

		/// <summary>
		/// CMブランク
		/// 基本機能画面の「CMブランク」に対応
		/// </summary>
		public byte CMBlankInterval
		{
			// _blankInterval packs two flags: the low nibble holds the CM blank and the high
			// nibble holds the BGM blank. This getter returns only the low four bits, so a stored
			// 0x11 reads as 1.
			get { return (byte) (_blankInterval & 0x0F);	}
			// The setter handles only a high nibble of 0 or 1. If a file supplied another high
			// nibble, such as 0x2, neither branch runs and the byte stays unchanged.
			set
			{
				// 上位半バイトのみ取得
				int blank = _blankInterval & 0xF0;

				// 上位半バイトが0に対応するもの
				if (blank == 0)
				{
					// Only 1 sets the CM flag. A value of 0, or any other value, clears it.
					if (value == 1)
						_blankInterval = 0x01;
					else
						_blankInterval = 0x00;
				}
				// 上位半バイトが1に対応するもの
				else if (blank == 0x10)
				{
					// The BGM half stays at 1 while the CM half is rewritten: a stored 0x10
					// becomes 0x11 for a value of 1, or 0x10 otherwise.
					if (value == 1)
						_blankInterval = 0x11;
					else
						_blankInterval = 0x10;
				}
			}
		}
		
		/// <summary>
		/// BGMブランク
		/// 基本機能画面の「BGMブランク」に対応
		/// </summary>
		public byte BGMBlankInterval
		{
			// The high nibble is shifted down, so a stored 0x10 or 0x11 both read as 1.
			get { return (byte) ((_blankInterval & 0xF0) >> 4);	}
			// This mirrors the CMBlankInterval setter: the low nibble must be 0 or 1, or the
			// assignment leaves the byte unchanged.
			set
			{
				// 下位半バイトのみ取得
				int blank = _blankInterval & 0x0F;

				// 下位半バイトが0に対応するもの
				if (blank == 0)
				{
					if (value == 1)
						_blankInterval = 0x10;
					else
						_blankInterval = 0x00;
				}
				// 下位半バイトが1に対応するもの
				else if (blank == 1)
				{
					// The CM half stays at 1: a value of 1 gives 0x11, and anything else gives
					// 0x01.
					if (value == 1)
						_blankInterval = 0x11;
					else
						_blankInterval = 0x01;
				}
			}
		}

		/// <summary>
		/// 外部入力レベル
		/// 基本機能画面の「外部入力レベル」に対応
		/// </summary>
		public byte ExternalInputLevel
		{
			get { return _externalInputLevel;	}
			set { _externalInputLevel = value;	}
		}
		
		/// <summary>
		/// 優先ソース
		/// 基本機能画面の「音源切替ソース」に対応
		/// </summary>
		public byte PrioritySoundSource
		{
			get { return _prioritySoundSource;	}
			set { _prioritySoundSource = value;	}
		}
		
		/// <summary>
		/// 合成音量
		/// 基本機能画面の「合成レベル」に対応
		/// </summary>
		public byte MixingLevel
		{
			get { return _mixingLevel;	}
			set { _mixingLevel = value;	}
		}
		
		/// <summary>
		/// 優先フェードアウト
		/// 基本機能画面の「フェードアウト」に対応
		/// "0"：OFF"1":ON
		/// </summary>
		public byte FadeInOut
		{
			get { return _fadeInOut;	}
			set { _fadeInOut = value;	}
		}

		#endregion

		#region コンストラクタ

		/// <summary>
		/// 基本機能ファイル処理クラスを初期化する
		/// </summary>
		/// <param name="file">基本機能ファイル名</param>
		public SetUpFile(string file)
		{
			// Unlike the parameterless constructor, this one writes the default values to the file
			// at once, creating or overwriting it. A write failure comes back as FileException
			// from SaveFile.
			if(file != null)
				_fileName = file;
			else
				_fileName = "";//デフォルト値を取得できない
				
			// デフォルト値の設定
			PopulateDefaultValues();

			// ファイルに出力
			SaveFile();
		}

		/// <summary>
		/// 基本機能ファイル処理クラスを初期化する
		/// </summary>
		public SetUpFile()
		{
			// Defaults are set in memory only and no file is touched, so Save and Refresh return
			// false until Create or Open supplies a name.
			_fileName = "";

			// デフォルト値の設定
			PopulateDefaultValues();
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 基本機能ファイルを新規作成する
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		public bool Create(string fileName)
		{
			// A null argument keeps the stored name, so Create(null) re-creates the current file.
			// An empty argument is rejected before any I/O.
			if (fileName != null)
			{
				if (fileName.Length == 0)	// 引数の妥当性チェック
					return false;
				else
					_fileName = fileName;	// 基本機能ファイル名の設定
			}

			try
			{
				// ファイル作成
				FileStream file = new FileStream(_fileName, FileMode.Create);
				// The stream is opened and closed only to create or truncate the file. SaveFile
				// then opens the file again to write the contents.
				file.Close();

				// デフォルト値の設定
				PopulateDefaultValues();

				// ファイルに出力
				SaveFile();
			}
			catch (Exception e)
			{
				// The stored name is cleared on failure, so later Save calls return false. A
				// FileException from SaveFile is wrapped again as the inner exception.
				_fileName = "";
				throw new FileException(FileManagerUtil.GetMessage("SETUP_CREATE_ERR"), e);
			}

			return true;
		}

		/// <summary>
		/// 基本機能ファイルを開く
		/// </summary>
		/// <param name="fileName">読み込むファイル名。既にファイル名が指定されていればnull</param>
		public bool Open(string fileName)
		{
			string file;

			// A null argument re-reads the current file. An empty argument is refused, whereas
			// YearFile.Open treats an empty string like null.
			if (fileName == null)		// 前回指定されたファイル名を使用する場合
			{
				if (_fileName.Length == 0)
					return false;
				else
					file = _fileName;
			}
			else						// 引数で渡されたファイル名を使用する場合
			{
				if (fileName.Length == 0)// 引数の妥当性チェック
					return false;
				else
					file = fileName;
			}
			// 基本機能ファイル名の設定
			_fileName = file;
			// _fileName is set first because PopulateValuesFromFile reads from it. On failure the
			// name is cleared, but fields read before the error keep their new values, so a
			// truncated file leaves its leading fields updated.
			try
			{
				// 値をファイルから取得
				PopulateValuesFromFile();
            }
			catch (FileException e)
			{
				_fileName = "";
				// PopulateValuesFromFile wraps every exception as FileException, so this catch
				// sees all read failures.
				throw e;
			}

			return true;
		}

		/// <summary>
		/// 基本機能ファイルを保存する
		/// </summary>
		public bool Save()
		{
			// Without a stored name there is nothing to write to. A write failure is not caught
			// here and reaches the caller as FileException.
			if(_fileName.Length == 0)
				return false;

			// ファイルに出力
			SaveFile();

			return true;
		}

		/// <summary>
		/// 基本機能ファイルを別名で保存する
		/// </summary>
		/// <param name="file">別名で保存するファイル名</param>
		public bool SaveAs(string file)
		{
			if (file == null || file.Length == 0)		// 引数の妥当性チェック
				return false;

			if(_fileName.Length == 0)
				return false;
			
			// The current file is written first and then copied over any existing target.
			// _fileName keeps pointing at the original, so later Save calls update the original,
			// not the copy.
			try
			{
				// ファイルに出力
				SaveFile();
				// 指定したファイル名でコピー
				System.IO.FileInfo sfile = new System.IO.FileInfo(_fileName);
				sfile.CopyTo(file,true);
			}
			catch (Exception e)
			{
				throw new FileException(FileManagerUtil.GetMessage("SETUP_SAVEAS_ERR"), e);
			}
			return true;
		}

		/// <summary>
		/// 基本機能ファイルを閉じる
		/// </summary>
		public void Close()
		{
			// ファイルに出力
			SaveFile();
			// Current values are written before the name is forgotten. After this, Save and
			// Refresh return false until a new name is set.
			_fileName = "";
		}

		/// <summary>
		/// ファイル情報を再取得する
		/// 直前に別名保存したファイルは
		/// ファイル名を指定していないので再取得できない
		/// </summary>
		public bool Refresh()
		{
			// Re-reads the current file, replacing any unsaved in-memory changes.
			return Open(null);
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// デフォルト値を設定する
		/// </summary>
		private void PopulateDefaultValues()
		{
			// LCD条件の設定(0)
			_lcdBackLightSetting = 0;
			// 自動起動設定(0)
			_autoStartSetting = 0;
			// AMP同期時間(5) 単位は時
			_ampSyncTime = 5;
			// 基本レベル(0x05)
			_outputLevel = 5;
			// シリアルポート(0=UART)
			_serialPort = 0;
			// 拡張機能(0:拡張しない)
			_enhancingSetting = 0;
			// BGM同期出力時間
			_bgmSyncOutputTime = 0;
			// フェード開始時間
			_fadeInCurve = 0;
			// フェードアウト曲線
			_fadeOutCurve = 0;
			// デジタル記録
			_recordingMode = (byte)1;
			// リレー名
			_ry1Name = FileManagerUtil.Relay1Default;
			// Relay names are reset directly from the FileManagerUtil defaults, bypassing the
			// length trim in the RY setters.
			_ry2Name = FileManagerUtil.Relay2Default;
			_ry3Name = FileManagerUtil.Relay3Default;
			_ry4Name = FileManagerUtil.Relay4Default;
			_ry5Name = FileManagerUtil.Relay5Default;
			_ry6Name = FileManagerUtil.Relay6Default;
			_ry7Name = FileManagerUtil.Relay7Default;
			_ry8Name = FileManagerUtil.Relay8Default;
			// BGM同期(0):OFF
			_bgmSyncOutputMode = 0;
			// 制御入力設定
			// 外部アナログ入力
			_controlInputMode = 0;
			// 出力設定(0)
			//「合成出力」
			_outputMode = 0;
			// 優先設定(0)
			//「優先起動」
			_startPriorityMode = 0;
			// CM同期(0):OFF
			_cmSyncOutputMode = 0;
			// CM出力時間
			_cmSyncOutputTime = 0;
			// CM,BGMブランク
			_blankInterval	= 0;
			// 外部入力レベル(9)
			_externalInputLevel = 9;
			// 音源切替ソース(5)
			_prioritySoundSource = 5;
			// 合成音量(4)
			_mixingLevel = 4;
			// フェードアウト(0):OFF
			_fadeInOut = 0;
			// パディング
			_padding = 0;
		}

		// バイナリ書き込み
		private bool SaveFile()
		{
			// The layout is 11 leading bytes (one of its fields is two bytes wide), eight name
			// blocks, the BGM sync byte, 16 reserved zero bytes, then 12 bytes ending in padding.
			// That makes 40 + 8 × RelayNameLength bytes in total, for example 168 bytes when
			// RelayNameLength is 16.
			FileStream write = null;
			BinaryWriter bWrite = null;
			try
			{
				// 出力ファイル作成
				write = new FileStream(_fileName,FileMode.Create);

				// 書き込み用のストリーム
				bWrite = new BinaryWriter(write);

				// ポインタをファイルの先頭に設定
				bWrite.Seek(0,SeekOrigin.Begin);

				//各フィールド内容を順番に書き込んでいく
				bWrite.Write(_lcdBackLightSetting);
				bWrite.Write(_autoStartSetting);
				bWrite.Write(_ampSyncTime);
				bWrite.Write(_outputLevel);
				bWrite.Write(_serialPort);
				bWrite.Write(_enhancingSetting);
				bWrite.Write(_bgmSyncOutputTime);
				bWrite.Write(_fadeInCurve);
				bWrite.Write(_fadeOutCurve);

				// _recordingMode has no public property. It is 1 after defaults and otherwise only
				// carries through from a file that was read.
				bWrite.Write(_recordingMode);

				// A new zeroed buffer is used for each name. Bytes past the encoded name stay 0,
				// and Length() stops at the first 0 when reading. A name whose encoded bytes
				// exceed RelayNameLength is cut at a character boundary to fit, which can happen
				// with multi-byte characters even after the setter's trim.
				byte[] ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry1Name, ryName);
				bWrite.Write(ryName);
				ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry2Name, ryName);
				bWrite.Write(ryName);
				ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry3Name, ryName);
				bWrite.Write(ryName);
				ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry4Name, ryName);
				bWrite.Write(ryName);
				ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry5Name, ryName);
				bWrite.Write(ryName);
				ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry6Name, ryName);
				bWrite.Write(ryName);
				ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry7Name, ryName);
				bWrite.Write(ryName);
				ryName = new byte[FileManagerUtil.RelayNameLength];
				EncodeRelayName(_ry8Name, ryName);
				bWrite.Write(ryName);

				bWrite.Write(_bgmSyncOutputMode);

				// The reserved bytes are always written as zero. On read they are skipped, not
				// stored.
				for(int i=0;i<_unusedBytes;i++)
				{
					bWrite.Write(_unusedValue);
				}

				// From here on, the order must match the reads in PopulateValuesFromFile that
				// begin at _controlInputMode.
				bWrite.Write(_controlInputMode);
				bWrite.Write(_outputMode);
				bWrite.Write(_startPriorityMode);
				bWrite.Write(_cmSyncOutputMode);
				bWrite.Write(_cmSyncOutputTime);
				bWrite.Write(_blankInterval);
				bWrite.Write(_externalInputLevel);
				bWrite.Write(_prioritySoundSource);
				bWrite.Write(_mixingLevel);
				bWrite.Write(_fadeInOut);
				// _padding is only ever assigned 0, so the written padding byte is always 0, and
				// it is never read back.
				bWrite.Write(_padding);
				// ファイルを閉じる
				bWrite.Close();
				write.Close();
			}
			catch (Exception e)
			{
				// Any failure, including an empty file name, becomes FileException with the
				// SETUP_SAVE_ERR message.
				throw new FileException(FileManagerUtil.GetMessage("SETUP_SAVE_ERR"), e);
			}
			finally
			{
				//いかなる場合でもファイルを閉じる
				if (bWrite != null)
					bWrite.Close();
				// The finally block closes both objects again on every path. A second Close on an
				// already closed stream or writer has no further effect.
				if (write != null)
					write.Close();
			}

			// Returns true on every path that does not throw.
			return true;
		}

		//　バイナリ読み込み
		private void PopulateValuesFromFile()
		{
			// FileMode.Open requires the file to exist. A missing file throws and is wrapped with
			// the SETUP_OPEN_ERR message.
			FileStream read = null;
			BinaryReader bRead = null;
			try
			{
				// 読み込みファイルを開く
				read = new FileStream(_fileName,FileMode.Open);
				
				// ファイルサイズが0の場合はデフォルト値を設定
				if(read.Length == 0)
				{
					// An empty file is treated as new: defaults are loaded, and the return still
					// runs the finally block, which closes the stream.
					PopulateDefaultValues();
					return;
				}

				// 読み込み用のストリーム
				bRead = new BinaryReader(read);

				// Fields are read in the exact order SaveFile writes them. BinaryReader reads the
				// two-byte values little-endian, to match the writer.
				_lcdBackLightSetting = bRead.ReadByte();
				_autoStartSetting = bRead.ReadByte();
				_ampSyncTime = bRead.ReadByte();
				_outputLevel = bRead.ReadByte();
				_serialPort = bRead.ReadByte();
				_enhancingSetting = bRead.ReadByte();
				_bgmSyncOutputTime = bRead.ReadUInt16();
				_fadeInCurve = bRead.ReadByte();
				_fadeOutCurve = bRead.ReadByte();
				
				_recordingMode = bRead.ReadByte();

				byte[] ryName = new byte[FileManagerUtil.RelayNameLength];
				// ReadBytes returns fewer bytes only at end of file. Length then limits decoding
				// to the bytes before the first zero, or the whole block if it has no zero.
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				// Encoding.Default is used both here and in EncodeRelayName, so a file read under
				// a different default encoding than the one it was written with can decode
				// differently.
				_ry1Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				_ry2Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				_ry3Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				_ry4Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				_ry5Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				_ry6Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				_ry7Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));
				ryName = bRead.ReadBytes(FileManagerUtil.RelayNameLength);
				_ry8Name = System.Text.Encoding.Default.GetString(ryName,0,Length(ryName));

				_bgmSyncOutputMode = bRead.ReadByte();

				// The reserved bytes are consumed and discarded to reach the next field.
				bRead.ReadBytes(_unusedBytes);

				_controlInputMode = bRead.ReadByte();
				_outputMode = bRead.ReadByte();
				_startPriorityMode = bRead.ReadByte();
				_cmSyncOutputMode = bRead.ReadByte();
				_cmSyncOutputTime = bRead.ReadUInt16();
				_blankInterval = bRead.ReadByte();
				_externalInputLevel = bRead.ReadByte();
				_prioritySoundSource = bRead.ReadByte();
				_mixingLevel = bRead.ReadByte();
				// The trailing padding byte is not read, so a file one byte short of the full
				// layout still loads.
				_fadeInOut = bRead.ReadByte();
				// 以下は読み込まない
				// パディング
			}
			catch (Exception e)
			{
				// A file shorter than the layout fails with EndOfStreamException at the first
				// missing field, and that exception is wrapped here.
				throw new FileException(FileManagerUtil.GetMessage("SETUP_OPEN_ERR"), e);
			}
			finally
			{
				//いかなる場合でもファイルを閉じる
				if (bRead != null)
					bRead.Close();
				if (read != null)
					read.Close();
			}
		}
		/// <summary>
		/// Counts the bytes before the first zero, or returns the full length when there is no
		/// zero. For example, {0x41, 0x42, 0x00, 0x43} gives 2.
		/// </summary>
		private int Length(byte[] obj)
		{
			int cnt=0;
			if(obj.Length==0)return 0;
			for(int i=0;i<obj.Length;++i)
			{
				if(obj[i]==0x00)break;
				cnt++;
			}
			return cnt;
		}

		// リレー名を固定長バッファに収まる文字数でエンコードする
		private void EncodeRelayName(string name, byte[] buf)
		{
			int len = name.Length;
			// Drops one character at a time until the encoded bytes fit. For example, three
			// two-byte characters in a 4-byte buffer encode to 6, which is over 4, so the count
			// drops to 2 characters, which give 4 bytes and fit.
			while (len > 0 && System.Text.Encoding.Default.GetByteCount(name.Substring(0, len)) > buf.Length)
				len--;
			// Bytes beyond the encoded length are left as they are, so the caller must pass a
			// zeroed buffer. An empty name writes nothing.
			System.Text.Encoding.Default.GetBytes(name, 0, len, buf, 0);
		}
		#endregion
	}

	/// <summary>
	/// year.ini処理クラス
	/// </summary>
	public class YearFile
	{
		/// <summary>
		/// An empty string means no file is current, and it makes Save, Open(null) and Refresh
		/// return false.
		/// </summary>
		private string _fileName;

		/// <summary>
		/// Public and replaceable: Open swaps in a new INIFile from ReadIni, and callers may edit
		/// it directly before Save.
		/// </summary>
		public INIFile Year;

		#region コンストラクタ
		/// <summary>
		/// YearFileクラスのコンストラクタ（引数なし）
		/// </summary>
		public YearFile ()
		{
			_fileName = "";
			Year = new INIFile ();
		}

		/// <summary>
		/// YearFileクラスのコンストラクタ
		/// </summary>
		/// <param name="fileName">プロジェクトファイル名</param>
		public YearFile (string fileName)
		{
			// Only stores the name. Nothing is read or written until Open or Create is called.
			_fileName = fileName;

			Year = new INIFile ();
		}
		#endregion

		#region プライベートメソッド
		/// <summary>
		/// デフォルト値のYear.iniを作成
		/// </summary>
		private void CreateDefaultYear ()
		{
			// カテゴリを追加
			Year.AddCategory (FileManagerUtil.YearCategory);

			// Year and month come from the local clock when Create runs and are stored as plain
			// decimal strings, so July is stored as "7" with no leading zero.
			System.DateTime today = System.DateTime.Today;

			Year.AddValue (FileManagerUtil.YearCategory, FileManagerUtil.YearKey, today.Year.ToString ());

			Year.AddValue (FileManagerUtil.YearCategory, FileManagerUtil.MonthKey, today.Month.ToString ());
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 外部化ファイルを新規作成する
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		public bool Create (string fileName)
		{
			string file;

			// 引数の妥当性チェック
			if ((fileName == null) || (fileName.Length == 0)) {
				// A null or empty argument falls back to the stored name. Create returns false
				// only when both are empty.
				if (_fileName.Length == 0)
					return false;
				else
					file = _fileName;
			} else {
				file = fileName;
			}

			// CreateDefaultYear changes Year in memory before the write, so its entries remain
			// even if WriteIni fails.
			try {
				// デフォルト値を設定
				CreateDefaultYear ();

				// ファイル書き込み
				if (INIFile.WriteIni (Year, file)) {
					// If WriteIni returns false, the name is not kept and Create returns false.
					_fileName = file;	// ファイル名の保存
				} else {
					return false;
				}
			} catch (Exception e) {
				throw new FileException (FileManagerUtil.GetMessage ("YEAR_CREATE_ERR"), e);
			}
			return true;
		}

		/// <summary>
		/// 外部化ファイルを開く
		/// </summary>
		/// <param name="fileName">読み込むファイル名。既にファイル名が指定されていればnull</param>
		public bool Open (string fileName)
		{
			string file;

			// Unlike SetUpFile.Open, an empty string is treated like null here and reuses the
			// stored name.
			if (fileName == null) {		// 前回指定されたファイル名を使用する場合
				if (_fileName.Length == 0)
					return false;
				else
					file = _fileName;
			} else if (fileName.Length == 0) {	// 引数の妥当性チェック
				if (_fileName.Length == 0)
					return false;
				else
					file = _fileName;
			} else {					// 引数で渡されたファイル名を使用する場合
				file = fileName;
			}

			try {
				// Year and _fileName change only after ReadIni returns. On an exception both keep
				// their previous values, whereas SetUpFile.Open clears its name.
				Year = INIFile.ReadIni (file);

				_fileName = file;
				return true;
			} catch (Exception e) {
				throw new FileException (FileManagerUtil.GetMessage ("YEAR_OPEN_ERR"), e);
			}
		}

		/// <summary>
		/// 外部化ファイルを保存する
		/// </summary>
		public bool Save ()
		{
			// The null check also covers a null name, which the string constructor can store.
			if (_fileName == null || _fileName.Length == 0)
				return false;

			try {
				// Returns the WriteIni result directly. Exceptions become FileException with the
				// YEAR_SAVE_ERR message.
				return INIFile.WriteIni (Year, _fileName);
			} catch (Exception e) {
				throw new FileException (FileManagerUtil.GetMessage ("YEAR_SAVE_ERR"), e);
			}
		}

		/// <summary>
		/// 外部化ファイルを別名で保存する
		/// </summary>
		/// <param name="fileName">別名で保存するファイル名</param>
		public bool SaveAs (string fileName)
		{
			if (fileName == null || fileName.Length == 0)		// 引数の妥当性チェック
				return false;

			try {
				// A failed WriteIni returns false without copying. _fileName is not checked. With
				// an empty name, the write or copy fails.
				if (!INIFile.WriteIni (Year, _fileName))
					return false;
				// 指定したファイル名でコピー
				System.IO.FileInfo sfile = new System.IO.FileInfo (_fileName);
				// The copy overwrites an existing target, and _fileName is not switched to it.
				sfile.CopyTo (fileName, true);
				return true;

			} catch (Exception e) {
				throw new FileException (FileManagerUtil.GetMessage ("YEAR_SAVEAS_ERR"), e);
			}
		}

		/// <summary>
		/// 外部化ファイルを閉じる
		/// </summary>
		public void Close ()
		{
			// Only forgets the name: unlike SetUpFile.Close, nothing is written, so unsaved
			// changes in Year stay in memory but are not saved.
			_fileName = "";
		}

		/// <summary>
		/// 外部化ファイル情報を再取得する
		/// 直前に別名保存した外部化ファイルは
		/// ファイル名を指定していないので再取得できない
		/// </summary>
		public bool Refresh ()
		{
			// Replaces Year with a fresh read of the current file, dropping unsaved edits. Returns
			// false when no name is stored.
			return Open (null);
		}
		#endregion
	}

	/// <summary>
	/// パス変更構造体
	/// </summary>
	public struct FPath {
		/// <summary>
		/// Plain data with no validation. A default FPath has both paths set to null.
		/// </summary>
		public string sourcePath;
		public string destPath;
	}

	/// <summary>
	/// 履歴情報
	/// </summary>
	public struct RecentProject {
		/// <summary>
		/// Plain record with no validation. A default value has null Name and Path, and
		/// DateTime.MinValue as Date.
		/// </summary>
		public string Name;			// プロジェクト名
		public string Path;			// プロジェクトパス
		public DateTime Date;		// 保存日時
	}
}
