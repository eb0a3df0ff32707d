using System;
using System.Collections.Generic;
using System.IO;

namespace FileManager
{
    public class CMListFile
    {
        private string _fileName;

        public INIFile CMList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CMListFile() {
            _fileName = "";
            CMList = new INIFile();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fileName">Full path of the CMListFile.</param>
        public CMListFile(string fileName) {
            _fileName = fileName;
            CMList = new INIFile();
        }

        /// <summary>
        /// Create CMListFile with name fileName.
        /// </summary>
        /// <param name="fileName">Full path of the file.</param>
        /// <returns>Returns true if the file was created, or false if failed.</returns>
        public bool Create(string fileName) {
            string FilePath;    //WriteINIメソッドに渡すファイル名

            // An empty or null argument falls back to the stored path; with neither set nothing is
            // written and false is returned.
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
                // The stored path changes only when WriteIni reports success; false is returned
                // when it reports failure.
                if (INIFile.WriteIni(CMList, FilePath)) {
                    _fileName = FilePath;
                }
                else {
                    return false;
                }
            }
            catch (Exception ex) {
                // Any write failure is wrapped in a FileException carrying the save message key.
                throw new FileException(FileManagerUtil.GetMessage("CMLIST_SAVE_ERR"), ex);
            }

            return true;
        }

        /// <summary>
        /// Open(read) CMListFile with name fileName.
        /// </summary>
        /// <param name="fileName">
        /// Full path of the CMListFile.
        /// When fileName parameter is set to null and the object variable fileName has been set to a non empty string, that string will indicate the name of the file.
        /// </param>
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
                // CMList and path stay in place.
                CMList = INIFile.ReadIni(FilePath);
                _fileName = FilePath;
                return true;
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CMLIST_OPEN_ERR"), ex);
            }
        }

        /// <summary>
        /// Save CMListFile.
        /// </summary>
        /// <returns>Returns true if the file was saved, or false if failed.</returns>
        public bool Save() {
            // The null check guards the path field, which the string constructor can set to null.
            if ((_fileName == null) || (_fileName.Length == 0)) {
                return false;
            }

            try {
                return INIFile.WriteIni(CMList, _fileName);
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CMLIST_SAVE_ERR"), ex);
            }
        }

        /// <summary>
        /// Save CMListFile with a different name.
        /// </summary>
        /// <param name="fileName">Full path of the new CMListFile.</param>
        /// <returns>Returns true if the file was saved, or false if failed.</returns>
        public bool SaveAs(string fileName) {
            if (fileName == null || fileName.Length == 0) {
                return false;
            }

            // The current content is first written to the stored path and that file is then
            // copied, so the stored path must be valid and it is not switched to fileName.
            try {
                //ファイルをセーブ
                if (!INIFile.WriteIni(CMList, _fileName)) {
                    return false;
                }

                //FileInfoオブジェクトを使って、コピー
                FileInfo source = new FileInfo(_fileName);
                // Passing true overwrites an existing file at fileName.
                source.CopyTo(fileName, true);

                return true;
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CMLIST_SAVEAS_ERR"), ex);
            }
        }

        /// <summary>
        /// Close the currently opened CMListFile.
        /// </summary>
        public void Close() {
            _fileName = "";
        }

        /// <summary>
        /// Refresh the opened CMListFile.
        /// </summary>
        /// <returns>Returns true if the Refresh succeeds, false if it fails.</returns>
        public bool Refresh() {
            // Re-reads from the stored path; returns false after Close because the path is then
            // empty.
            return Open(null);
        }
    }
}
