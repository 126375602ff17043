/*
 * Stores a list of unit layouts and a per-instance tile type in an XML file under the common
 * application data folder, in a company-named Settings subfolder. Each public call first reloads
 * the data set from disk, or builds empty tables with the expected schema when the file is missing
 * or unreadable. Save then replaces every layout row, inserts or updates the tile-type row for
 * this instance, and writes the whole data set back with its schema. The constructor reads the
 * tile type as soon as the object is created.
 */
using System;
using SettingsHandler.CommonClasses;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace SettingsHandler.WindowsLayout
{
    public class SavedWindowsLayout
    {
        /// <summary>
        /// Name of the table holding one LayoutType per InstanceID.
        /// </summary>
        private const string TILE_TYPE = "LayoutReference";
        /// <summary>
        /// Name of the table holding one row per unit's position and size.
        /// </summary>
        private const string SIZE_DETAILS = "LayoutTable";
        private DataSet LayoutSet = new DataSet();
        private DataTable LayoutTable = new DataTable();
        private DataTable LayoutReference = new DataTable();
        private string _FileName = String.Empty;
        private int InstanceIndex = 0;
        /// <summary>
        /// Instance 0 uses the bare name, so "Layout" gives "Layout.XML" for instance 0 and
        /// "Layout2.XML" for instance 2.
        /// </summary>
        private string FileName
        {
            get
            {
                string strInstance = (InstanceIndex > 0) ? InstanceIndex.ToString() : String.Empty;
                return _FileName + strInstance + ".XML";
            }
        }
        private string CompanyFolder = String.Empty;
        private int _TileType = 0;
        public int TileType
        {
            get
            {
                return _TileType;
            }
            set
            {
                _TileType = value;
            }
        }
        /// <summary>
        /// Set by LoadSettingsDataSet and CreateDataset; Save writes the file only when it is true.
        /// </summary>
        private bool blDatasetLoaded = false;
        /// <summary>
        /// Locks only within this object, so two SavedWindowsLayout instances do not share it.
        /// </summary>
        private object FileLock = new Object();

        public SavedWindowsLayout(string prmFileName, string prmCompany, int instance)
        {
            InstanceIndex = instance;
            _FileName = prmFileName;
            CompanyFolder = prmCompany;
            // Needs InstanceIndex, _FileName and CompanyFolder set first, because GetTileType
            // loads the file they name.
            TileType = GetTileType(InstanceIndex);
        }

        /// <summary>
        /// Returns one LayoutDetails per stored row in file order; an empty list comes back when
        /// the file is missing, unreadable or has no rows.
        /// </summary>
        public List<LayoutDetails> GetLayoutDetails()
        {
            int intZindex = 0;
            decimal decPosX = 0;
            decimal decPosY = 0;
            decimal decWidth = 30;
            decimal decHeight = 30;
            string strUnitID = string.Empty;
            List<LayoutDetails> layoutdetailslist = new List<LayoutDetails>();

            try
            {
                LoadSettingsDataSet(); // IF an exception happened, dataset(s) will be initiated to be empty.

                foreach(DataRow layoutdetailrow in LayoutSet.Tables[SIZE_DETAILS].Rows)
                {
                    strUnitID = layoutdetailrow["UnitID"].ToString();
                    // TryParse writes zero on failure, so a blank or DBNull cell (whose ToString
                    // is empty) becomes 0 rather than keeping the starting values above.
                    Decimal.TryParse(layoutdetailrow["PosX"].ToString(), out decPosX);
                    Decimal.TryParse(layoutdetailrow["PosY"].ToString(), out decPosY);
                    Int32.TryParse(layoutdetailrow["zIndex"].ToString(), out intZindex);
                    Decimal.TryParse(layoutdetailrow["Width"].ToString(), out decWidth);
                    Decimal.TryParse(layoutdetailrow["Height"].ToString(), out decHeight);

                    layoutdetailslist.Add(new LayoutDetails(strUnitID, decWidth, decHeight, decPosX, decPosY, intZindex));
                }
                return layoutdetailslist;
            }
            catch (Exception)
            {
                return layoutdetailslist;
            }
        }

        /// <summary>
        /// Returns true only if the file was written; a null list, an empty settings folder or any
        /// exception gives false.
        /// </summary>
        public bool Save(List<LayoutDetails> list)
        {
            try
            {
                if(list != null)
                {
                    // Reloading first keeps tile-type rows already in the file for other instance
                    // IDs.
                    LoadSettingsDataSet(); // IF an exception happened, dataset(s) will be initiated to be empty.

                    SetTileType(); // Save tile type dataset.

                    // Replaces all layout rows with the given list, so units left out of the list
                    // are removed from the file.
                    SetLayoutDetails(list); // Build the dataset.

                    string strFolder = GetSettingsDirectory();

                    if (strFolder.Length > 0)
                    {
                        if (blDatasetLoaded)
                            return SaveDataSet(strFolder, FileName);
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool SetLayoutDetails(List<LayoutDetails> list)
        {
            try
            {
                // Clearing before adding makes the table mirror the list exactly, with no
                // duplicates from earlier saves.
                LayoutSet.Tables[SIZE_DETAILS].Clear();

                foreach(LayoutDetails lay in list)
                {
                        DataRow drw = LayoutSet.Tables[SIZE_DETAILS].NewRow();
                        // The InstanceID column is not set here, so these rows carry DBNull in it.
                        drw["UnitID"] = lay.UnitID;
                        SetRow(lay, drw);
                        LayoutSet.Tables[SIZE_DETAILS].Rows.Add(drw);
                }
                LayoutSet.AcceptChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool SetTileType()
        {
            try
            {
                // Select filter text, e.g. "InstanceID =2" for instance 2.
                string strFind = "InstanceID =" + InstanceIndex;
                DataRow[] rows = LayoutSet.Tables[TILE_TYPE].Select(strFind);
                DataRow drw;
                // Updates the first matching row, or adds a new one when this instance has no row
                // yet.
                if (rows.Length > 0)
                {
                    drw = rows[0];
                    drw["LayoutType"] = TileType;
                }
                else
                {
                    drw = LayoutSet.Tables[TILE_TYPE].NewRow();
                    drw["InstanceID"] = InstanceIndex;
                    drw["LayoutType"] = TileType;
                    LayoutSet.Tables[TILE_TYPE].Rows.Add(drw);
                }
                LayoutSet.AcceptChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Falls back to TileTypes.Vertically when no row matches; a row whose LayoutType doesn't
        /// parse gives 0, because TryParse overwrites the default.
        /// </summary>
        private int GetTileType(int intInstanceID)
        {
            int prmTileType = TileTypes.Vertically;
            try
            {
                LoadSettingsDataSet(); // IF an exception happened, dataset(s) will be initiated to be empty.

                string strFind = "InstanceID =" + intInstanceID;
                DataRow[] rows = LayoutSet.Tables[TILE_TYPE].Select(strFind);
                if(rows.Length > 0)
                {
                    Int32.TryParse(rows[0]["LayoutType"].ToString(), out prmTileType);
                }
                return prmTileType;
            }
            catch (Exception)
            {
                return prmTileType;
            }
        }

        private void SetRow(LayoutDetails lay, DataRow drw)
        {
            drw["PosX"] = lay.PosX;
            drw["PosY"] = lay.PosY;
            drw["zIndex"] = lay.zIndex;
            drw["Width"] = lay.Width;
            drw["Height"] = lay.Height;
            drw["zIndex"] = lay.zIndex;
        }

        /// <summary>
        /// Leaves LayoutSet holding either the file's contents or freshly built empty tables, never
        /// a half-read set.
        /// </summary>
        private void LoadSettingsDataSet()
        {
            string strDataSetLocation = GetSettingsPath(FileName);

            // When LoadDataSetFromXML fails after partly reading, CreateDataset runs again and
            // discards what was read.
            if (File.Exists(strDataSetLocation) && LoadDataSetFromXML(strDataSetLocation))
            {
                blDatasetLoaded = true;
            }
            else
            {
                CreateDataset();
            }
        }

        /// <summary>
        /// Both tables are always rebuilt with the same names and typed columns, so later lookups
        /// by table and column name find them even when no file exists.
        /// </summary>
        private void CreateDataset()
        {
            LayoutSet = new DataSet();

            LayoutTable = new DataTable();
            LayoutReference = new DataTable();

            LayoutReference.TableName = TILE_TYPE;

            LayoutReference.Columns.Add(new DataColumn("InstanceID", typeof(int)));
            LayoutReference.Columns.Add(new DataColumn("LayoutType", typeof(int)));
            LayoutReference.AcceptChanges();

            LayoutTable.TableName = SIZE_DETAILS;
            LayoutTable.Columns.Add(new DataColumn("InstanceID", typeof(int)));
            LayoutTable.Columns.Add(new DataColumn("UnitID", typeof(string)));
            LayoutTable.Columns.Add(new DataColumn("PosX", typeof(decimal)));
            LayoutTable.Columns.Add(new DataColumn("PosY", typeof(decimal)));
            LayoutTable.Columns.Add(new DataColumn("Width", typeof(decimal)));
            LayoutTable.Columns.Add(new DataColumn("Height", typeof(decimal)));
            LayoutTable.Columns.Add(new DataColumn("zIndex", typeof(int)));

            LayoutTable.AcceptChanges();

            LayoutSet.Tables.Add(LayoutReference);

            LayoutSet.Tables.Add(LayoutTable);

            LayoutSet.AcceptChanges();

            blDatasetLoaded = true;
        }

        /// <summary>
        /// Joins the settings directory and file name into the path that LoadSettingsDataSet checks
        /// and reads.
        /// </summary>
        private string GetSettingsPath(string strFileName)
        {
            string strPath = String.Empty;
            string strFolder = string.Empty;

            try
            {
                strFolder = GetSettingsDirectory();

                strPath = strFolder + "\\\\" + strFileName;

                return strPath;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        private string GetSettingsDirectory()
        {
            string strFolder = String.Empty;

            try
            {
                // Each backslash in the common application data path is doubled before the company
                // folder and "Settings" are appended.
                strFolder = SpecialFolder().Replace("\\", "\\\\") + "\\\\" + CompanyFolder + "\\\\Settings";

                // Creates the folder or grants Everyone access to it; the returned message is not
                // used, so the path is returned either way.
                Pubs.PublicDirectoryCreated(strFolder);

                return strFolder;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        private string SpecialFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        private bool LoadDataSetFromXML(string strFilename)
        {
            try
            {
                lock (FileLock)
                {
                    // The schema is built first because the read ignores the file's own schema, so
                    // only tables and columns defined here receive data.
                    CreateDataset();

                    using (var xr = XmlReader.Create(strFilename))
                        LayoutSet.ReadXml(xr, XmlReadMode.IgnoreSchema);
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites any existing file; the directory is checked only when the file doesn't exist
        /// yet.
        /// </summary>
        private bool SaveDataSet(string strPath, string strFilename)
        {
            try
            {
                string strNewFile = strPath + "\\" + strFilename;

                if (strFilename.Length > 0)
                {
                    if (!File.Exists(strNewFile))
                        if (!CheckDirectory(strPath))
                            return false;

                    // Writing the schema with the data keeps column types in the file even though
                    // loading ignores them.
                    LayoutSet.WriteXml(strNewFile, XmlWriteMode.WriteSchema);

                    return true;
                }
                else
                    return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false only if PublicDirectoryCreated throws; an error message it returns still
        /// counts as success.
        /// </summary>
        private bool CheckDirectory(string strPath)
        {
            try
            {
                Pubs.PublicDirectoryCreated(strPath);

                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
