/*
 * Wraps one SQLite database file behind string-based SQL helpers for queries, inserts, updates,
 * scalar reads, backup and restore. Every query and non-query helper takes one static lock shared
 * by all instances. It then reuses the shared connection opened by the nested Connection class, or
 * opens a throwaway connection for that single call. Insert helpers build INSERT OR IGNORE
 * statements by joining caller-supplied column names and already formatted values, and ColumnData
 * collects those pairs. Pubs prepares a directory so the Everyone group has full control over it
 * and its contents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using SqLiteInterface.Args;
using System.Diagnostics;
using System.Text;
using SqLiteInterface;
using System.Reflection;
using System.IO;

namespace SqLiteInterface
{
    /// <summary>
    /// Directory helpers that give the Everyone group full control over a folder.
    /// </summary>
    internal static class Pubs
    {
        /// <summary>
        /// Returns an empty string when the folder is usable and a message otherwise. A missing
        /// folder is created with the Everyone full-control rule. An existing folder has its rules
        /// checked, and the rule is added only when no matching Allow entry is found.
        /// </summary>
        public static string PublicDirectoryCreated(string strPath)
        {
            if (!Directory.Exists(strPath))
            {
                if (!CreatePublicDirectory(strPath))
                    return string.Format("Unable to create directory {0}.", strPath);
                return string.Empty;
            }

            // Appended after the exception text whenever reading or changing the existing folder's
            // access rules throws.
            string msg = string.Format("You do not have permissions for directory {0}.  Please run this function using an administrator account first or ask an administrator to grant you read and write privileges on this folder.", strPath);

            try
            {
                DirectoryInfo dinfo = new DirectoryInfo(strPath);
                System.Security.AccessControl.DirectorySecurity dSecurity = dinfo.GetAccessControl();
                // WorldSid is the Everyone group. The rule grants it full control and is inherited
                // by subfolders (ContainerInherit) and files (ObjectInherit).
                System.Security.Principal.SecurityIdentifier everyone = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
                System.Security.AccessControl.FileSystemAccessRule rule = new System.Security.AccessControl.FileSystemAccessRule(everyone, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow);
                // Reads both explicit and inherited rules, with identities as SIDs so they can be
                // compared with the Everyone SID above.
                System.Security.AccessControl.AuthorizationRuleCollection coll = dSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
                foreach (System.Security.AccessControl.FileSystemAccessRule sar in coll)
                {
                    // An Allow entry for the same SID with exactly FullControl rights means
                    // nothing needs changing, so the ACL is not rewritten.
                    if (sar.AccessControlType == System.Security.AccessControl.AccessControlType.Allow && rule.FileSystemRights == sar.FileSystemRights && rule.IdentityReference == sar.IdentityReference)
                        return string.Empty;
                }

                // Writing the ACL needs permission to change the folder's security; if that is
                // refused, the catch blocks below return the combined message.
                dSecurity.AddAccessRule(rule);
                dinfo.SetAccessControl(dSecurity);
            }
            catch (System.UnauthorizedAccessException uae)
            {
                return uae.Message + Environment.NewLine + msg;
            }
            catch (Exception e)
            {
                return e.Message + Environment.NewLine + msg;
            }

            return string.Empty;
        }


        /// <summary>
        /// Creates the folder with the Everyone full-control ACL applied at creation time; failures
        /// surface as exceptions from Directory.CreateDirectory.
        /// </summary>
        private static bool CreatePublicDirectory(string strDirectory)
        {
            System.Security.AccessControl.DirectorySecurity security = new System.Security.AccessControl.DirectorySecurity();
            System.Security.Principal.SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
            System.Security.AccessControl.FileSystemAccessRule rule = new System.Security.AccessControl.FileSystemAccessRule(sid, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow);

            security.AddAccessRule(rule);
            DirectoryInfo dir = Directory.CreateDirectory(strDirectory, security);
            return true;
        }
    }

    /// <summary>
    /// Holds the connection string and an optional long-lived connection for one database; the
    /// nested Connection class opens and releases that connection.
    /// </summary>
    public class DatabaseTemp
    {
        /// <summary>
        /// Suffix added to the caller's folder so the database sits in a DB_Folder subdirectory.
        /// </summary>
        private const string DB_FOLDER = @"\DB_Folder";
        /// <summary>
        /// Static, so calls from every DatabaseTemp instance are serialized, not only calls on one
        /// object.
        /// </summary>
        private static readonly object ConnectionLock = new object();
        protected GridManager grid;
        protected string ConnectionString = string.Empty;
        private bool blValidConnection = false;
        /// <summary>
        /// Null until Connection.Open runs; while it is open, every query helper runs on it instead
        /// of opening its own connection.
        /// </summary>
        protected SQLiteConnection _sqlConn = null;
        private string Owner;
        #region Construction/Destruction
        public DatabaseTemp(SchemaArgs args, string Owner)
        {
            // Points the System.Data.SQLite native-library preloader at this assembly's folder, so
            // the interop binaries are looked for there.
            Environment.SetEnvironmentVariable("PreLoadSQLite_BaseDirectory", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            // The caller's args object is changed in place, and the EndsWith check stops the
            // suffix being added twice when the same args are reused: C:\Data becomes
            // C:\Data\DB_Folder and then stays that way.
            if (!args.FolderName.EndsWith(DB_FOLDER))
            {
                args.FolderName += DB_FOLDER;
            }
            ConnectionString = Schema.CheckDB(args);
            // _sqlConn is still null at this point, so the GridManager starts with no shared
            // connection and opens its own from the connection string.
            grid = new GridManager(_sqlConn, ConnectionString);
            // A connection string of five characters or fewer is treated as no valid connection.
            blValidConnection = ConnectionString.Length > 5;
            this.Owner = Owner;
        }
        #endregion


        #region Session Information
        /// <summary>
        /// Fills a table through a data adapter. It uses the shared connection if Connection.Open
        /// left it open; otherwise it uses a temporary connection that is disposed when the call
        /// returns.
        /// </summary>
        public DataTable GetDataTable(string strSql)
        {
            lock (ConnectionLock)
            {
                if (IsOpenConnection(_sqlConn))
                    return _GetDataTable(strSql, _sqlConn);

                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _GetDataTable(strSql, sqlConn);
                }
            }
        }
        /// <summary>
        /// Makes the same connection choice as GetDataTable but loads the rows through a data
        /// reader instead of an adapter.
        /// </summary>
        public DataTable GetDataTableReader(string strSql)
        {
            lock (ConnectionLock)
            {
                if (IsOpenConnection(_sqlConn))
                    return _GetDataTableReader(strSql, _sqlConn);

                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _GetDataTableReader(strSql, sqlConn);
                }
            }
        }
        /// <summary>
        /// Null counts as closed, so callers fall back to a temporary connection.
        /// </summary>
        public bool IsOpenConnection(SQLiteConnection sqlInt)
        {
            if (sqlInt != null)
                return sqlInt.State == ConnectionState.Open;
            System.Diagnostics.Debug.WriteLine("IsOpenConnection state null");
            return false;
        }
        private DataTable _GetDataTable(string strSql, SQLiteConnection sqlConn)
        {
            using (DataTable datatable = new DataTable())
            {
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, sqlConn))
                {
                    using (SQLiteCommandBuilder commandBuilder = new SQLiteCommandBuilder(adapter))
                    {
                        adapter.Fill(datatable);
                    }
                }
                return datatable;
            }
        }

        private DataTable _GetDataTableReader(string strSql, SQLiteConnection sqlConn)
        {
            using (DataTable datatable = new DataTable())
            {
                using (SQLiteCommand command = new SQLiteCommand(strSql, sqlConn))
                {
                    command.CommandType = CommandType.Text;
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        datatable.Load(reader);
                        return datatable;
                    }
                }
            }
        }
        #endregion

        #region DB Methods
        /// <summary>
        /// Builds one INSERT OR IGNORE row from name/value pairs, and values are inserted verbatim,
        /// so text must arrive already quoted. For [(Name, 'x'), (Age, 3)] on table T it runs
        /// INSERT OR IGNORE INTO T ( Name, Age) VALUES ( 'x', 3) ; and returns the new rowid, or 0
        /// when nothing was inserted.
        /// </summary>
        public long AppendTable(string strTable, List<KeyValuePair<string, string>> Values, string strCiteria = "")
        {
            StringBuilder strCols = new StringBuilder();
            StringBuilder strVals = new StringBuilder();
            // The first separator is a space and every later one a comma, so the column and value
            // lists stay aligned.
            string link = " ";
            strCols.Append("INSERT OR IGNORE INTO " + strTable + " (");
            strVals.Append("VALUES (");
            for (int i = 0; i < Values.Count; i++)
            {
                strCols.Append(link + Values[i].Key);
                strVals.Append(link + Values[i].Value);
                link = ", ";
            }
            // strCiteria goes after the closing parenthesis of VALUES and before the semicolon.
            strCols.Append(") " + strVals.ToString() + ") " + strCiteria + ";");
            return ExecuteNonQueryGetInsertID(strCols.ToString());
        }

        /// <summary>
        /// Runs a complete caller-built statement and returns the new rowid, or 0 if no row was
        /// affected.
        /// </summary>
        public long AppendTable(string strQuery)
        {
            return ExecuteNonQueryGetInsertID(strQuery);
        }

        /// <summary>
        /// Row 0 of Values holds the column names, and each later row holds one set of values; all
        /// are joined into one INSERT OR IGNORE ... SELECT ... UNION ALL SELECT statement. For
        /// [[A,B],[1,2],[3,4]] on T the text is INSERT OR IGNORE INTO T (A, B) SELECT 1, 2 UNION
        /// ALL SELECT 3, 4 ; Values needs at least the header row.
        /// </summary>
        public long AppendTableMulti(string strTable, List<string[]> Values, string strCiteria = "")
        {
            string strVal, head = ") ", link;
            // The header row sets the column count, so every row needs at least that many entries.
            int colCount = Values[0].Length;
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("INSERT OR IGNORE INTO " + strTable + " (");

            for (int row = 0; row < Values.Count; row++)
            {
                link = string.Empty;
                for (int col = 0; col < colCount; col++)
                {
                    if (row == 0)
                    {
                        strVal = col == 0 ? "(" : string.Empty;
                        strQuery.Append(link + Values[row][col]);
                    }
                    else if (row == 1)
                    {
                        strVal = col == 0 ? "SELECT " : string.Empty;
                        strQuery.Append(strVal + link + Values[row][col]);
                    }
                    else
                    {
                        strVal = col == 0 ? "UNION ALL SELECT " : string.Empty;
                        strQuery.Append(strVal + link + Values[row][col]);
                    }
                    link = ", ";
                }
                // The first pass closes the column list with ') '; later passes only add a space
                // between SELECT clauses.
                strQuery.Append(head);
                head = " ";
            }
            strQuery.Append(strCiteria + ";");
            // Returns rows affected, or -1 if the statement fails, rather than an insert id.
            return ExecuteNonQuery(strQuery.ToString(), "");
        }

        /// <summary>
        /// Builds the same single-statement insert from a DataTable, taking names from its columns
        /// and turning each row into a SELECT joined by UNION ALL. With Id (int) and Name (string)
        /// and rows (1, a), (2, b) it gives INSERT OR IGNORE INTO T (Id, Name) SELECT 1, q(a) UNION
        /// ALL SELECT 2, q(b) ; where q is SqLiteFunc.sqlQuotes.
        /// </summary>
        public long AppendTableMulti(string strTable, DataTable dtValues, string strCiteria = "")
        {
            string link = string.Empty, head = ") "; //Headder
            string strVal;
            int colCount = dtValues.Columns.Count;
            int rowCount = dtValues.Rows.Count;

            // String and DateTime columns go through SqLiteFunc.sqlQuotes; every other type is
            // written with ToString as a bare literal.
            bool[] numericCol = new bool[colCount];
            for (int col = 0; col < colCount; col++)
            {
                Type dataType = dtValues.Columns[col].DataType;
                if (dataType != typeof(string) && dataType != typeof(DateTime))
                    numericCol[col] = true;
                else
                    numericCol[col] = false;
            }

            StringBuilder strQuery = new StringBuilder("INSERT OR IGNORE INTO " + strTable + " (");
            for (int col = 0; col < colCount; col++)
            {
                strQuery.Append(link + dtValues.Columns[col].ColumnName);
                link = ", ";
            }
            strQuery.Append(head);
            head = " ";

            string val;
            for (int row = 0; row < rowCount; row++)
            {
                link = string.Empty;
                for (int col = 0; col < colCount; col++)
                {
                    val = (numericCol[col]) ? dtValues.Rows[row][col].ToString() : SqLiteFunc.sqlQuotes(dtValues.Rows[row][col].ToString());
                    if (row == 0)
                    {
                        strVal = col == 0 ? "SELECT " : string.Empty;
                        strQuery.Append(strVal + link + val);
                    }
                    else
                    {
                        strVal = col == 0 ? "UNION ALL SELECT " : string.Empty;
                        strQuery.Append(strVal + link + val);
                    }
                    link = ", ";
                }
                // After the header, head is a single space that separates consecutive SELECT
                // clauses.
                strQuery.Append(head);
            }
            // With no rows the statement ends right after the column list; the resulting SQL error
            // is caught in _ExecuteNonQuery and -1 is returned.
            strQuery.Append(strCiteria + ";");
            return ExecuteNonQuery(strQuery.ToString(), "");
        }


        /// <summary>
        /// Goes through the insert-id path, so the result is the connection's last_insert_rowid
        /// when rows were affected and 0 otherwise.
        /// </summary>
        public long UpdateTable(string strQuery)
        {
            return ExecuteNonQueryGetInsertID(strQuery);
        }

        /// <summary>
        /// Returns the number of rows affected, or -1 when the statement throws; it uses the same
        /// connection choice as GetDataTable.
        /// </summary>
        public long ExecuteNonQuery(string strSql, string strCaller = "")
        {
            lock (ConnectionLock)
            {
                if (IsOpenConnection(_sqlConn))
                    return _ExecuteNonQuery(strSql, _sqlConn);

                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _ExecuteNonQuery(strSql, sqlConn);
                }
            }
        }

        /// <summary>
        /// Any exception is swallowed and reported as -1.
        /// </summary>
        private long _ExecuteNonQuery(string strSql, SQLiteConnection sqlConn)
        {
            try
            {
                using (SQLiteCommand command = new SQLiteCommand(strSql, sqlConn))
                {
                    return command.ExecuteNonQuery();
                }
            }
            catch
            {
                return -1;
            }
        }


        // Execute Called
        private long ExecuteNonQueryGetInsertID(string strSql)
        {
            // The rowid lookup has to run on the same connection that did the insert, because
            // SQLite tracks last_insert_rowid per connection.
            lock (ConnectionLock)
            {
                if (IsOpenConnection(_sqlConn))
                    return _ExecuteNonQueryGetInsertID(strSql, _sqlConn);

                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _ExecuteNonQueryGetInsertID(strSql, sqlConn);
                }
            }
        }

        /// <summary>
        /// Returns 0 when the statement affects no rows, for example an INSERT OR IGNORE that met a
        /// constraint; otherwise it returns last_insert_rowid parsed as a long. Unlike
        /// _ExecuteNonQuery, it rethrows exceptions.
        /// </summary>
        private long _ExecuteNonQueryGetInsertID(string strSql, SQLiteConnection sqlConn)
        {
            try
            {
                long lastInsertID = 0;
                using (SQLiteCommand command = new SQLiteCommand(strSql, sqlConn))
                {
                    if (command.ExecuteNonQuery() > 0)
                    {

                        strSql = @"select last_insert_rowid()";
                        using (SQLiteCommand command1 = new SQLiteCommand(strSql, sqlConn))
                        {
                            object val = command1.ExecuteScalar();
                            if (val != null)
                            {
                                // If the value does not parse, TryParse sets lastInsertID to 0.
                                long.TryParse(val.ToString(), out lastInsertID);
                            }
                        }
                    }
                }
                return lastInsertID;
            }
            catch (Exception e)
            {
                string ss = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text; no rows and a NULL value both give an
        /// empty string.
        /// </summary>
        public string ExecuteScalar(string strSql)
        {
            lock (ConnectionLock)
            {
                if (IsOpenConnection(_sqlConn))
                    return _ExecuteScalar(strSql, _sqlConn);

                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _ExecuteScalar(strSql, sqlConn);
                }
            }
        }

        private string _ExecuteScalar(string strSql, SQLiteConnection sqlConn)
        {
            using (SQLiteCommand command = new SQLiteCommand(strSql, sqlConn))
            {
                object val = command.ExecuteScalar();
                if (val != null)
                {
                    return val.ToString();
                }
            }
            return "";
        }
        /// <summary>
        /// Copies this database's main schema over the file at strPath and returns that file's
        /// connection string. It uses its own connections, not the shared one or ConnectionLock.
        /// </summary>
        public string BackUpDatabase(string strPath)
        {
            string strSaveCon = Schema.GetConnectionString(strPath);
            using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteConnection sqlSaveDB = new SQLiteConnection(strSaveCon))
                {
                    sqlConn.Open();
                    sqlSaveDB.Open();
                    // Pages -1 copies every page in one step, with no progress callback and no
                    // retry delay.
                    sqlConn.BackupDatabase(sqlSaveDB, "main", "main", -1, null, 0);
                }
            }
            return strSaveCon;
        }

        /// <summary>
        /// Reverses BackUpDatabase: the file at strPath is the source and overwrites this
        /// database's main schema.
        /// </summary>
        public string RestoreDatabase(string strPath)
        {
            string strSaveCon = Schema.GetConnectionString(strPath);
            using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
            {
                using (SQLiteConnection sqlSaveDB = new SQLiteConnection(strSaveCon))
                {
                    sqlSaveDB.Open();
                    sqlConn.Open();
                    // The argument order is reversed from the backup, so the saved file is the
                    // source and this database the destination.
                    sqlSaveDB.BackupDatabase(sqlConn, "main", "main", -1, null, 0);
                }
            }
            return strSaveCon;
        }
        #endregion
        /// <summary>
        /// Gives a DatabaseTemp one long-lived connection so its helpers share it instead of
        /// opening one per call; disposing it closes and clears that connection.
        /// </summary>
        public class Connection : IDisposable // Another approach where .net will check for you
        {
            public DatabaseTemp CurrentConnection;
            private bool disposed = false;

            public Connection(DatabaseTemp prmConn)
            {
                CurrentConnection = prmConn;
            }

            /// <summary>
            /// Creates the connection on first use or reopens one left closed; an already open
            /// connection is left as it is.
            /// </summary>
            public void Open()
            {
                if (CurrentConnection._sqlConn == null)
                {
                    CurrentConnection._sqlConn = new SQLiteConnection(CurrentConnection.ConnectionString);
                    CurrentConnection._sqlConn.Open();
                    Debug.WriteLine("DbIO Open ");
                }
                else if (CurrentConnection._sqlConn.State != ConnectionState.Open)
                {
                    CurrentConnection._sqlConn.Open();
                    Debug.WriteLine("DbIO ReOpen");
                }
            }

            /// <summary>
            /// Closes, disposes and nulls the shared connection so later helper calls go back to
            /// temporary connections; an ObjectDisposedException is ignored.
            /// </summary>
            public void Close()
            {
                try
                {
                    if (CurrentConnection._sqlConn != null)
                    {
                        if (CurrentConnection._sqlConn.State == ConnectionState.Open)
                        {
                            CurrentConnection._sqlConn.Close();
                        }
                        Debug.WriteLine("DbIO close");
                        CurrentConnection._sqlConn.Dispose();
                        CurrentConnection._sqlConn = null;
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The disposed flag means only the first call closes the connection.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    Close();
                    disposed = true;
                }
            }
            ~Connection()
            {
                Dispose(false);
            }
        }

        /// <summary>
        /// Collects column name and formatted value pairs in insertion order, ready for
        /// AppendTable.
        /// </summary>
        public class ColumnData
        {
            public List<KeyValuePair<string, string>> Columns { get; private set; }
            public ColumnData()
            {
                Columns = new List<KeyValuePair<string, string>>();
            }

            /// <summary>
            /// Only the column's Name is used; the value and Precision go to
            /// SqLiteFunc.FormatValue.
            /// </summary>
            public void Add(Schema.TableColumns column, object columnValue, byte Precision = 1)
            {
                string strVal = SqLiteFunc.FormatValue(columnValue, Precision);
                Columns.Add(new KeyValuePair<string, string>(column.Name, strVal));
            }
        }
    }
}
