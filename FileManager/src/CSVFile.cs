/*
 * Writes CSV rows one line at a time through a StreamWriter, and reads a whole CSV file into a
 * list of rows of strings. Writing needs Create before any Add, and ends with Close, which flushes
 * and releases the writer. Open is separate from writing: it fills CsvData and does not touch the
 * writer or the stored file name. Values are joined with commas and never quoted, and the reader
 * splits on every comma, so a value that contains a comma reads back as several fields.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace FileManager
{
    /// <summary>
    /// 標準パーサ
    /// Excelを使用したCPUテストで使用するCSVファイル入出力用クラス
    /// </summary>
    public class CSVFile
    {
        //ファイルサイズの上限(得に根拠はない)
        private const int FileSizeUpBound = 1000 * 1000;
        public static readonly string Filter = "csv Files(*.csv) |*.csv";
        string _fileName;      //ファイル名

        /// <summary>
        /// Null until Create succeeds and again after Close; Add uses it directly, so calling Add
        /// before Create ends in a FileException.
        /// </summary>
        StreamWriter _csvWriter;      //書き込み用ストリーム

        /// <summary>
        /// CSVデータ格納基底クラス
        /// ex:CSVData[0][1]  0:行  1:列
        /// </summary>
        List<List<string>> _csvData;
        /// <summary>
        /// CSVデータに値を加える時はこのクラスを使用する。
        /// 自分でListを用意したら初期化に失敗するため。
        /// ex: CSVData.Add(new List&lt;string&gt;(){"HogeLabel", "fuga"});
        /// </summary>
        public List<List<string>> CsvData
        {
            get { return _csvData; }
            set { _csvData = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public CSVFile(string fileName) {
            _fileName = fileName;
            _csvWriter = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CSVFile() {
            _fileName = "";
            _csvWriter = null;
        }

        /// <summary>
        /// CSV新規作成
        /// </summary>
        /// <param name="fileName">作成するファイルのフルパス</param>
        /// <returns>true:作成成功 false:ファイル名未指定</returns>
        public bool Create(string fileName) {
            string FilePath;    //CPUテストファイル作成フルパス

            // A null or empty argument falls back to the name given to the constructor or to a
            // previous Create; with neither, nothing is opened and false is returned.
            if ((fileName == null) || (fileName.Length == 0)) {
                if (_fileName.Length == 0) {
                    return false;
                }
                FilePath = _fileName;
            }
            else {
                //ファイル名が引数で渡されればそれを使用する
                FilePath = fileName;
            }

            try {
                // A writer left by an earlier Create is flushed and closed first, so its buffered
                // rows reach its file before the new file is opened.
                if (_csvWriter != null) {
                    _csvWriter.Flush();
                    _csvWriter.Close();
                }
                // The false append flag truncates an existing file.
                _csvWriter = new StreamWriter(FilePath, false, Encoding.Default);

                _fileName = FilePath;
                return true;
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CSV_CREATE_ERR"), ex);
            }
        }

        /// <summary>
        /// 1行分のデータをCSVファイルに書き込み
        /// </summary>
        /// <param name="data">書き込む値</param>
        public void Add(string[] data) {
            try {
                // For {"a","b","c"} this writes a,b,c and a line break; an empty array writes only
                // a line break.
                int data_num = data.GetLength(0);

                for (int i = 0; i < data_num; i++) {
                    _csvWriter.Write("{0}", data[i]);
                    if (i < data_num - 1) {
                        _csvWriter.Write(",");
                    }
                }
                _csvWriter.WriteLine();
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CSV_WRITE_ERR"), ex);
            }
        }

        /// <summary>
        /// CSVファイルを閉じる
        /// </summary>
        public void Close() {
            try {
                if (_csvWriter != null) {
                    _csvWriter.Flush();
                    _csvWriter.Close();
                    _csvWriter = null;
                }
                // Clearing the name means a later Create(null) returns false until a name is
                // supplied again.
                _fileName = "";
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CSV_CLOSE_ERR"), ex);
            }
        }

        /// <summary>
        /// CSVファイルを読み取る
        /// </summary>
        /// <param name="path">HogeHoge.csv</param>
        public bool Open(string path) {
            #region パス、ファイルサイズチェック

            //読み込み先、存在するか
            if (File.Exists(path) == false) {
                return false;
            }

            FileInfo info = new FileInfo(path);
            //ファイルのサイズが上限超過(1Mbyte)
            if (info.Length > FileSizeUpBound) {
                return false;
            }
            #endregion
            #region CSV読み込み
            string[] csvArray;
            try {
                // Reading uses a fixed code page while Create writes with Encoding.Default, so
                // non-ASCII text reads back unchanged only where the default is that same code
                // page.
                csvArray = File.ReadAllLines(path, Encoding.GetEncoding(932));
            }
            catch (Exception) {
                return false;
            }
            #endregion
            #region Parse
            _csvData = new List<List<string>>();
            //行
            for (int i = 0; i < csvArray.Length; i++) {
                int chunk = 0;      //","区切り開始場所
                int lastIndex = 0;  //","区切り終了場所
                List<string> lineArray = new List<string>();
                while (chunk < csvArray[i].Length) {
                    //空行チャンク
                    if (csvArray[i] == string.Empty) {
                        break;
                    }
                    // Tracing "a,,b": the first pass takes "a", the second finds a comma right at
                    // its start and adds an empty field, and the third takes "b". With a trailing
                    // comma, as in "a,", the loop ends after "a", so a final empty field is
                    // dropped.
                    lastIndex = csvArray[i].IndexOf(',', chunk);
                    if (lastIndex == -1) {
                        lastIndex = csvArray[i].Length;
                    }
                    if (lastIndex - chunk > 0) {
                        string value =
                            csvArray[i].Substring(chunk, lastIndex - chunk);
                        lineArray.Add(value);
                    } else {
                        lineArray.Add(string.Empty);
                    }
                    chunk = lastIndex + 1;
                }
                // An empty line never enters the loop and is stored as an empty row, so row
                // indexes still match the file's line numbers.
                CsvData.Add(lineArray);
            }
            #endregion
            return true;
        }
    }
}
