/*
 * Holds the application's general, serial port, folder and recent project settings in memory, and
 * loads and stores them as one XML file. Open parses each section under the root element into the
 * current settings objects and fills in defaults for sections that have no attributes. When the
 * file does not exist, Open instead creates it from the values currently held. Save writes every
 * section back in a fixed order to the file name that Open stored, so Open must run before Save or
 * Refresh can do anything. The getters return the settings currently held, and those are what Save
 * writes.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;

namespace FileManager
{
    public class ConfigFile
    {
        private string _fileName;
        private PortSettings _currentPortSettings;
        private FolderSettings _currentFolderSettings;
        private GeneralSettings _currentGeneralSettings;
        /// <summary>
        /// Set when the recent projects section is read, and to the shared count when the file is
        /// created with the defaults; stays 0 when that section is absent or has no attributes.
        /// </summary>
        private int _projectCount;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigFile() {
            // The name starts empty, so Save and Refresh return false until Open has supplied a
            // file name.
            _fileName = "";
            _currentGeneralSettings = new GeneralSettings();
            _currentPortSettings = new PortSettings();
            _currentFolderSettings = new FolderSettings();
        }

        /// <summary>
        /// アプリケーションが持つ最近使用したプロジェクト最大保存数
        /// </summary>
        public int ProjectCount {
            get { return _projectCount; }
        }

        /// <summary>
        /// Open ConfigFile with name fileName.
        /// </summary>
        /// <param name="fileName">fileName of the configuration file to open.</param>
        /// <returns>true: The configuration file was successfully opened. false: The configuration file failed to open.</returns>
        public bool Open(string fileName) {
            string FilePath;    //読み込むファイル名

            // A null name re-reads the file opened last, which is how Refresh works. An empty name
            // returns false at once instead of falling back the way null does.
            if (fileName == null) {
                if (_fileName.Length == 0) {
                    return false;
                }
                FilePath = _fileName;
            }
            else {
                if (fileName.Length == 0) {
                    return false;
                }
                FilePath = fileName;
            }

            XmlNode node;

            try {
                //ファイルが無ければデフォルト値で作成
                if (!File.Exists(FilePath)) {
                    _fileName = FilePath;
                    // The shared count is copied here because ReadRecentProjects never runs on
                    // this path.
                    _projectCount = FileManagerUtil.RecentProjectCount;
                    return Save();
                }

                XmlDocument doc = new XmlDocument();
                // Load throws on a missing file or malformed XML; the catch below wraps that in a
                // FileException carrying the read error message.
                doc.Load(FilePath);  //exception

                //一般設定セクション
                node = doc.SelectSingleNode(string.Format("{0}/{1}", FileManagerUtil.RootElement, FileManagerUtil.GenSettingsElement));
                // Each section has three cases. If it is present with attributes, it is read; if
                // it is present with none, it gets defaults. If it is absent, the values already
                // held stay as they are, whether they came from the constructor or from a previous
                // Open.
                if (node != null) {
                    if (node.Attributes.Count > 0) {
                        ReadGeneralSettings(node);
                    }
                    else {
                        PopulateDefaultGenSettings();
                    }
                }

                //シリアルポート設定セクション
                node = doc.SelectSingleNode(string.Format("{0}/{1}", FileManagerUtil.RootElement, FileManagerUtil.PortSettingsElement));
                if (node != null) {
                    if (node.Attributes.Count > 0) {
                        ReadPortSettings(node);
                    }
                    else {
                        PopulateDefaultPortSettings();
                    }
                }

                //フォルダ設定セクション
                node = doc.SelectSingleNode(string.Format("{0}/{1}", FileManagerUtil.RootElement, FileManagerUtil.FolderSettingsElement));
                if (node != null) {
                    if (node.Attributes.Count > 0) {
                        ReadFolderSettings(node);
                    }
                    else {
                        PopulateDefaultFolderSettings();
                    }
                }

                //最近使用したプロジェクトセクション
                node = doc.SelectSingleNode(string.Format("{0}/{1}", FileManagerUtil.RootElement, FileManagerUtil.RecentProjectsElement));
                // Unlike the other sections, a recent projects element without attributes gets no
                // defaults; ProjectCount and the project list keep their earlier values.
                if (node != null) {
                    if (node.Attributes.Count > 0) {
                        ReadRecentProjects(node);
                    }
                }

                // Default web site
                node = doc.SelectSingleNode(string.Format("{0}/{1}", FileManagerUtil.RootElement, FileManagerUtil.WebNode));
                if (node != null) {
                    if (node.Attributes.Count > 0) {
                        if (node.Attributes[FileManagerUtil.WebAttrib].Value != null) {
                            _currentGeneralSettings.DefaultWebSite = node.Attributes[FileManagerUtil.WebAttrib].Value;
                        }
                        else {
                            _currentGeneralSettings.DefaultWebSite = FileManagerUtil.DefaultWebSite;
                        }
                    }
                }

                // The name is stored only after every section has been read. If a read throws, the
                // previous name stays, but sections read before the failure keep their new values.
                _fileName = FilePath;
                
                return true;
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CONFIG_READ_ERR"), ex);
            }
        }

        /// <summary>
        /// Save ConfigFile.
        /// </summary>
        /// <returns>true: Succeeded to save. false: Failed to save.</returns>
        public bool Save() {
            // Without a name from Open, nothing is written and false is returned.
            if (_fileName.Length == 0) {
                return false;
            }

            XmlTextWriter writer = null;

            try {
                // With a null encoding, XmlTextWriter writes UTF-8 and leaves the encoding
                // attribute out of the declaration; an existing file is overwritten.
                writer = new XmlTextWriter(_fileName, null);
                writer.Formatting = Formatting.Indented;

                // The true argument writes standalone="yes" into the XML declaration.
                writer.WriteStartDocument(true);
                writer.WriteStartElement(FileManagerUtil.RootElement);

                //一般設定セクション
                writer.WriteStartElement(FileManagerUtil.GenSettingsElement);
                // The flag is stored as "0" or "1"; ReadGeneralSettings turns any number above
                // zero back into true.
                string LogStatus = "0";
                if (_currentGeneralSettings.LogStatus) {
                    LogStatus = "1";
                }
                writer.WriteAttributeString(FileManagerUtil.LogStatus, LogStatus);
                writer.WriteAttributeString(FileManagerUtil.TimeSync, _currentGeneralSettings.TimeSync.ToString());
                writer.WriteAttributeString(FileManagerUtil.CommTimeOut, _currentGeneralSettings.CommunicationTimeOut.ToString());
                writer.WriteAttributeString(FileManagerUtil.PADA600DeviceName, _currentGeneralSettings.DA600DeviceName);
                writer.WriteEndElement();

                //シリアルポート設定セクション
                writer.WriteStartElement(FileManagerUtil.PortSettingsElement);
                writer.WriteAttributeString(FileManagerUtil.PortName, _currentPortSettings.ComPort);
                writer.WriteAttributeString(FileManagerUtil.TransmissionRate, _currentPortSettings.TransmissionRate.ToString());
                writer.WriteAttributeString(FileManagerUtil.DataBits, _currentPortSettings.DataBits.ToString());
                writer.WriteAttributeString(FileManagerUtil.Parity, _currentPortSettings.Parity);
                writer.WriteAttributeString(FileManagerUtil.StopBits, _currentPortSettings.StopBits.ToString());
                writer.WriteAttributeString(FileManagerUtil.FlowControl, _currentPortSettings.FlowControl);
                writer.WriteEndElement();

                //フォルダ設定セクション
                writer.WriteStartElement(FileManagerUtil.FolderSettingsElement);
                writer.WriteAttributeString(FileManagerUtil.DA600WorkingDir, _currentFolderSettings.DA600WorkingDir);
                writer.WriteAttributeString(FileManagerUtil.ChimeLib, _currentFolderSettings.ChimeLib);
                writer.WriteAttributeString(FileManagerUtil.BGMLib, _currentFolderSettings.BGMLib);
                writer.WriteAttributeString(FileManagerUtil.CMLib, _currentFolderSettings.CMLib);
                writer.WriteAttributeString(FileManagerUtil.DefaultDir, _currentFolderSettings.DefaultDir);
                writer.WriteEndElement();

                //最近使用したプロジェクトセクション
                writer.WriteStartElement(FileManagerUtil.RecentProjectsElement);
                ArrayList ary = _currentGeneralSettings.RecentProjects;
                // The count written is the shared FileManagerUtil value, not _projectCount;
                // reading the file back sets both to it.
                writer.WriteAttributeString(FileManagerUtil.RecentProjectsCount, FileManagerUtil.RecentProjectCount.ToString());
                if (ary.Count > 0) {
                    for (int i = 0; i < ary.Count; i++) {
                        writer.WriteStartElement(FileManagerUtil.ProjectElement);
                        // Each item is cast to RecentProject, so any other item type throws and is
                        // reported as a write error.
                        writer.WriteAttributeString(FileManagerUtil.ProjectName, ((RecentProject)ary[(i)]).Name);
                        writer.WriteAttributeString(FileManagerUtil.ProjectPath, ((RecentProject)ary[(i)]).Path);
                        // Only the date is kept, in the current culture's short format, and
                        // ReadRecentProjects parses it back with the current culture. A file
                        // written under one culture may therefore parse differently under another.
                        writer.WriteAttributeString(FileManagerUtil.ProjectDate, ((RecentProject)ary[(i)]).Date.ToShortDateString());
                        writer.WriteEndElement();
                    }
                }
                // The first closing tag ends the recent projects element; the web site element
                // follows and the last closing tag ends the root element.
                writer.WriteEndElement();
                writer.WriteStartElement(FileManagerUtil.WebNode);
                writer.WriteAttributeString(FileManagerUtil.WebAttrib, _currentGeneralSettings.DefaultWebSite);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Flush();
            }
            catch (Exception ex) {
                throw new FileException(FileManagerUtil.GetMessage("CONFIG_WRITE_ERR"), ex);
            }
            finally {
                // The writer is closed whether or not writing failed, so the file handle is
                // released even when a FileException is thrown.
                if (writer != null) {
                    writer.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// シリアルポート設定を返す
        /// </summary>
        /// <returns>シリアルポート設定</returns>
        public PortSettings GetPortSettings() {
            return _currentPortSettings;
        }

        /// <summary>
        /// フォルダ設定を返す
        /// </summary>
        /// <returns>フォルダ設定</returns>
        public FolderSettings GetFolderSettings() {
            return _currentFolderSettings;
        }

        /// <summary>
        /// システムのログ設定を返す
        /// </summary>
        /// <returns>システムログ設定</returns>
        public bool GetEnableLog() {
            return _currentGeneralSettings.LogStatus;
        }

        /// <summary>
        /// 時刻ずれ補正を返す
        /// </summary>
        /// <returns>時刻ずれ補正</returns>
        public ulong GetTimeSync() {
            return _currentGeneralSettings.TimeSync;
        }

        /// <summary>
        /// 通信タイムアウトを返す
        /// </summary>
        /// <returns>通信タイムアウトのms数</returns>
        public ulong GetCommunicationTimeOut() {
            return _currentGeneralSettings.CommunicationTimeOut;
        }

        /// <summary>
        /// デバイス名を返す
        /// </summary>
        /// <returns>デバイス名</returns>
        public string GetDA600DeviceName() {
            return _currentGeneralSettings.DA600DeviceName;
        }

        /// <summary>
        /// 最近使用したプロジェクトを返す
        /// </summary>
        /// <returns>最近使用したプロジェクト</returns>
        public ArrayList GetRecentProjects() {
            // The list itself is returned, not a copy, so changes a caller makes to it are written
            // by the next Save.
            return _currentGeneralSettings.RecentProjects;
        }

        /// <summary>
        /// Sets the Recently Used Project list.
        /// </summary>
        /// <param name="objArray">Recently used projects. Though objArray is declared as an ArrayList, its items must be of type <c>RecentProject</c>.</param>
        public void SetRecentProjects(ArrayList objArray) {
            // The list is stored as given, without copying; Save later casts every item in it to
            // RecentProject.
            _currentGeneralSettings.RecentProjects = objArray;
        }

        /// <summary>
        /// Refresh the opened ConfigFile.
        /// </summary>
        /// <returns>Returns true if the Refresh succeeds, false if it fails.</returns>
        public bool Refresh() {
            // Re-reads the file named by the last Open; before any Open the name is empty, so it
            // returns false.
            return Open(null);
        }

        /// <summary>
        /// Returns the default web site.
        /// </summary>
        /// <returns>The default web site.</returns>
        public string GetWebSite() {
            return _currentGeneralSettings.DefaultWebSite;
        }

        /// <summary>
        /// Numeric attributes are parsed with Convert.ToUInt64, so a value such as "abc" throws
        /// FormatException and "-1" throws OverflowException. The catch only rethrows, and Open
        /// wraps the exception in a FileException.
        /// </summary>
        private void ReadPortSettings(XmlNode port) {
            try {
                //Comポート
                if (port.Attributes[FileManagerUtil.PortName].Value != null) {
                    _currentPortSettings.ComPort = port.Attributes[FileManagerUtil.PortName].Value;

                }
                else {
                    _currentPortSettings.ComPort = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_COMPORT");
                }
                //接続速度
                if (port.Attributes[FileManagerUtil.TransmissionRate].Value != null) {
                    _currentPortSettings.TransmissionRate =
                        Convert.ToUInt64(port.Attributes[FileManagerUtil.TransmissionRate].Value);
                }
                else {
                    _currentPortSettings.TransmissionRate = FileManagerUtil.DefaultTxRate;
                }
                //データビット
                if (port.Attributes[FileManagerUtil.DataBits].Value != null) {
                    _currentPortSettings.DataBits =
                        Convert.ToUInt64(port.Attributes[FileManagerUtil.DataBits].Value);
                }
                else {
                    _currentPortSettings.DataBits = FileManagerUtil.DefaultDataBits;
                }
                //パリティ
                if (port.Attributes[FileManagerUtil.Parity].Value != null) {
                    _currentPortSettings.Parity =
                        port.Attributes[FileManagerUtil.Parity].Value;
                }
                else {
                    _currentPortSettings.Parity = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_PARITY");
                }
                //ストップビット
                if (port.Attributes[FileManagerUtil.StopBits].Value != null) {
                    _currentPortSettings.StopBits =
                        Convert.ToUInt64(port.Attributes[FileManagerUtil.StopBits].Value);
                }
                else {
                    _currentPortSettings.StopBits = FileManagerUtil.DefaultStopBits;
                }
                //フロー制御
                if (port.Attributes[FileManagerUtil.FlowControl].Value != null) {
                    _currentPortSettings.FlowControl =
                        port.Attributes[FileManagerUtil.FlowControl].Value;
                }
                else {
                    _currentPortSettings.FlowControl = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_FLOWCONTROL");
                }
            }
            catch {
                //エラーの時は、Exceptionを投げ返すパターン
                throw;
            }
        }


        /// <summary>
        /// シリアルポート設定のデフォルト値を設定する
        /// </summary>
        private void PopulateDefaultPortSettings() {
            // Used when the port element has no attributes; it sets the same six fields that
            // ReadPortSettings reads.
            _currentPortSettings.ComPort = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_COMPORT");
            _currentPortSettings.TransmissionRate = FileManagerUtil.DefaultTxRate;
            _currentPortSettings.Parity = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_PARITY");
            _currentPortSettings.StopBits = FileManagerUtil.DefaultStopBits;
            _currentPortSettings.DataBits = FileManagerUtil.DefaultDataBits;
            _currentPortSettings.FlowControl = FileManagerUtil.GetMessage("ID_PORT_DEFAULT_FLOWCONTROL");
        }

        /// <summary>
        /// フォルダ設定情報を読み込む
        /// </summary>
        /// <param name="folder">フォルダ設定ノード</param>
        private void ReadFolderSettings(XmlNode folder) {
            //DA600デフォルトパス
            if (folder.Attributes[FileManagerUtil.DA600WorkingDir].Value != null) {
                // An attribute that is present but empty is replaced by a path built from the
                // process's current directory at read time, a backslash and a folder name from the
                // message resources.
                _currentFolderSettings.DA600WorkingDir = folder.Attributes[FileManagerUtil.DA600WorkingDir].Value;
                if (_currentFolderSettings.DA600WorkingDir.Length == 0) {
                    _currentFolderSettings.DA600WorkingDir = System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_MYPROJECTS_DA600");
                }
            }
            else {
                _currentFolderSettings.DA600WorkingDir = System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_MYPROJECTS_DA600");
            }

            //Chimeライブラリフォルダ
            if (folder.Attributes[FileManagerUtil.CMLib].Value != null) {
                _currentFolderSettings.CMLib = folder.Attributes[FileManagerUtil.CMLib].Value;
                if (_currentFolderSettings.CMLib.Length == 0) {
                    _currentFolderSettings.CMLib = System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_CHIME");
                }
            }
            else {
                _currentFolderSettings.CMLib = System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_CHIME");
            }

            //BGMライブラリフォルダ
            if (folder.Attributes[FileManagerUtil.BGMLib].Value != null) {
                _currentFolderSettings.BGMLib = folder.Attributes[FileManagerUtil.BGMLib].Value;
                if (_currentFolderSettings.BGMLib.Length == 0) {
                    _currentFolderSettings.BGMLib = System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_BGM");
                }
            }
            else {
                _currentFolderSettings.BGMLib = System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_BGM");
            }

            //デフォルトフォルダ
            if (folder.Attributes[FileManagerUtil.DefaultDir].Value != null) {
                _currentFolderSettings.DefaultDir = folder.Attributes[FileManagerUtil.DefaultDir].Value;
                if (_currentFolderSettings.DefaultDir.Length == 0) {
                    _currentFolderSettings.DefaultDir =
                        System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_DEFAULT");
                }
            }
            else {
                _currentFolderSettings.DefaultDir = System.Environment.CurrentDirectory + "\\" + FileManagerUtil.GetMessage("ID_FOLDER_DEFAULT");
            }
        }

        /// <summary>
        /// フォルダ設定のデフォルト値を設定する
        /// </summary>
        private void PopulateDefaultFolderSettings() {
            // The default values themselves are set inside FolderSettings.
            _currentFolderSettings.PopulateDefaultValues();
        }

        /// <summary>
        /// 一般設定の情報を読み込みます。
        /// </summary>
        /// <param name="GenSettings">一般設定ノード</param>
        private void ReadGeneralSettings(XmlNode GenSettings) {
            string converString = "";
            //システムログ
            if (GenSettings.Attributes[FileManagerUtil.LogStatus].Value != null) {
                // Convert.ToInt16 accepts only a number. "1" or "2" gives true, and "0" or "-1"
                // gives false. Text such as "true" throws FormatException, which Open reports as a
                // read error.
                converString = GenSettings.Attributes[FileManagerUtil.LogStatus].Value;
                if (Convert.ToInt16(converString) > 0) {
                    _currentGeneralSettings.LogStatus = true;
                }
                else {
                    _currentGeneralSettings.LogStatus = false;
                }
            }
            else {
                _currentGeneralSettings.LogStatus = FileManagerUtil.DefaultLogStatus;
            }
            //時刻ずれ
            if (GenSettings.Attributes[FileManagerUtil.TimeSync].Value != null) {
                converString = GenSettings.Attributes[FileManagerUtil.TimeSync].Value;
                // Parsed as unsigned, so a negative or non-numeric value throws rather than being
                // clamped.
                _currentGeneralSettings.TimeSync = Convert.ToUInt64(converString);
            }
            else {
                _currentGeneralSettings.TimeSync = FileManagerUtil.DefaultTimeSync;
            }
            //通信タイムアウト
            if (GenSettings.Attributes[FileManagerUtil.CommTimeOut].Value != null) {
                converString = GenSettings.Attributes[FileManagerUtil.CommTimeOut].Value;
                _currentGeneralSettings.CommunicationTimeOut = Convert.ToUInt64(converString);
            }
            else {
                _currentGeneralSettings.CommunicationTimeOut = FileManagerUtil.DefaultCommTimeOut;
            }
            //デバイス名
            if (GenSettings.Attributes[FileManagerUtil.PADA600DeviceName].Value != null) {
                //未設定の場合には、デバイス名のデフォルト値を設定する
                if (string.Empty.Equals(GenSettings.Attributes[FileManagerUtil.PADA600DeviceName].Value)) {
                    // An empty device name is treated like a missing one and replaced with the
                    // default.
                    _currentGeneralSettings.DA600DeviceName = FileManagerUtil.DefaultDA600DeviceName;
                }
                else {
                    _currentGeneralSettings.DA600DeviceName = GenSettings.Attributes[FileManagerUtil.PADA600DeviceName].Value;
                }
            }
            else {
                _currentGeneralSettings.DA600DeviceName = FileManagerUtil.DefaultDA600DeviceName;
            }

        }

        /// <summary>
        /// 一般設定のデフォルト値を設定します。
        /// </summary>
        private void PopulateDefaultGenSettings() {
            // Used when the general element has no attributes. DefaultWebSite is not reset here
            // and keeps its earlier value.
            _currentGeneralSettings.LogStatus = FileManagerUtil.DefaultLogStatus;
            _currentGeneralSettings.TimeSync = FileManagerUtil.DefaultTimeSync;
            _currentGeneralSettings.CommunicationTimeOut = FileManagerUtil.DefaultCommTimeOut;
            _currentGeneralSettings.DA600DeviceName = FileManagerUtil.DefaultDA600DeviceName;
        }

        /// <summary>
        /// ReadRecentProjects
        /// </summary>
        /// <param name="recent">最近使用したプロジェクトのノード</param>
        private void ReadRecentProjects(XmlNode recent) {
            // The count attribute is looked up by the name written by Save, and it updates the
            // shared count too.
            _projectCount = Convert.ToInt32(recent.Attributes[FileManagerUtil.RecentProjectsCount].Value);
            FileManagerUtil.RecentProjectCount = _projectCount;
            XmlNodeList childs = recent.ChildNodes;
            // With no children, the method returns before replacing the list, so the recent
            // projects already held remain.
            if (childs.Count == 0) {
                return;
            }
            RecentProject project = new RecentProject();
            ArrayList ary = new ArrayList();

            for (int i = 0; i < childs.Count; i++) {
                // Only children whose name attribute has a value are added to the list.
                if (childs.Item(i).Attributes[FileManagerUtil.ProjectName].Value != null) {
                    project.Name = childs.Item(i).Attributes[FileManagerUtil.ProjectName].Value;
                    if (childs.Item(i).Attributes[FileManagerUtil.ProjectPath].Value != null) {
                        project.Path = childs.Item(i).Attributes[FileManagerUtil.ProjectPath].Value;
                    }
                    // The date is parsed with the current culture, matching how Save wrote it; an
                    // unparsable date throws, and Open reports a read error.
                    project.Date = Convert.ToDateTime(childs.Item(i).Attributes[FileManagerUtil.ProjectDate].Value);
                    ary.Add(project);
                }
            }
            // The new list replaces the held one as a whole rather than being merged into it.
            _currentGeneralSettings.RecentProjects = ary;
        }


    }
}
