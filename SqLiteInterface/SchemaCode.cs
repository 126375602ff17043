using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace SqLiteInterface
{
    public static class Schema
    {
        // Increase this number whenever the database needs upgrading
        private const string DB_VERSION = "3";
        private const string pxxx = "3993";
        /// <summary>
        /// Serialises CheckDB calls, because the path, connection string and connection live in
        /// shared static fields that each call overwrites.
        /// </summary>
        private static readonly object DatabaseLock = new object();
        private static string DB_NAME;                  // Name of database to load

        /// <summary>
        /// Full file path set by DbExists. CheckDB creates this file when it is missing and deletes
        /// it again if the callback then fails.
        /// </summary>
        private static string strFullPath = string.Empty;
        /// <summary>
        /// The **** marker is replaced with the file path, so a path of C:\Data\app.db gives Data
        /// Source=C:\Data\app.db;Version=3;.
        /// </summary>
        private static string ConnectionStringBase = "Data Source=****;Version=3;";
        /// <summary>
        /// Set by DbExists and returned by CheckDB on success; cleared to empty when building the
        /// path throws.
        /// </summary>
        private static string ConnectionString = string.Empty;

        /// <summary>
        /// Holds the connection only while CheckDB's using block runs the callback, and is set back
        /// to null afterwards so StillConnected reads false.
        /// </summary>
        private static SQLiteConnection SchemaSqlConn;          // Database must be remembered explicitly

        /// <summary>
        /// Returns the connection string on success and an empty string on any failure, so callers
        /// can test the result's length. With no callback, a missing file is still created and the
        /// connection string returned, but no connection is opened.
        /// </summary>
        public static string CheckDB(SqLiteInterface.Args.SchemaArgs args)
        {

            bool blWasCreateDbNeeded = false;
            bool blSuccess = true;
            string strCreateMessage = string.Empty;
            string strDbMessage = string.Empty;
            SqLiteInterface.Args.UpdateSchemaDel UpdateDBcallBack;

            try
            {
                lock (DatabaseLock)
                {
                    UpdateDBcallBack = args.UpdateDbSchema;
                    DB_NAME = args.DbName;          // this comes in from CreateDBArgs class

                    // Create database if it does not exist  (uses CreateDbArgs class as source of info)
                    if (!DbExists(args))
                    {
                        // Runs only when the file is missing; CreateFile makes an empty database
                        // file, and an empty SQLite database reports user_version 0.
                        SQLiteConnection.CreateFile(strFullPath);
                        // Remembered so the finally block deletes only a file that this call
                        // created, never a database that was already there.
                        blWasCreateDbNeeded = true;
                        strCreateMessage = "Database created";
                    }

                    try
                    {
                        strDbMessage = "Database";

                        if (UpdateDBcallBack != null)
                        {
                            // The connection goes into the static field rather than a local so
                            // that the helpers the callback calls can reach it; the end of the
                            // using block disposes it.
                            using (SchemaSqlConn = new SQLiteConnection(ConnectionString))
                            {
                                SchemaSqlConn.Open();

                                // The callback does all the schema work through the public helpers
                                // below. Any exception it lets escape lands in the catch, which
                                // returns an empty string.
                                UpdateDBcallBack();

                            }
                        }

                        // After disposal the field is cleared, so later helper calls find no
                        // connection and return false.
                        SchemaSqlConn = null;
                        blSuccess = true;
                        // The finally block still runs before this value reaches the caller.
                        return ConnectionString;
                    }
                    catch (Exception ex)
                    {
                        strCreateMessage = "Unable to create " + strDbMessage + " " + ex.Message;
                        blSuccess = false;
                        return string.Empty;
                    }
                    finally
                    {
                        // Bad database state
                        if (!blSuccess & blWasCreateDbNeeded)
                        {
                            // Removes a file this call created when the callback failed, so the
                            // next CheckDB finds no file and builds the database again from the
                            // start.
                            File.Delete(strFullPath);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Reached when an error occurs outside the inner try, for example in CreateFile.
                // No file cleanup happens on this path.
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a connection string for any path without checking that the file exists and
        /// without touching the shared fields.
        /// </summary>
        public static string GetConnectionString(string FullPath)
        {
            return ConnectionStringBase.Replace("****", FullPath);
        }

        /// <summary>
        /// True only while SchemaSqlConn is non-null and open. Every helper checks it before
        /// issuing SQL.
        /// </summary>
        private static bool StillConnected
        {
            get
            {
                if (SchemaSqlConn != null)
                {
                    if (SchemaSqlConn.State == ConnectionState.Open)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        
        // Build the database path and connection string, then see if the file exists
        private static bool DbExists(SqLiteInterface.Args.CreateDbArgs args)
        {
            try
            {
                strFullPath = FilesIinputOutput.SpecialFolder(args.FolderName, args.UseDefaultPath);
                Pubs.PublicDirectoryCreated(strFullPath);
                // The two-backslash separator appended here matches the doubled backslashes that
                // SpecialFolder returns.
                strFullPath = strFullPath + @"\\" + args.DbName;
                // Both shared fields are set here, before existence is known, so CheckDB can use
                // them whether or not the file is found.
                ConnectionString = ConnectionStringBase.Replace("****", strFullPath);
                return File.Exists(strFullPath);

            }
            catch (Exception)
            {
                // If the path build fails the path is cleared and this returns false, so CreateFile
                // in CheckDB fails rather than reusing an earlier path.
                strFullPath = string.Empty;
                ConnectionString = string.Empty;
                return false;
            }
        }

        // Set the schema version so we know when to upgrade it
        public static bool SetSchemaVersion(int version)
        {
            try
            {
                if (StillConnected)
                {
                    string strCommand = "PRAGMA user_version = " + version.ToString() + ";";
                    using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                    {
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        public static bool SetForeignKeys(bool blOnOff)
        {
            try
            {
                if (StillConnected)
                {
                    int intValue = (blOnOff == true) ? 1 : 0;
                    string strCommand = "PRAGMA foreign_keys = " + intValue + ";";
                    using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                    {
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        // Get the schema version to see if we need to update it
        public static int GetSchemaVersion()
        {
            // Stays 0 when there is no open connection or the reply does not parse. That is also
            // the value of a newly created database, so both cases look like a database whose
            // version was never set.
            int iResult = 0;
            try
            {
                if (StillConnected)
                {
                    string strCommand = "PRAGMA user_version;";
                    using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                    {
                        object objResponse = cmd.ExecuteScalar();
                        Int32.TryParse(objResponse.ToString(), out iResult);
                    }
                }

                return iResult;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Runs one statement that returns no rows, such as INSERT or CREATE. A false blContinue or
        /// a missing connection skips it, which lets a caller chain calls as ok = RunCommand(ok,
        /// ...).
        /// </summary>
        public static bool RunCommand(bool blContinue, string strCommand)
        {
            try
            {
                if (!blContinue || !StillConnected)
                {
                    return false;
                }

                using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                {
                    Object o = cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Fills dt with the rows of a SELECT; dt must already exist, and the new rows are added to
        /// whatever it holds. Unlike the other helpers this one has no catch, so a failing query
        /// throws to the callback, and if it escapes there CheckDB returns an empty string.
        /// </summary>
        public static bool LoadTable(bool blContinue, string strCommand, ref DataTable dt)
        {
            if (!blContinue || !StillConnected)
            {
                return false;
            }
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(strCommand, SchemaSqlConn))
            {
                using (SQLiteCommandBuilder builder = new SQLiteCommandBuilder(da))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                    {
                        da.Fill(dt);
                    }
                }
            }

            return true;
        }

        // Copy a table's structure and rows into a new table
        public static bool CopyTable(bool blContinue, string OrgName, string CopyName)
        {

            try
            {
                if (!blContinue || !StillConnected)
                {
                    return false;
                }

                // sqlite_master keeps each table's CREATE text, and @name is bound as a parameter,
                // so an unknown OrgName gives null and the method returns false.
                string strSql = "SELECT sql FROM sqlite_master WHERE type='table' AND name=@name";
                string strInsert = string.Empty;

                using (SQLiteCommand cmd = new SQLiteCommand(strSql, SchemaSqlConn))
                {
                    cmd.Parameters.AddWithValue("@name", OrgName);
                    object objResponse = cmd.ExecuteScalar();
                    if (objResponse == null)
                    {
                        return false;
                    }

                    // Only the table name before the column list is replaced, so column names or
                    // defaults that contain OrgName are left alone.
                    string strCreate = objResponse.ToString();
                    int intParen = strCreate.IndexOf('(');
                    int intName = (intParen < 0) ? -1 : strCreate.LastIndexOf(OrgName, intParen, StringComparison.Ordinal);
                    // For OrgName items and CopyName items_old, CREATE TABLE items (id INTEGER,
                    // items_note TEXT) has its paren at 19 and the name found at 13. The result is
                    // CREATE TABLE items_old (id INTEGER, items_note TEXT);. With no paren or no
                    // match, the text is kept as it was.
                    strInsert = ((intName < 0) ? strCreate : strCreate.Remove(intName, OrgName.Length).Insert(intName, CopyName)) + ";";
                }

                // Stored table definitions begin with CREATE, so this rejects any other text read
                // back.
                if (strInsert.StartsWith("CREATE"))
                {
                    // Any earlier copy is dropped first. DROP TABLE IF EXISTS succeeds when there
                    // is none, so only an error stops the copy here.
                    if (DropTable(true, CopyName))
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(strInsert, SchemaSqlConn))
                        {
                            cmd.ExecuteNonQuery();
                        }

                        // The copy was made from the same CREATE text, so its columns are in the
                        // same order and SELECT * lines up column for column.
                        string strCopy = "INSERT INTO " + CopyName + " SELECT * FROM " + OrgName + ";";

                        using (SQLiteCommand cmd = new SQLiteCommand(strCopy, SchemaSqlConn))
                        {
                            // Create and insert are separate statements; wrapping the call in
                            // BeginTransaction and Commit makes them succeed or fail together.
                            cmd.ExecuteNonQuery();
                            return true;
                        }
                    }
                    return false;
                }

                return false;

            }
            catch (Exception)
            {
                return false;
            }
        }

        // Drop a table from database
        public static bool DropTable(bool blContinue, string DropName)
        {
            try
            {
                if (!blContinue || !StillConnected)
                {
                    return false;
                }

                // IF EXISTS turns a missing table into a success, so this returns true whether or
                // not the table was there.
                string strSql = "DROP TABLE IF EXISTS " + DropName + ";";
                using (SQLiteCommand cmd = new SQLiteCommand(strSql, SchemaSqlConn))
                {
                    int id = cmd.ExecuteNonQuery();
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        // Roll back the current transaction
        public static bool RollBack()
        {

            try
            {
                // Unlike Commit and BeginTransaction, RollBack takes no blContinue flag, so it
                // still runs after an earlier step in a chain has failed.
                if (!StillConnected)
                {
                    return false;
                }

                string strSql = "Rollback;";
                using (SQLiteCommand cmd = new SQLiteCommand(strSql, SchemaSqlConn))
                {
                    cmd.ExecuteNonQuery();
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool Commit(bool blContinue)
        {

            try
            {
                // A false blContinue skips the commit and leaves the transaction open, so RollBack
                // can undo it.
                if (!blContinue || !StillConnected)
                {
                    return false;
                }

                string strSql = "Commit;";
                using (SQLiteCommand cmd = new SQLiteCommand(strSql, SchemaSqlConn))
                {
                    cmd.ExecuteNonQuery();
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }

        }

        public static bool BeginTransaction(bool blContinue)
        {

            try
            {
                if (!blContinue || !StillConnected)
                {
                    return false;
                }

                // Starts a transaction on the shared connection, and later helper statements join
                // it until Commit or RollBack ends it.
                string strSql = "Begin;";
                using (SQLiteCommand cmd = new SQLiteCommand(strSql, SchemaSqlConn))
                {
                    cmd.ExecuteNonQuery();
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds one described column to its ParentName table. It creates the table with only this
        /// column if the table is missing, adds the column if the column is missing, and does
        /// nothing if the column is already there. All three cases return true unless a statement
        /// throws.
        /// </summary>
        public static bool AddColumn(bool blContinue, TableColumns column)
        {
            try
            {
                if (!blContinue || !StillConnected)
                {
                    return false;
                }

                string strTable = column.ParentName;

                string strError = string.Empty;
                string strCommand = string.Empty;
                // The default is appended as raw text, so a text default needs its own quotes:
                // SqLiteFunc.FormatValue turns abc into 'abc', while a default of 0 gives DEFAULT
                // 0.
                string strDefault = (column.DefautValue.Length > 0) ? " DEFAULT " + column.DefautValue : string.Empty;

                // You need table
                if (!TableExists(ref strError, strTable))
                {
                    // TableExists counts any schema object with this name, so a view or index
                    // named like the table is also taken as the table.
                    strCommand = "CREATE TABLE " + strTable + " (" +
                                       column.Name + " " +
                                       column.Type + strDefault + ");";
                }
                else if (!ColumnExists(strTable, column.Name, ref strError))
                {
                    strCommand = "ALTER TABLE " + strTable + " ADD COLUMN " +
                                       column.Name + " " +
                                       column.Type + strDefault + ";";
                }

                // Add to database
                if (strCommand.Length > 0)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // You need unique index for rejoin
                    if (column.Index)
                    {
                        // Reached only when the column was just added, so an existing column never
                        // gets an index here. For table Orders and column Code this gives CREATE
                        // UNIQUE INDEX idx_Orders_Code ON Orders (Code COLLATE BINARY ASC);, or
                        // CREATE  INDEX without UNIQUE.
                        string strUnique = (column.Unique) ? "UNIQUE" : string.Empty;
                        strCommand = "CREATE " + strUnique + " INDEX idx_" + strTable + "_" + column.Name +
                                     " ON " + strTable + " (" +
                                     column.Name + " COLLATE BINARY ASC);";
                        using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                        {
                            cmd.ExecuteNonQuery();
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
        /// Adds several columns to the table named by the first column's ParentName, then builds
        /// one index over every added column whose Index flag is set. The ParentName of the other
        /// columns is not read, and column defaults are not applied here. An empty array returns
        /// false.
        /// </summary>
        public static bool AddColumnsJointIndex(bool blContinue, params TableColumns[] columns)
        {

            try
            {
                int intFields = columns.Length;

                if (!blContinue  || !StillConnected || intFields == 0)
                {
                    return false;
                }

                string strTable = columns[0].ParentName;

                string strError = string.Empty;
                string strCommand = string.Empty;
                string strComma = string.Empty;
                string strDown = string.Empty;
                string strUnique = string.Empty;
                string strIndex = string.Empty;
                string strColumns = string.Empty;

                // One column at a time
                for (int i = 0; i < intFields; i++)
                {
             
                    // You need table
                    if (!TableExists(ref strError, strTable))
                    {
                        strCommand = "CREATE TABLE " + strTable + " (" +
                                        columns[i].Name + " " +
                                        columns[i].Type + ");";
                    }
                    else if (!ColumnExists(strTable, columns[i].Name, ref strError))
                    {
                        // Try alter is not column exists


                        strCommand = "ALTER TABLE " + strTable + " ADD COLUMN " +
                                        columns[i].Name + " " +
                                        columns[i].Type + ";";
                    }
                    else
                    {
                        // Once any column is found already present, blContinue stays false: later
                        // columns are not added and no joint index is built, but the method still
                        // returns true.
                        blContinue = false;
                    }

                    if (blContinue)
                    {
                        // Add to database
                        using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                        {
                            cmd.ExecuteNonQuery();
                        }

                        // You need unique index for rejoin
                        if (columns[i].Index)
                        {
                            // The joint index becomes UNIQUE if any one of its indexed columns
                            // asks for it.
                            if (columns[i].Unique && strUnique.Length == 0)
                            {
                                strUnique = "UNIQUE";
                            }

                            strDown = "_";
                            // strIndex collects _name for each indexed column, so columns A and B
                            // give _A_B.
                            strIndex += strDown + columns[i].Name;

                            strColumns += strComma + columns[i].Name + " COLLATE BINARY ASC ";
                            strComma = ",";
                        }
                    }
                }

                if (blContinue)
                {
                        if (strIndex.Length > 0)
                        {
                           // For table T with indexed columns A and B, this gives the name
                           // idx_T__A_B, with a double underscore, over (A COLLATE BINARY ASC ,B
                           // COLLATE BINARY ASC ).
                           strCommand = "CREATE " + strUnique + " INDEX idx_" + strTable + "_" + strIndex +
                                         " ON " + strTable + " (" +
                                         strColumns + ");";

                            using (SQLiteCommand cmd = new SQLiteCommand(strCommand, SchemaSqlConn))
                            {
                                cmd.ExecuteNonQuery();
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
        /// Rebuilds tableName from scratch: the existing table and its rows are dropped first. The
        /// table is then created with a PRIMARY KEY clause over the PK columns and one index for
        /// each Index column, named as in AddColumn. Column defaults are not applied.
        /// </summary>
        public static bool CreateTableSpecial(bool blContinue, string tableName, params TableColumns[] columnList)
        {
            try
            {
                if (!blContinue || !StillConnected)
                {
                    return false;
                }

                StringBuilder Command = new StringBuilder("CREATE TABLE " + tableName + "(");
                StringBuilder strPriKey = new StringBuilder();
                string strError = string.Empty;
                string strIndex = string.Empty;
                List<string> lstCommands = new List<string>(); //ready for indexes

                blContinue = DropTable(true, tableName);
                if (blContinue)
                {
                    string strComma = string.Empty;
                    string strPriKeyComma = "PRIMARY KEY ( ";

                    for (int i = 0; i < columnList.Length; i++)
                    {
                        Command.Append(strComma + columnList[i].Name + " " + columnList[i].Type);

                        if (columnList[i].PK)
                        {
                            // PK columns are marked NOT NULL because SQLite otherwise allows NULL
                            // in a primary key that is not INTEGER PRIMARY KEY.
                            Command.Append(" NOT NULL");
                            strPriKey.Append(strPriKeyComma + columnList[i].Name);
                        }

                        strComma = ", ";
                        strPriKeyComma = ", ";

                        if (columnList[i].Index)
                        {
                            string strUnique = (columnList[i].Unique) ? "UNIQUE" : string.Empty;
                            // Index statements are held back until the table has been created,
                            // since an index can't be built on a missing table.
                            lstCommands.Add("CREATE " + strUnique + " INDEX idx_" + tableName + "_" + columnList[i].Name +
                                            " ON " + tableName + " (" +
                                            columnList[i].Name + " COLLATE BINARY ASC);");
                        }
                    }

                    // With no PK columns, no PRIMARY KEY clause is added.
                    if (strPriKey.Length > 0)
                    {
                        // With id INTEGER first and marked PK, followed by name VARCHAR (255),
                        // table T gives CREATE TABLE T(id INTEGER NOT NULL, name VARCHAR (255),
                        // PRIMARY KEY ( id) );.
                        Command.Append(strComma + strPriKey.ToString() + ") );");
                    }
                    else
                    {
                        Command.Append(");");
                    }

                    using (SQLiteCommand cmd = new SQLiteCommand(Command.ToString(), SchemaSqlConn))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    for (int i = 0; i < lstCommands.Count; i++)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(lstCommands[i], SchemaSqlConn))
                        {
                            cmd.ExecuteNonQuery();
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

        // Drop index
        private static bool DropIndex(ref string strError, string strIndexName)
        {
            try
            {


                if (StillConnected)
                {
                    // IF EXISTS turns a missing index into a success; on error the message comes
                    // back through strError.
                    string strSql = "DROP INDEX IF EXISTS " + strIndexName + ";";
                    using (SQLiteCommand cmd = new SQLiteCommand(strSql, SchemaSqlConn))
                    {
                        int id = cmd.ExecuteNonQuery();
                        return true;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                strError = "Index " + strIndexName + " " + ex.Message;
                return false;
            }
        }

        // Create a view
        private static bool CreatView(ref string strError, string strDBname, string strViewName, string strSelect)
        {
            try
            {
                // Returns true without any change when a schema object already has strViewName, so
                // an existing view keeps its old SELECT text.
                if (!StillConnected)
                {
                    return false;
                }
                // Create a view
                if (!TableExists(ref strError, strViewName))
                {

                    StringBuilder strSql = new StringBuilder();

                    strSql.Append("Create View " + strViewName + " as " + strSelect + ";");

                    if (strSql.Length > strViewName.Length)
                    {
                        SQLiteCommand cmd = new SQLiteCommand(strSql.ToString(), SchemaSqlConn);
                        int id = cmd.ExecuteNonQuery();
                        return true;
                    }

                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                strError = "Table " + strViewName + " " + ex.Message;
                return false;
            }
        }

        // See if table already created
        private static bool TableExists(ref string strError, string strTableName)
        {
            try
            {
                if (!StillConnected)
                {
                    return false;
                }

                // No type filter is applied, so a view, index or trigger named strTableName counts
                // too, and a match gives a count of 1.
                string strSql = "SELECT COUNT(*) FROM sqlite_master WHERE name=@name";
                int intTally = 0;
                using (SQLiteCommand cmd = new SQLiteCommand(strSql, SchemaSqlConn))
                {
                    cmd.Parameters.AddWithValue("@name", strTableName);
                    object objScalar = cmd.ExecuteScalar();

                    // COUNT(*) comes back as a 64-bit integer, so it is read through its text
                    // rather than cast to int.
                    if (int.TryParse(objScalar.ToString(), out intTally))
                    {
                        return intTally == 1;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                strError = "Table " + strTableName + " " + ex.Message;
                return false;
            }
        }

        //Check if column exists
        private static bool ColumnExists(string strTableName, string strColumnName, ref string strError)
        {
            try
            {
                if (!StillConnected)
                {
                    return false;
                }

                // GetSchema("Columns") lists the columns of the tables on the connection, and the
                // rows are filtered in memory rather than queried with SQL.
                using (DataTable dtColumns = SchemaSqlConn.GetSchema("Columns"))
                {
                    // Quotes are doubled for the DataTable filter syntax, so O'Brien becomes
                    // 'O''Brien'; a null name is treated as empty.
                    string strColumnFilter = (strColumnName ?? string.Empty).Replace("'", "''");
                    string strTableFilter = (strTableName ?? string.Empty).Replace("'", "''");
                    return dtColumns.Select("COLUMN_NAME='" + strColumnFilter + "' AND TABLE_NAME='" + strTableFilter + "'").Length == 0 ? false : true;
                }

            }
            catch (Exception ex)
            {
                strError = "ColumnExists " + strTableName +" "+ ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Describes one column for the helpers above: its table (ParentName), name, SQL type text,
        /// index, unique and primary key flags, and default. Only QueryCriteria and DefautValue can
        /// change after construction.
        /// </summary>
        public class TableColumns
        {
            private string name;
            private string fullName;
            private string type;
            private bool index;
            private bool unique;
            private bool pk;
            private string strCriteria;
            private string strParentName;

            public string DefautValue = string.Empty;

            // tableWhatever.columnName
            public TableColumns(string parentName, string name, string type, bool index = false, bool unique = true ,bool pk = false, object defaultValue = null)
            {
                // The default is stored as its ToString text, so 0 becomes 0 and null becomes
                // empty, which AddColumn reads as no default.
                this.DefautValue = defaultValue?.ToString() ?? string.Empty;
                this.Name = name;
                this.Type = type;
                this.Index = index;
                // unique defaults to true, so a column built with index true and no unique
                // argument gets a UNIQUE index.
                this.Unique = unique;
                this.PK = pk;
                this.ParentName = parentName;
                // Parent Orders and name Code give Orders.Code.
                this.FullName = parentName + "." + name;

            }

            public string Name
            {
                get
                {
                    return name;
                }
                private set
                {
                    name = value;
                }
            }

            public string FullName
            {
                get
                {
                    return fullName;
                }
                private set
                {
                    fullName = value;
                }
            }

            public string Type 
            {
                get
                {
                    return type;
                }
                private set
                {
                    type = value;
                }
            }

            public bool Index
            {
                get
                {
                    return index;
                }
                private set
                {
                    index = value;
                }
            }

            public bool Unique
            {
                get
                {
                    return unique;
                }
                private set
                {
                    unique = value;
                }
            }

            public bool PK
            {
                get
                {
                    return pk;
                }
                private set
                {
                    pk = value;
                }
            }

            public string QueryCriteria
            {
                get
                {
                    return strCriteria;
                }
                set
                {
                    strCriteria = value;
                }
            }

            public string ParentName
            {
                get
                {
                    return strParentName;
                }
                private set
                {
                    strParentName = value;
                }
            }
        }

        /// <summary>
        /// Type text for TableColumns.Type, plus named flags for its index and unique arguments.
        /// </summary>
        public static class SQLiteTypes
        {
            public static string ForeignKey(string type, string fTable,string fColumn)
            {
                // ForeignKey(SQLiteTypes.Integer, "Orders", "id") gives INTEGER REFERENCES Orders
                // ( id); SQLite enforces it only after SetForeignKeys(true).
                return type + " REFERENCES " + fTable + " ( " + fColumn + ")";
            }

            public static string DateTime = "DATETIME";
            public static string VarChar = "VARCHAR (255)";
            public static string Real = "REAL";
            public static string Int = "INT";
            public static string Bool = "INT";  // These values for True and False are provided
            public static string Integer = "INTEGER";
            /// <summary>
            /// SQLite treats INTEGER PRIMARY KEY as the rowid; AUTOINCREMENT also stops the ids of
            /// deleted rows from being reused.
            /// </summary>
            public static string PrimaryKeyAuto = "INTEGER PRIMARY KEY AUTOINCREMENT";
            public static string PrimaryKeyManual = "INTEGER PRIMARY KEY";
            /// <summary>
            /// These read better than bare true or false in TableColumns calls, such as
            /// CREATE_INDEX with ALLOW_DUPLICATES.
            /// </summary>
            public static bool CREATE_INDEX = true;
            public static bool NO_INDEX = false;
            public static bool UNIQUE_COLUMN = true;
            public static bool ALLOW_DUPLICATES = false;
        }

    }

    /// <summary>
    /// Holds two column descriptions, set once in the constructor and read-only afterwards.
    /// </summary>
    public class ColumnPair
    {
        private Schema.TableColumns left;
        private Schema.TableColumns right;


        public ColumnPair(Schema.TableColumns Left, Schema.TableColumns Right)
        {
            this.Left = Left;
            this.Right = Right;
        }

        // New virtaul table whatever_vm
        public Schema.TableColumns Left
        {
            get
            {
                return left;
            }
            private set
            {
                left = value;
            }
        }

        // What we hope to match on (i.e. row image)
        public Schema.TableColumns Right
        {
            get
            {
                return right;
            }
            private set
            {
                right = value;
            }
        }
    }

}
