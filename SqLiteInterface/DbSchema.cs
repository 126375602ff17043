using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Data;

namespace SqLiteInterface
{
    public static class DbSchema
    {
        #region Database Schema definitions

        /// <summary>
        /// Serializes CheckDB so that the static path, name and connection string fields below are
        /// not rewritten by a concurrent caller partway through a schema update.
        /// </summary>
        private static readonly object DatabaseLock = new object();
        /// <summary>
        /// Written by DbExists and then read by CheckDB, both for CreateFile and for deleting a new
        /// file after a failed update. Inside DbExists it briefly holds the folder path before the
        /// file name is appended.
        /// </summary>
        private static string strFullPath = string.Empty;

        /// <summary>
        /// database Version
        /// </summary>
        private const string DB_VERSION = "3";  //dbXXX Version
        private const string pxxx = "3993"; //Current Version

        /// <summary>
        /// The **** marker is replaced with the full file path by DbExists to form
        /// ConnectionString.
        /// </summary>
        private static string ConnectionStringBase = "Data Source=****;Version=3;";

        /// <summary>
        /// Stays empty until DbExists has run; CheckDB returns it to the caller on success.
        /// </summary>
        private static string ConnectionString = string.Empty;

        private static string DB_NAME;

        /// <summary>
        /// Describes one column: its SQL name, the type text appended verbatim to DDL, and the
        /// flags AddColumn and CreateTableSpecial read. Those flags decide whether to build an
        /// index, whether that index is UNIQUE, and whether the column joins a composite primary
        /// key. Unique defaults to true, so a column given index true and no unique argument gets a
        /// UNIQUE index; Unique has no effect while Index is false.
        /// </summary>
        public class TableColumns
        {
            public TableColumns(string parentName, string name, string type, bool index = false, bool unique = true, bool pk=false)
            {
                Name = name;
                Type = type;
                Index = index;
                Unique = unique;
                PK = pk;
                ParentName = parentName;
                // For example, parent tblRoll and name RollID give tblRoll.RollID.
                FullName = parentName + "." + name;
            }

            public string Name { get; private set; }
            public string FullName { get; private set; }
            public string Type { get; private set; }
            public bool Index { get; private set; }
            public bool Unique { get; private set; }
            /// <summary>
            /// Read only by CreateTableSpecial, where it adds NOT NULL and places the column in the
            /// PRIMARY KEY clause; AddColumn ignores it.
            /// </summary>
            public bool PK { get; private set; }
            public string QueryCriteria { get; set; }  //Gets and Sets the ORDER BY CRITERIA
            public String ParentName { get; private set; }
        }

        #region Table Definition
        /// <summary>
        /// The Product Table definition
        /// </summary>
        public static class tblProduct
        {
            /// <summary>
            /// Used both as the SQL table name and as the ParentName stored in each column of this
            /// class.
            /// </summary>
            public static readonly string TableName = "tblProduct";

            public static readonly TableColumns ProductID = new TableColumns(TableName, "ProductID", SQLiteTypes.PrimaryKeyManual, pk: false);
            public static readonly TableColumns Product = new TableColumns(TableName, "Product", SQLiteTypes.VarChar, pk: false);
        }

        /// <summary>
        /// The Roll Table definition
        /// </summary>
        public static class tblRoll
        {
            public static readonly string TableName = "tblRoll";

            public static readonly TableColumns RollID = new TableColumns(TableName, "RollID", SQLiteTypes.PrimaryKeyManual, index: false);
            /// <summary>
            /// The type expands to INTEGER REFERENCES tblProduct ( ProductID). The positional flags
            /// request a non-unique index, which AddColumn builds right after it adds the column.
            /// </summary>
            public static readonly TableColumns ProductID = new TableColumns(TableName, "ProductID", SQLiteTypes.ForeignKey(SQLiteTypes.Integer, tblProduct.TableName, tblProduct.ProductID.Name), SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES, pk: false);
            public static readonly TableColumns OrderNo = new TableColumns(TableName, "OrderNo",SQLiteTypes.VarChar, pk: false);
            public static readonly TableColumns ReelNo = new TableColumns(TableName, "ReelNo", SQLiteTypes.VarChar, pk: false);
            public static readonly TableColumns Length = new TableColumns(TableName, "Length", SQLiteTypes.VarChar,pk: false);
            public static readonly TableColumns Width = new TableColumns(TableName, "Width", SQLiteTypes.VarChar, pk: false);
            public static readonly TableColumns ZeroIndicator = new TableColumns(TableName, "ZeroIndicator", SQLiteTypes.VarChar, pk: false);
            public static readonly TableColumns MaxIndicator = new TableColumns(TableName, "MaxIndicator", SQLiteTypes.VarChar, pk: false);
            public static readonly TableColumns TrendUnits = new TableColumns(TableName, "TrendUnits", SQLiteTypes.VarChar, pk: false);
            public static readonly TableColumns ProfileUnits = new TableColumns(TableName, "ProfileUnits", SQLiteTypes.VarChar, pk: false);
            public static readonly TableColumns Recipe = new TableColumns(TableName, "Recipe", SQLiteTypes.VarChar, pk: false);
        }

        /// <summary>
        /// The Frames Table definition
        /// </summary>
        public static class tblFrames
        {
            public static readonly string TableName = "tblFrames";

            public static readonly TableColumns FrameID = new TableColumns(TableName, "FrameID", SQLiteTypes.PrimaryKeyManual, index: false);
            /// <summary>
            /// Gets a UNIQUE index, so once the index exists two frames cannot share a
            /// FrameConnection value.
            /// </summary>
            public static readonly TableColumns FrameConnection = new TableColumns(TableName, "FrameConnection", SQLiteTypes.VarChar, SQLiteTypes.CREATE_INDEX, SQLiteTypes.UNIQUE_COLUMN, pk: false);
            public static readonly TableColumns FrameName = new TableColumns(TableName, "FrameName", SQLiteTypes.VarChar, pk: false);
        }

        /// <summary>
        /// The Readings Table definition
        /// </summary>
        public static class tblReadings
        {
            public static readonly string TableName = "tblReadings";

            public static readonly TableColumns ReadingID = new TableColumns(TableName, "ReadingID", SQLiteTypes.PrimaryKeyManual, index: false);
            public static readonly TableColumns RollID = new TableColumns(TableName, "RollID", SQLiteTypes.ForeignKey(SQLiteTypes.Integer, tblRoll.TableName, tblRoll.RollID.Name), SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES, pk: false);
            public static readonly TableColumns Average = new TableColumns(TableName, "Average", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns MaxLimit = new TableColumns(TableName, "MaxLimit", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns MinLimit = new TableColumns(TableName, "MinLimit", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns FrameID = new TableColumns(TableName, "FrameID", SQLiteTypes.ForeignKey(SQLiteTypes.Integer, tblFrames.TableName, tblFrames.FrameID.Name), SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES, pk: false);
            public static readonly TableColumns Constituent = new TableColumns(TableName, "Constituent", SQLiteTypes.VarChar, SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES, pk: false);
            public static readonly TableColumns ReadingTime = new TableColumns(TableName, "ReadingTime",  SQLiteTypes.DateTime, pk: false);
        }

        /// <summary>
        /// The Zones Table definition
        /// </summary>
        public static class tblZones
        {
            /// <summary>
            /// tblZones is the one table built by CreateTableSpecial. Its ReadingID and ZoneNumber
            /// columns carry pk true and together form a composite primary key.
            /// </summary>
            public static readonly string TableName = "tblZones";

            public static readonly TableColumns ReadingID = new TableColumns(TableName, "ReadingID", SQLiteTypes.ForeignKey(SQLiteTypes.Integer, tblReadings.TableName, tblReadings.ReadingID.Name), SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES, pk: true);
            public static readonly TableColumns ZoneNumber = new TableColumns(TableName, "ZoneNumber", SQLiteTypes.Int, pk: true);
            public static readonly TableColumns ZoneValue = new TableColumns(TableName, "ZoneValue", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns Distance = new TableColumns(TableName, "Distance", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns AxisVal = new TableColumns(TableName, "AxisVal", SQLiteTypes.VarChar, pk: false);
        }

        public static class tblZoneTrans
        {
            public static readonly string TableName = "tblZoneTrans";

            public static readonly TableColumns ZoneTransID = new TableColumns(TableName, "ZoneTransID", SQLiteTypes.PrimaryKeyManual, index: false);
            /// <summary>
            /// References tblRoll by literal names, which must stay equal to tblRoll.TableName and
            /// tblRoll.RollID.Name.
            /// </summary>
            public static readonly TableColumns RollID = new TableColumns(TableName, "RollID", SQLiteTypes.ForeignKey(SQLiteTypes.Integer, "tblRoll", "RollID"), SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES, pk: false);
            public static readonly TableColumns Distance = new TableColumns(TableName, "Distance", SQLiteTypes.Real, pk: false);
        }

        public static class tblCalibration
        {
            public static readonly string TableName = "tblCalibration";

            public static readonly TableColumns CalibrationID = new TableColumns(TableName, "CalibrationID", SQLiteTypes.PrimaryKeyManual, pk: false);
            public static readonly TableColumns Calibration = new TableColumns(TableName, "Calibration", SQLiteTypes.VarChar, pk: false);
        }

        public static class tblConstituentData
        {
            public static readonly string TableName = "tblConstituentData";

            public static readonly TableColumns CalibrationID = new TableColumns(TableName, "CalibrationID", SQLiteTypes.ForeignKey(SQLiteTypes.Integer, tblCalibration.TableName, tblCalibration.CalibrationID.Name), SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES);
            /// <summary>
            /// The field is named ConstituentID, but the SQL column it creates is named
            /// Constituent, so SQL text must use Name rather than the field name.
            /// </summary>
            public static readonly TableColumns ConstituentID = new TableColumns(TableName, "Constituent", SQLiteTypes.Integer, SQLiteTypes.CREATE_INDEX, SQLiteTypes.ALLOW_DUPLICATES);

            public static readonly TableColumns Span = new TableColumns(TableName, "Span", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns Zero = new TableColumns(TableName, "Zero", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns Damp = new TableColumns(TableName, "Damp", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns RangeHi = new TableColumns(TableName, "RangeHi", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns RangeLo = new TableColumns(TableName, "RangeLo", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns AlarmHi = new TableColumns(TableName, "AlarmHi", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns AlarmLo = new TableColumns(TableName, "AlarmLo", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns AlertHi = new TableColumns(TableName, "AlertHi", SQLiteTypes.Real, pk: false);
            public static readonly TableColumns AlertLo = new TableColumns(TableName, "AlertLo", SQLiteTypes.Real, pk: false);
        }
     
        /// <summary>
        /// Type strings are concatenated straight into DDL text, so each must be valid SQLite
        /// syntax on its own.
        /// </summary>
        public static class SQLiteTypes
        {
            /// <summary>
            /// Produces a column type with an inline foreign-key reference; for example, Integer,
            /// tblRoll and RollID give INTEGER REFERENCES tblRoll ( RollID).
            /// </summary>
            public static string ForeignKey(string type, string fTable, string fColumn)
            {
                return type + " REFERENCES " + fTable + " ( " + fColumn + ")";
            }

            public static string DateTime = "DATETIME";
            public static string VarChar = "VARCHAR (255)";
            public static string Real = "REAL";
            public static string Int = "INT";
            public static string Integer = "INTEGER";
 
            public static string PrimaryKeyAuto = "INTEGER PRIMARY KEY AUTOINCREMENT";
            /// <summary>
            /// In SQLite an INTEGER PRIMARY KEY column is an alias for the rowid, so inserting NULL
            /// into it assigns the next key. PrimaryKeyAuto adds AUTOINCREMENT, which also prevents
            /// reuse of keys from deleted rows.
            /// </summary>
            public static string PrimaryKeyManual = "INTEGER PRIMARY KEY";

            /// <summary>
            /// These names make positional bool arguments to TableColumns readable: CREATE_INDEX
            /// and NO_INDEX fill the index parameter, while UNIQUE_COLUMN and ALLOW_DUPLICATES fill
            /// unique.
            /// </summary>
            public static bool CREATE_INDEX = true;
            public static bool NO_INDEX = false;
            public static bool UNIQUE_COLUMN = true;
            public static bool ALLOW_DUPLICATES = false;
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns the connection string when the file exists or was created and the schema update
        /// did not throw, and an empty string otherwise. A failed column step does not arrive here
        /// as an exception, because the steps catch their own errors; it only leaves user_version
        /// at 0.
        /// </summary>
        public static string CheckDB(string strFolderName, string strDbName)
        {
            try
            {
                bool isNew = false;
                bool success = true;

                string strError = String.Empty;
                string strDBNumber = String.Empty;
                lock (DatabaseLock)
                {
                    DB_NAME = strDbName;

                    // DbExists must run first: it creates the folder and sets strFullPath and
                    // ConnectionString, which CreateFile and the connection below depend on.
                    if (DbExists(DB_NAME, strFolderName) == false)
                    {
                        // Writes an empty SQLite file. isNew lets the finally block remove that
                        // file if the schema step throws, so a file created by this call is not
                        // left behind.
                        SQLiteConnection.CreateFile(strFullPath);
                        isNew = true;
                    }

                    try
                    {
                        strDBNumber = "Database";

                        using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                        {
                            sqlConn.Open();

                            // On a new file user_version is 0, so this creates every table; on an
                            // existing file at version 1 or above it makes no changes.
                            UpdateSchema(sqlConn);

                            sqlConn.Close();
                        }
                        return ConnectionString;
                    }
                    catch (Exception ex)
                    {
                        string errorMessage = "Unable to create " + strDBNumber + " " + ex.Message;
                        success = false;
                        // success is set before the return so that the finally block, which runs
                        // after this return value is chosen, sees the failure. It then deletes the
                        // file only if this call created it; an existing file is not deleted.
                        return string.Empty;
                    }
                    finally
                    {
                        if (!success && isNew)
                            System.IO.File.Delete(strFullPath);
                    }
                }
            }
            catch (Exception)
            {
                // Reached when the lock body throws outside the inner try, for example when
                // CreateFile fails; callers see the same empty string as for a schema failure.
                return string.Empty;
            }
        }

        /// <summary>
        /// Its main work is side effects: it takes the folder from FilesIinputOutput.SpecialFolder,
        /// creates that folder when missing, and sets strFullPath and ConnectionString. Any
        /// exception yields false, which makes CheckDB try to create the file.
        /// </summary>
        private static bool DbExists(string strDbName, string strFolderName)
        {
            try
            {
                strFullPath = FilesIinputOutput.SpecialFolder(strFolderName, true);

                if (System.IO.Directory.Exists(strFullPath) == false)
                {
                    System.IO.Directory.CreateDirectory(strFullPath);
                }

                strFullPath = strFullPath + @"\\" + strDbName;

                // For a full path P this gives Data Source=P;Version=3;.
                ConnectionString = ConnectionStringBase.Replace("****", strFullPath);

                return System.IO.File.Exists(strFullPath);

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the number in the SQLite header field user_version, which UpdateSchema reads to
        /// decide which steps still need to run. It returns false instead of throwing, so the
        /// caller can skip re-entering UpdateSchema.
        /// </summary>
        private static bool SetSchemaVersion(SQLiteConnection m_dbLocConnection, int version)
        {
            try
            {
                string commandText = "PRAGMA user_version = " + version + ";";

                using (SQLiteCommand command = new SQLiteCommand(commandText, m_dbLocConnection))
                {
                    command.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// A new database reports 0. Any failure, including an unparsable result, also yields 0,
        /// which makes UpdateSchema run the version-1 step again.
        /// </summary>
        private static int GetSchemaVersion(SQLiteConnection m_dbLocConnection)
        {
            try
            {
                string commandText = "PRAGMA user_version;";

                using (SQLiteCommand command = new SQLiteCommand(commandText, m_dbLocConnection))
                {
                    object result = command.ExecuteScalar();

                    int version = 0;
                    int.TryParse(result.ToString(), out version);

                    return version;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Each versioned step sets user_version and calls back into this method, so steps chain
        /// until the switch reaches a version with no step. For a fresh file the read gives 0;
        /// UpdateSchemaToVersion1 sets 1 and re-enters, the read then gives 1, and the method
        /// returns. A version-1 step that fails leaves the value at 0 and returns without
        /// re-entering.
        /// </summary>
        private static void UpdateSchema(SQLiteConnection sqlConn)
        {
            int nVersion = GetSchemaVersion(sqlConn);

            switch (nVersion)
            {
                case 0:
                    UpdateSchemaToVersion1(sqlConn);
                    break;
                case 1:
                // Version 1 and any higher number need no work.
                default:
                    return;
            }
        }
        /// <summary>
        /// Adds every declared column, table by table. Each call receives the previous result, so
        /// after the first failure the remaining calls return false without touching the database,
        /// and user_version is not raised. Because AddColumn skips existing tables and columns, a
        /// rerun after a partial failure only adds what is missing. The exception is tblZones,
        /// which CreateTableSpecial drops and rebuilds along with its rows.
        /// </summary>
        private static void UpdateSchemaToVersion1(SQLiteConnection sqlConn)
        {
            try
            {
                bool blContinue = true;

                // The first column added for a missing table becomes the only column of its CREATE
                // TABLE statement. That is why each table's INTEGER PRIMARY KEY column is added
                // first: SQLite does not accept a PRIMARY KEY constraint in ALTER TABLE ADD
                // COLUMN.
                int version = 1;

                // Version 1

                blContinue = AddColumn(blContinue, sqlConn, tblProduct.TableName, tblProduct.ProductID);
                blContinue = AddColumn(blContinue, sqlConn, tblProduct.TableName, tblProduct.Product);

                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.RollID);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.ProductID);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.OrderNo);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.ReelNo);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.Length);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.Width);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.ZeroIndicator);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.MaxIndicator);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.TrendUnits);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.ProfileUnits);
                blContinue = AddColumn(blContinue, sqlConn, tblRoll.TableName, tblRoll.Recipe);

                blContinue = AddColumn(blContinue, sqlConn, tblFrames.TableName, tblFrames.FrameID);
                blContinue = AddColumn(blContinue, sqlConn, tblFrames.TableName, tblFrames.FrameConnection);
                blContinue = AddColumn(blContinue, sqlConn, tblFrames.TableName, tblFrames.FrameName);

                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.ReadingID);
                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.RollID);
                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.Average);
                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.MaxLimit);
                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.MinLimit);
                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.FrameID);
                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.Constituent);
                blContinue = AddColumn(blContinue, sqlConn, tblReadings.TableName, tblReadings.ReadingTime);

                // Must come before the other tblZones columns: it creates the table with both key
                // columns, so the following AddColumn calls take the ALTER TABLE path.
                blContinue = CreateTableSpecial(blContinue, sqlConn, tblZones.TableName, tblZones.ReadingID, tblZones.ZoneNumber);

                blContinue = AddColumn(blContinue, sqlConn, tblZones.TableName, tblZones.ZoneValue);
                blContinue = AddColumn(blContinue, sqlConn, tblZones.TableName, tblZones.Distance);
                blContinue = AddColumn(blContinue, sqlConn, tblZones.TableName, tblZones.AxisVal);

                blContinue = AddColumn(blContinue, sqlConn, tblZones.TableName, tblZones.AxisVal);

                blContinue = AddColumn(blContinue, sqlConn, tblZoneTrans.TableName, tblZoneTrans.ZoneTransID);
                blContinue = AddColumn(blContinue, sqlConn, tblZoneTrans.TableName, tblZoneTrans.RollID);
                blContinue = AddColumn(blContinue, sqlConn, tblZoneTrans.TableName, tblZoneTrans.Distance);

                blContinue = AddColumn(blContinue, sqlConn, tblCalibration.TableName, tblCalibration.CalibrationID);
                blContinue = AddColumn(blContinue, sqlConn, tblCalibration.TableName, tblCalibration.Calibration);

                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.ConstituentID);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.CalibrationID);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.Damp);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.Span);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.Zero);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.RangeHi);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.RangeLo);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.AlarmHi);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.AlarmLo);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.AlertHi);
                blContinue = AddColumn(blContinue, sqlConn, tblConstituentData.TableName, tblConstituentData.AlertLo);
                
                // The version is written only after every column step has succeeded.
                // SetSchemaVersion returning false also stops the re-entry into UpdateSchema.
                if (blContinue && (SetSchemaVersion(sqlConn, version) == true))
                {
                    UpdateSchema(sqlConn);
                }
            }
            catch (Exception)
            {
                // Anything thrown here leaves user_version unchanged, so the next CheckDB retries
                // the whole step.
                bool blContinue = false;
            }
        }

        private static void UpdateSchemaToVersion2(SQLiteConnection sqlConn)
        {
            bool blContinue = true;

            int version = 2;

            try
            {
                if (blContinue && (SetSchemaVersion(sqlConn, version) == true))
                {
                    UpdateSchema(sqlConn);
                }
            }
            catch (Exception)
            {
                blContinue = false;
            }
        }

        /// <summary>
        /// Creates a new table
        /// </summary>
        /// <param name="blContinue">Previous Result Boolean. False will exit function</param>
        /// <param name="connection">Database</param>
        /// <param name="tableName">The table name</param>
        /// <param name="column">The column definition</param>
        /// <returns>Functions Continue Boolean</returns>
        private static bool AddColumn(bool blContinue, SQLiteConnection connection, string tableName, DbSchema.TableColumns column)
        {
            try
            {
                // Short-circuits the chain started in UpdateSchemaToVersion1: once a step has
                // failed, later columns are not attempted.
                if (blContinue == false)
                    return false;

                string strError = string.Empty;
                string commandText = string.Empty;

                // A missing table is created with just this column, while an existing table gets
                // the column only if it is absent. If both table and column already exist,
                // commandText stays empty and no SQL runs.
                if (TableExists(connection, ref strError, tableName) == false)
                {
                    commandText = "CREATE TABLE " + tableName + " (" + column.Name + " " + column.Type + ");";
                }
                else
                {
                    if (ColumnExists(connection, tableName, column.Name, ref strError) == false)
                    {
                        commandText = "ALTER TABLE " + tableName + " ADD COLUMN " + column.Name + " " + column.Type + ";";
                    }
                }

                if (commandText.Length > 0)
                {
                    using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
                    {
                        command.ExecuteNonQuery();
                    }

                    // The index is built only when this call actually added the column, so an
                    // existing column never gets a new index here, even if its definition now asks
                    // for one.
                    if (column.Index)
                    {
                        string strUnique = (column.Unique) ? "UNIQUE" : string.Empty;
                        // For tblRoll.ProductID (Index true, Unique false) this gives CREATE
                        // INDEX idx_tblRoll_ProductID ON tblRoll (ProductID COLLATE BINARY ASC);
                        // with an empty slot where UNIQUE would go. If an index with that name
                        // already exists this throws, and AddColumn returns false even though the
                        // column was added.
                        commandText = "CREATE " + strUnique + " INDEX idx_" + tableName + "_" + column.Name + " ON " + tableName + " (" + column.Name + " COLLATE BINARY ASC);";

                        using (SQLiteCommand commandRef = new SQLiteCommand(commandText, connection))
                        {
                            commandRef.ExecuteNonQuery();
                        }
                    }
                }
                // Also returned when nothing needed doing.
                return true;
            }
            catch (Exception)
            {
                // Any SQL error ends the chain, for example a CREATE TABLE issued because
                // TableExists failed and reported false.
                return false;
            }
        }

        /// <summary>
        /// Creates a new special table
        /// </summary>
        /// <param name="blContinue">Previous Result Boolean. False will exit function</param>
        /// <param name="connection">Database</param>
        /// <param name="tableName">The table name</param>
        /// <param name="columnList">The column definition List</param>
        private static bool CreateTableSpecial(bool blContinue, SQLiteConnection connection, string tableName, params TableColumns[] columnList)
        {
            try
            {
                StringBuilder commandText = new StringBuilder("CREATE TABLE " + tableName + "(");
                StringBuilder primaryKey = new StringBuilder();
                List<string> indices = new List<string>();

                if (blContinue == false)
                    return false;

                string strError = string.Empty;
                string commandRefText = string.Empty;

                // An existing table is dropped along with its rows and then rebuilt, so each call
                // recreates the table from the given columns rather than adding to it.
                if (TableExists(connection, ref strError, tableName))
                {
                    // DropTable returns false only when the drop command fails. In that case no
                    // CREATE runs, yet true is still returned.
                    blContinue = DropTable(connection, ref strError, tableName);
                }

                if (blContinue)
                {
                    string columnSep = string.Empty;
                    string primarySep = "PRIMARY KEY ( ";

                    // Builds the column list and, alongside it, the PRIMARY KEY clause from the
                    // columns flagged PK. It also collects one CREATE INDEX statement per indexed
                    // column, to run once the table exists.
                    for (int columnIdx = 0; columnIdx < columnList.Length; columnIdx++)
                    {
                        commandText.Append(columnSep + columnList[columnIdx].Name + " " + columnList[columnIdx].Type);

                        if (columnList[columnIdx].PK)
                        {
                            commandText.Append(" NOT NULL");
                            primaryKey.Append(primarySep + columnList[columnIdx].Name);
                        }

                        // Both separators become commas after the first column so that neither
                        // list starts with a comma. primarySep starts as the PRIMARY KEY opener,
                        // which tblZones' first column, flagged PK, uses.
                        columnSep = ", ";
                        primarySep = ", ";

                        if (columnList[columnIdx].Index)
                        {
                            string strUnique = (columnList[columnIdx].Unique) ? "UNIQUE" : string.Empty;
                            indices.Add("CREATE " + strUnique + " INDEX idx_" + tableName + "_" + columnList[columnIdx].Name + " ON " + tableName + " (" + columnList[columnIdx].Name + " COLLATE BINARY ASC);");
                        }
                    }

                    // For tblZones the finished text is CREATE TABLE tblZones(ReadingID INTEGER
                    // REFERENCES tblReadings ( ReadingID) NOT NULL, ZoneNumber INT NOT NULL,
                    // PRIMARY KEY ( ReadingID, ZoneNumber) ); the key clause's closing parenthesis
                    // and the table's are appended here.
                    commandText.Append(columnSep + primaryKey.ToString() + ") );");

                    using (SQLiteCommand command = new SQLiteCommand(commandText.ToString(), connection))
                    {
                        command.ExecuteNonQuery();
                    }

                    // Indexes run only after the CREATE TABLE has succeeded; for tblZones only
                    // ReadingID is indexed, and that index is not unique.
                    for (int nIndex = 0; nIndex < indices.Count; nIndex++)
                    {
                        using (SQLiteCommand commandRef = new SQLiteCommand(indices[nIndex], connection))
                        {
                            commandRef.ExecuteNonQuery();
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Drop Index
        /// </summary>
        /// <param name="m_dbLocConnection">SQlite connector</param>
        /// <param name="strError">Error message</param>
        /// <param name="strIndexName">Index name</param>
        /// <returns>True if the drop command ran</returns>
        private static bool DropIndex(SQLiteConnection m_dbLocConnection, ref string strError, string strIndexName)
        {
            // IF EXISTS means a missing index is not an error; any other failure text goes into
            // strError.
            try
            {
                string commandText = "DROP INDEX IF EXISTS " + strIndexName + ";";

                using (SQLiteCommand command = new SQLiteCommand(commandText, m_dbLocConnection))
                {
                    command.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                strError = "Index " + strIndexName + " " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Drop Table
        /// </summary>
        /// <param name="m_dbLocConnection">SQlite connector</param>
        /// <param name="strError">Error Message</param>
        /// <param name="strTableName">Table Name</param>
        /// <returns>True if table is dropped</returns>
        private static bool DropTable(SQLiteConnection m_dbLocConnection, ref string strError, string strTableName)
        {
            // Without IF EXISTS a missing table throws, which is reported as false with the
            // message in strError. CreateTableSpecial calls this only after TableExists has
            // returned true.
            try
            {
                string commandText = "DROP TABLE " + strTableName + ";";

                using (SQLiteCommand command = new SQLiteCommand(commandText, m_dbLocConnection))
                {
                    command.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                strError = "Drop table " + strTableName + " " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Creates Views if they dont exist
        /// </summary>
        /// <param name="strError">Error Message</param>
        /// <param name="strViewName">Name of the view</param>
        /// <param name="strSelect">Select Statement</param>
        /// <returns>True if the view exists or was created, false on error</returns>
        private static bool CreatView(SQLiteConnection m_dbLocConnection, ref string strError, string strDBname, string strViewName, string strSelect)
        {
            // Returns true without changes when any sqlite_master entry already has the view's
            // name, because TableExists matches the names of every object type, not only tables.
            // The select text is inserted exactly as given.
            try
            {
                if (TableExists(m_dbLocConnection, ref strError, strViewName))
                {
                    return true;
                }
                else
                {
                    StringBuilder command = new StringBuilder();

                    command.Append("Create View " + strViewName + " as " + strSelect + ";");

                    if (command.Length > strViewName.Length)
                    {
                        SQLiteCommand sqlCommand = new SQLiteCommand(command.ToString(), m_dbLocConnection);
                        sqlCommand.ExecuteNonQuery();

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                strError = "Table " + strViewName + " " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Table Exists
        /// </summary>
        /// <param name="strError">Error Message</param>
        /// <param name="tableName">Table Name</param>
        /// <returns>True if table exists, False if not</returns>
        private static bool TableExists(SQLiteConnection m_dbLocConnection, ref string strError, string strTableName)
        {
            // Counts sqlite_master entries by name using a bound parameter, so a table, view,
            // index or trigger with that name all count, and exactly one match is needed for true.
            // On error it returns false and sets strError, which AddColumn treats the same as a
            // missing table.
            try
            {
                string commandText = "SELECT COUNT(*) FROM sqlite_master WHERE name=@name";

                int nCount = 0;

                SQLiteCommand command = new SQLiteCommand(commandText, m_dbLocConnection);
                command.Parameters.AddWithValue("@name", strTableName);
                object result = command.ExecuteScalar();
                if (int.TryParse(result.ToString(), out nCount))
                    return nCount == 1;

                return false;
            }
            catch (Exception ex)
            {
                strError = "Table " + strTableName + " " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// ColumnExists 
        /// </summary>
        /// <param name="strTableName">Table Name</param>
        /// <param name="strColumnName">Column Name</param>
        /// <param name="strError">Error Message</param>
        /// <returns>True if column exists, false if not</returns>
        private static bool ColumnExists(SQLiteConnection m_dbLocConnection, string strTableName, string strColumnName, ref string strError)
        {
            try
            {
                // GetSchema("Columns") returns one row per column across the database, and
                // DataTable.Select filters those rows with an expression built from the two names;
                // any matching row counts as present. An error returns false, so AddColumn then
                // attempts ALTER TABLE ADD COLUMN.
                using (DataTable dt = m_dbLocConnection.GetSchema("Columns"))
                {
                    return dt.Select("COLUMN_NAME='" + strColumnName + "' AND TABLE_NAME='" + strTableName + "'").Length != 0;
                }
            }
            catch (Exception ex)
            {
                strError = "ColumnExists " + strTableName + " " + ex.Message;
                return false;
            }
        }
    }
}
