using System;
using System.Collections.Generic;
using System.IO;

namespace FileManager
{
    public class BGMListFile
    {
        private string _fileName;

        public INIFile BGMList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BGMListFile() {
            _fileName = "";
            BGMList = new INIFile();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileName">Full path of the BGMListFile.</param>
        public BGMListFile(string fileName) {
            _fileName = fileName;
            BGMList = new INIFile();
        }

        /// <summary>
        /// Create BGMListFile with name fileName.
        /// </summary>
        /// <param name="fileName">Full path of the new BGMListFile.</param>
        /// <returns>Returns true if the file was created, or false if failed.</returns>
        public bool Create(string fileName) {
            string FilePath;    //WriteINIメソッドに渡すファイル名

            if ((fileName == null) || (fileName.Length == 0)) {
                // An empty or null argument falls back to the stored path; with neither set
                // nothing is written and false is returned.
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
                // The stored path changes only when WriteIni reports success; false is returned
                // when it reports failure.
                if (INIFile.WriteIni(BGMList, FilePath)) {
                    _fileName = FilePath;
                }
                else {
                    return false;
                }
            }
            catch (Exception ex) {
                // Any failure in the write is wrapped in a FileException, so callers see that type
                // rather than the underlying I/O error.
                throw new FileException(FileManagerUtil.GetMessage("BGMLIST_CREATE_ERR"), ex);
            }

            return true;
        }

        /// <summary>
        /// Open BGMListFile with name fileName.
        /// </summary>
        /// <param name="fileName">Full path of the BGMListFile. If fileName is set to null and the object variable fileName has been set to a non empty string, then that string will indicate the name of the file.</param>
        /// <returns>Returns true if the file was opened, or false if failed.</returns>
        public bool Open(string fileName) {
            string FilePath;    //ReadINIメソッドに渡すファイル名

            // Null and an empty string are handled alike: both reuse the stored path, or return
            // false when none is set.
            if (fileName == null) {
                if (_fileName.Length == 0) return false;
                FilePath = _fileName;
            }
            else if (fileName.Length == 0) {
                if (_fileName.Length == 0) return false;
                FilePath = _fileName;
            }
            else {
                FilePath = fileName;
            }

            try {
                // The list is replaced only when the read succeeds; on an exception the previous
                // BGMList and path stay in place.
                BGMList = INIFile.ReadIni(FilePath);
                _fileName = FilePath;
                return true;
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("BGMLIST_OPEN_ERR"), ex);
            }
        }

        /// <summary>
        /// Save BGMListFile.
        /// </summary>
        /// <returns>Returns true if the file was saved, or false if failed.</returns>
        public bool Save() {
            // The null check guards the path field, which the string constructor can set to null.
            if ((_fileName == null) || (_fileName.Length == 0)) {
                return false;
            }

            try {
                return INIFile.WriteIni(BGMList, _fileName);
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("BGMLIST_SAVE_ERR"), ex);
            }
        }

        /// <summary>
        /// Save BGMListFile with a different name.
        /// </summary>
        /// <param name="fileName">Full path of the BGMListFile.</param>
        /// <returns>Returns true if the file was saved, or false if failed.</returns>
        public bool SaveAs(string fileName) {
            if (fileName == null || fileName.Length == 0) {
                return false;
            }

            // The current content is first written to the stored path and that file is then
            // copied, so the stored path must be valid and the stored path is not changed to
            // fileName.
            try {
                //ファイルをセーブ
                if (!INIFile.WriteIni(BGMList, _fileName)) {
                    return false;
                }

                //FileInfoオブジェクトを使って、コピー
                FileInfo source = new FileInfo(_fileName);
                // Passing true overwrites an existing file at fileName.
                source.CopyTo(fileName, true);

                return true;
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("BGMLIST_SAVEAS_ERR"), ex);
            }
        }

        /// <summary>
        /// Close the currently opened BGMListFile.
        /// </summary>
        public void Close() {
            _fileName = "";
        }

        /// <summary>
        /// Refresh the opened BGMListFile.
        /// </summary>
        /// <returns>Returns true if the Refresh succeeds, false if it fails.</returns>
        public bool Refresh() {
            // Re-reads from the stored path; returns false after Close because the path is then
            // empty.
            return Open(null);
        }

    }
}
