using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace SettingsHandler
{
    public class SettingsXML
    {
        #region Class attributes

        /// <summary>
        /// Delegate for the Settings Changed event
        /// </summary>
        public delegate void LocalSettingsChangedEventHandler();
        /// <summary>
        /// Event Handler instance for the Settings Changed event
        /// </summary>
        public event LocalSettingsChangedEventHandler LocalSettingsChanged;

        /// <summary>
        /// Table containing the various unit settings
        /// </summary>
        DataTable SettingsTable = new DataTable();

        private string FileName;

        private int InstanceNo;

        /// <summary>
        /// Whether or not the Settings Table has been loaded. This must be loaded
        /// before any unit settings can be saved / retreived
        /// </summary>
        bool blTableLoaded = false;
        /// <summary>
        /// Folder containing this company's settings. Read at constructor
        /// </summary>
        private string CompanyFolder = string.Empty;

        private object FileLock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="FileName">Filename for this unit</param>
        /// <param name="Company">Company for this unit</param>
        public SettingsXML(string FileName, string Company, int InstanceNo)
        {
            // Instance 0 or below uses the bare file name; e.g. "WindowsLayout" with instance 2
            // becomes "WindowsLayout2.XML".
            string strInstanceNo = InstanceNo > 0 ? InstanceNo.ToString() : "";
            this.FileName = FileName + strInstanceNo + ".XML";
            CompanyFolder = Company;
            this.InstanceNo = InstanceNo;
        }

        #endregion

        #region Class Methods

        /// <summary>
        /// Get a string setting
        /// </summary>
        /// <param name="ID">Unit ID</param>
        /// <param name="strSetting">Setting Name</param>
        /// <param name="Default">Default response</param>
        /// <returns></returns>
        public string GetString(object ID, string strSetting, string Default = "")
        {
            try
            {
                string Ret = GetSetting(ID, strSetting);
                // An empty stored value is treated as absent and the default returned.
                if (Ret.Length > 0)
                {
                    return Ret;
                }
                return Default;
            }
            catch (Exception)
            {
                return Default;
            }
        }
        /// <summary>
        /// Get a boolean setting
        /// </summary>
        /// <param name="ID">Unit ID</param>
        /// <param name="strSetting">Setting Name</param>
        /// <param name="Default">Default response</param>
        /// <returns></returns>
        public bool GetBool(object ID, string strSetting, bool Default = false)
        {
            // Every getter returns the default on a missing, empty or unparsable value and never
            // throws.
            bool bRet = Default;
            try
            {
                string strBool = GetSetting(ID, strSetting);
                // TryParse overwrites bRet on failure, so the default is returned explicitly.
                if (!Boolean.TryParse(strBool, out bRet))
                {
                    return Default;
                }
                return bRet;
            }
            catch (Exception)
            {
                return bRet;
            }
        }
        /// <summary>
        /// Get a byte setting
        /// </summary>
        /// <param name="ID">Unit ID</param>
        /// <param name="strSetting">Setting Name</param>
        /// <param name="Default">Default response</param>
        /// <returns></returns>
        public byte GetByte(object ID, string strSetting, byte Default = 0)
        {
            byte bRet = Default;
            try
            {
                string strByte = GetSetting(ID, strSetting);
                if (!byte.TryParse(strByte, out bRet))
                {
                    return Default;
                }
                return bRet;
            }
            catch (Exception)
            {
                return bRet;
            }
        }
        /// <summary>
        /// Get a signed byte setting
        /// </summary>
        /// <param name="ID">Unit ID</param>
        /// <param name="strSetting">Setting Name</param>
        /// <param name="Default">Default response</param>
        /// <returns></returns>
        public sbyte GetSByte(object ID, string strSetting, sbyte Default = 0)
        {
            sbyte bRet = Default;
            try
            {
                string strSByte = GetSetting(ID, strSetting);
                if (!sbyte.TryParse(strSByte, out bRet))
                {
                    return Default;
                }
                return bRet;
            }
            catch (Exception)
            {
                return bRet;
            }
        }
        /// <summary>
        /// Get an integer setting
        /// </summary>
        /// <param name="ID">Unit ID</param>
        /// <param name="strSetting">Setting Name</param>
        /// <param name="Default">Default response</param>
        /// <returns></returns>
        public int GetInt(object ID, string strSetting, int Default = 0)
        {
            int iRet = Default;
            try
            {
                string strInt = GetSetting(ID, strSetting);
                if (!int.TryParse(strInt, out iRet))
                {
                    return Default;
                }
                return iRet;
            }
            catch (Exception)
            {
                return iRet;
            }
        }

        public float GetFloat(object ID, string strSetting, float Default = 0)
        {
            float fRet = Default;
            try
            {
                string strFloat = GetSetting(ID, strSetting);
                if (!float.TryParse(strFloat, out fRet))
                {
                    return Default;
                }
                return fRet;
            }
            catch (Exception)
            {
                return fRet;
            }
        }

        public double GetDouble(object ID, string strSetting, double Default = 0)
        {
            double dRet = Default;
            try
            {
                string strDouble = GetSetting(ID, strSetting);
                if (!double.TryParse(strDouble, out dRet))
                {
                    return Default;
                }
                return dRet;
            }
            catch (Exception)
            {
                return dRet;
            }
        }

        /// <summary>
        /// Save changes to the unit settings table. These must then be
        /// saved with the Save() method
        /// Makes use of ToString on Value and so will 
        /// accept any value with a ToString method
        /// </summary>
        /// <param name="ID">Unit ID</param>
        /// <param name="Setting">Setting name</param>
        /// <param name="Value">Value</param>
        /// <returns></returns>
        public bool SetValue(object ID, string Setting, object Value)
        {
            try
            {
                // The file is loaded lazily on the first read or write, so changes are merged into
                // what is on disk.
                LoadSettingsTable();
                string strID = StripID(ID);

                string strQuery = "UnitID ='" + EscapeFilterValue(strID) + "' AND SettingName = '" + EscapeFilterValue(Setting) + "'";
                DataRow[] drExisting = SettingsTable.Select(strQuery);
                if (drExisting.Length > 0)
                {
                    int iIndex = SettingsTable.Rows.IndexOf(drExisting[0]);
                    // A null Value throws here and the method returns false.
                    string strValue = Value.ToString();
                    string strSetting = SettingsTable.Rows[iIndex]["SettingValue"].ToString();
                    // Writing only a differing value keeps the row unchanged, so ChangesMade stays
                    // false and Save writes nothing.
                    if (strSetting.Equals(strValue) == false)
                    {
                        SettingsTable.Rows[iIndex]["SettingValue"] = strValue;
                    }
                }
                else
                {
                    DataRow dr = SettingsTable.NewRow();
                    dr["UnitID"] = strID;
                    dr["SettingName"] = Setting;
                    dr["SettingValue"] = Value.ToString();
                    SettingsTable.Rows.Add(dr);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Save currently loaded data table
        /// </summary>
        /// <returns>Saved ok</returns>
        public bool Save(bool ShowMessage = false, bool FireEvent = true)
        {
            try
            {
                LoadSettingsTable();
                // Nothing is written and no event fires when there are no pending changes; that
                // still counts as success.
                if (ChangesMade)
                {
                    if (SaveSettingsTable())
                    {
                        SettingsTable.AcceptChanges();
                        if (ShowMessage)
                            MessageBox.Show(Language.Translate("Settings saved."));
                        // Fire the event - this will tell the Common Settings Manager that a change has been made
                        // So it will in turn tell all Unit Settings managers that the common settings have changed
                        // So they will in turn reload their components
                        // A messy process indeed
                        if (FireEvent)
                            FireSettingsChangeEvent();

                        return true;
                    }
                    if (ShowMessage)
                        MessageBox.Show(Language.Translate("Error saving settings."));
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes trailing carriage returns and line feeds
        /// </summary>
        /// <param name="objID"></param>
        /// <returns></returns>
        private string StripID(object objID)
        {
            string strR = objID == null ? string.Empty : objID.ToString();
            // Trailing carriage returns and line feeds on an ID would otherwise miss the stored
            // row.
            return strR.TrimEnd('\r', '\n');
        }

        private static string EscapeFilterValue(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }
        /// <summary>
        /// Load the Settings Table if it has not be loaded already
        /// </summary>
        private void LoadSettingsTable()
        {
            if (!blTableLoaded)
            {
                string Path = GetSettingsPath(FileName);
                if (File.Exists(Path))
                {
                    if (LoadDataTable(Path))
                    {
                        blTableLoaded = true;
                        return;
                    }
                    else
                    {
                        // An unreadable file is deleted and replaced by an empty table, so its
                        // settings are lost on the next save.
                        File.Delete(Path);
                    }
                }
                CreateTable();
            }
        }
        /// <summary>
        /// Save the Settings Table to file system
        /// </summary>
        /// <returns>Saved Ok</returns>
        private bool SaveSettingsTable()
        {
            string Path;
            try
            {
                lock (FileLock)
                {
                    Path = GetSettingsDirectory();
                    if (Path.Length > 0)
                    {
                        // A table that was never loaded or created is not written, so Save fails
                        // rather than overwriting the file with nothing.
                        if (blTableLoaded)
                        {
                            return SaveDataTable(Path, FileName);
                        }
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Create a new settings table
        /// </summary>
        private void CreateTable()
        {
            SettingsTable = new DataTable();
            if (SettingsTable != null)
            {
                // Creae the table and the columns
                SettingsTable.TableName = "UnitSettings";
                SettingsTable.Columns.Add(new DataColumn("UnitID", typeof(string)));
                SettingsTable.Columns.Add(new DataColumn("SettingName", typeof(string)));
                SettingsTable.Columns.Add(new DataColumn("SettingValue", typeof(string)));
                SettingsTable.AcceptChanges();
                blTableLoaded = true;
            }
        }

        #region Local functions

        /// <summary>
        /// Get the Settings Directory + Filename
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        private string GetSettingsPath(string strFileName)
        {
            string Path = string.Empty, Root = string.Empty;
            try
            {

                Root = GetSettingsDirectory();
                // Adds doubled separators; Windows accepts repeated backslashes in a path.
                Path = Root + "\\\\" + strFileName;
                return Path;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private string GetSettingsDirectory()
        {
            string Path = string.Empty;
            try
            {
                // Any exception yields an empty path, which SaveSettingsTable treats as failure.
                Path = SpecialFolder().Replace("\\", "\\\\") + "\\\\" + CompanyFolder + "\\\\Settings";
                Pubs.PublicDirectoryCreated(Path);
                return Path;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private string SpecialFolder()
        {
            
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }
        /// <summary>
        /// Load an XML file to the Settings DataTable
        /// </summary>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        private bool LoadDataTable(string strFilename)
        {
            try
            {
            lock (FileLock)
            {
                if (strFilename.Length > 0)
                {
                    if (File.Exists(strFilename))
                    {    
                        // Cleared first so reading into an existing table does not append to old
                        // rows.
                        SettingsTable.Clear();
                        using (XmlReader aReader = XmlReader.Create(strFilename))
                        {
                            SettingsTable.ReadXml(aReader);
                        }
                        // Loaded rows are marked unchanged so ChangesMade reports only edits made
                        // afterwards.
                        SettingsTable.AcceptChanges();
                        return true;
                    }
                }
                return false;
            }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Save the Settings table to a file
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        private bool SaveDataTable(string strPath, string strFilename)
        {
            try
            {
                string strFullFilepath = strPath + "\\" + strFilename;

                if (strFilename.Length > 0)
                {
                    if ((File.Exists(strFullFilepath) == false))
                    {
                        if (!CheckDirectory(strPath))
                            return false;
                    }

                    // The schema is written with the data so the file can be read back into a
                    // table with the same columns.
                    SettingsTable.WriteXml(strFullFilepath, XmlWriteMode.WriteSchema, true);
                    
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        

        private bool CheckDirectory(string strPath)
        {
            try
            {
                Pubs.PublicDirectoryCreated(strPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Fire the settings changed event
        /// </summary>
        private void FireSettingsChangeEvent()
        {
            if (LocalSettingsChanged != null)
            LocalSettingsChanged();
        }

        private string GetSetting(object ID, string strSetting)
        {
                try
                {
                    LoadSettingsTable();
                    string strID = StripID(ID);

                    string strQuery = "UnitID ='" + EscapeFilterValue(strID) + "' AND SettingName = '" + EscapeFilterValue(strSetting) + "'";
                    DataRow[] drExisting = SettingsTable.Select(strQuery);
                    if (drExisting.Length > 0)
                    {
                        return drExisting[0]["SettingValue"].ToString();
                    }
                    return string.Empty;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Check whether any changes have been made to the Settings Table
        /// </summary>
        private bool ChangesMade
        {
            get
            {
                if (SettingsTable != null)
                {
                    // GetChanges returns null when nothing has been added, changed or deleted
                    // since the last AcceptChanges.
                    using (DataTable aTable = SettingsTable.GetChanges())
                    {
                        return (aTable != null);
                    }
                }
                return false;
            }
        }

        #endregion

        #endregion
    }
}
