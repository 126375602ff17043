/*
 * Wraps a single SQLite database file behind string-based helpers for inserts, non-queries, scalar
 * reads and table reads. Each query method reuses the instance's shared connection when a nested
 * Connection object has opened it; otherwise it opens a short-lived connection from
 * ConnectionString and disposes it after the call. Insert helpers build the SQL text by
 * concatenation, so values must already be SQL literals, which ColmnData.Add produces. FillTable
 * and Save form a pair: FillTable loads tblReadings through a static adapter that Save later uses
 * to write the edited DataTable back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace SqLiteInterface
{
    public class DatabaseIO
    {
        /// <summary>
        /// True when the connection string returned by DbSchema.CheckDB is longer than five
        /// characters; FillTable and Save do nothing without it.
        /// </summary>
        private bool blValidConnection;

        private const string DB_FOLDER  = @"\\DB_Folder";
        private string ConnectionString = String.Empty;
        /// <summary>
        /// Static, so one adapter is shared by every DatabaseIO instance and the most recent
        /// FillTable call decides what Save writes to.
        /// </summary>
        private static SQLiteDataAdapter dAdapter;

        /// <summary>
        /// Shared connection, opened and closed only by the nested Connection class; while it is
        /// open every query method runs on it instead of opening its own.
        /// </summary>
        internal SQLiteConnection _sqlConn;

        public DatabaseIO(string strDBName, string strFolderName)
        {
            // System.Data.SQLite reads this variable when preloading its native library, so it is
            // set before any SQLiteConnection can be created.
            Environment.SetEnvironmentVariable("PreLoadSQLite_BaseDirectory", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            ConnectionString = DbSchema.CheckDB(strFolderName + DB_FOLDER, strDBName);
            blValidConnection = ConnectionString.Length > 5;
        }

        #region Append Tables
        /// <summary>
        /// Builds one INSERT OR IGNORE from key/value pairs whose values are already SQL literals.
        /// For [("Name","'x'"),("Age","3")] on table T this gives "INSERT OR IGNORE INTO T ( Name,
        /// Age) VALUES ( 'x', 3) ;". Returns the new rowid, or 0 when the row was ignored or the
        /// statement failed.
        /// </summary>
        public long AppendTable(string strTable, List<KeyValuePair<string, string>> Values, string strCiteria = "")
        {
            StringBuilder sqlCols = new StringBuilder();
            StringBuilder sqlData = new StringBuilder();
            string        strSpace = " "; ;

            sqlCols.Append("INSERT OR IGNORE INTO " + strTable + " (");
            sqlData.Append("VALUES (");

            for (int i = 0; i < Values.Count; i++)
            {
                sqlCols.Append(strSpace + Values[i].Key);
                sqlData.Append(strSpace + Values[i].Value);
                // The first pair gets a single leading space; every later pair is separated by a
                // comma.
                strSpace = ", ";
            }

            // strCiteria is appended after the closing VALUES parenthesis, before the semicolon.
            sqlCols.Append(") " + sqlData.ToString() + ") " + strCiteria + ";");
            return ExecuteNonQueryGetInsertID(sqlCols.ToString());
        }

        public long AppendTable(string strQuery)
        {
            return ExecuteNonQueryGetInsertID(strQuery);
        }

        /// <summary>
        /// Values[0] holds the column names and each later row one set of literal values, turned
        /// into SELECT ... UNION ALL SELECT. For [["a","b"],["1","2"],["3","4"]] on t this builds
        /// "INSERT OR IGNORE INTO t (a, b) SELECT 1, 2 UNION ALL SELECT 3, 4 ;". An empty list
        /// throws; a row shorter than the header throws, and extra cells are ignored.
        /// </summary>
        public bool AppendTableMulti(string strTable, List<string[]> Values, string strCiteria = "")
        {
            StringBuilder sqlCmd = new StringBuilder();
            StringBuilder strSql = new StringBuilder();
            string        strSpace, strSep = ") ";
            string        strSep2;
            // Every row is read up to the header's column count.
            int           iCols = Values[0].Length;

            sqlCmd.Append("INSERT OR IGNORE INTO " + strTable + " (");
            for (int i=0; i<Values.Count; i++)
            {
                strSpace = string.Empty;
                for (int j=0; j<iCols; j++)
                {
                    if (i==0)
                    {
                        strSep2 = (j==0) ? "(" : string.Empty;
                        sqlCmd.Append(strSpace + Values[i][j]);
                    }
                    else if (i ==1)
                    {
                        strSep2 = (j==0) ? "SELECT " : string.Empty;
                        sqlCmd.Append(strSep2 + strSpace + Values[i][j]);
                    }
                    else
                    {
                        strSep2 = (j==0) ? "UNION ALL SELECT " : string.Empty;
                        sqlCmd.Append(strSep2 + strSpace + Values[i][j]);
                    }
                    strSpace = ", ";
                }
                // Closes the column list after row 0; from then on rows are separated by a single
                // space.
                sqlCmd.Append(strSep);
                strSep = " ";
            }
            sqlCmd.Append(strCiteria + ";");
            return ExecuteNonQuery(sqlCmd.ToString());
        }
        #endregion

        #region ExecuteNonQuery
        /// <summary>
        /// Returns false when the command throws, but a failure to open the temporary connection is
        /// not caught and reaches the caller.
        /// </summary>
        public Boolean ExecuteNonQuery(string strSql)
        {
            if (IsOpenConnection(_sqlConn))
            {
                return _ExecuteNonQuery(strSql, _sqlConn);
            }
            else
            {
                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _ExecuteNonQuery(strSql, sqlConn);
                }
            }
        }

        private Boolean _ExecuteNonQuery(string strSql, SQLiteConnection sqlConn)
        {
            try
            {
                using (SQLiteCommand sqlComd = new SQLiteCommand(strSql, sqlConn))
                {
                    sqlComd.ExecuteNonQuery();
                }                
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
        #endregion

        #region ExecuteNonQuery_GetInsertID
        /// <summary>
        /// Same reuse-or-open logic as ExecuteNonQuery, returning the inserted rowid instead of a
        /// flag.
        /// </summary>
        private long ExecuteNonQueryGetInsertID(string strSql)
        {
            if (IsOpenConnection(_sqlConn))
            {
                return _ExecuteNonQueryGetInsertID(strSql, _sqlConn);
            }
            else
            {
                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _ExecuteNonQueryGetInsertID(strSql, sqlConn);
                }
            }
        }

        private long _ExecuteNonQueryGetInsertID(string strSql, SQLiteConnection sqlConn)
        {
            try
            {
                long rowid = 0;

                using (SQLiteCommand sqlCmd = new SQLiteCommand(strSql, sqlConn))
                {
                    // last_insert_rowid is asked for only when the statement changed rows, so an
                    // INSERT OR IGNORE that hit a conflict returns 0 rather than an earlier
                    // insert's id.
                    if (sqlCmd.ExecuteNonQuery()>0)
                    {
                        strSql = "select last_insert_rowid()";
                        using (SQLiteCommand sqlRow = new SQLiteCommand(strSql, sqlConn))
                        {
                            object value = sqlRow.ExecuteScalar();
                            if (value != null)
                            {
                                Int64.TryParse(value.ToString(), out rowid);
                            }                            
                        }
                    }
                }
                return rowid;
            }
            catch(Exception)
            {
                // Errors also return 0, so a caller cannot tell a failed insert from an ignored
                // one.
                return 0;
            }
        }
        #endregion

        #region ExecuteScalar
        // returns the data in the first column and first row.
        public string ExecuteScalar(string strSql)
        {
            if (IsOpenConnection(_sqlConn))
            {
                return _ExecuteScalar(strSql, _sqlConn);
            }
            else
            {
                using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                {
                    sqlConn.Open();
                    return _ExecuteScalar(strSql, sqlConn);
                }
            }
        }

        /// <summary>
        /// Has no catch, so SQL errors reach the caller. An empty result set gives "", and a NULL
        /// first cell comes back as DBNull, whose ToString is also empty.
        /// </summary>
        public string _ExecuteScalar(string strSql, SQLiteConnection sqlConn)
        {
            using (SQLiteCommand sqlComd = new SQLiteCommand(strSql, sqlConn))
            {
                object result = sqlComd.ExecuteScalar();
                if (result != null)
                {
                    return result.ToString();
                }
            }
            return "";
        }
        #endregion

        #region DataTable Functions
        public DataTable GetDataTable(string strSql)
        {
            try
            {
                if (IsOpenConnection(_sqlConn))
                {
                    return _GetDataTable(strSql, _sqlConn);
                }
                else
                {
                    using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
                    {
                        sqlConn.Open();
                        return _GetDataTable(strSql, sqlConn);
                    }
                }
            }
            catch(Exception exc)
            {
                // Callers get a plain Exception carrying only the original message, without its
                // type or inner exception.
                throw new Exception(exc.Message );
            }
        }

        public bool IsOpenConnection(SQLiteConnection sqlInt)
        {
            // A connection that exists but is closed counts as not open, so callers fall back to a
            // temporary connection.
            return sqlInt != null && sqlInt.State == ConnectionState.Open;
        }


        public DataTable _GetDataTable(string strSql, SQLiteConnection sqlConn)
        {
            using (DataTable dTable = new DataTable())
            {
                try
                {
                    using (SQLiteCommand sqlCmd = new SQLiteCommand(strSql, sqlConn))
                    {
                        using (SQLiteDataReader sqlReader = sqlCmd.ExecuteReader())
                        {
                            dTable.Load(sqlReader);
                            sqlReader.Close();
                        }
                    }
                }
                catch (Exception exc)
                {
                    throw new Exception(exc.Message);
                }
                
                return dTable;
            }
        }
        #endregion

        #region FillTable
        /// <summary>
        /// Loads every row of tblReadings and stores the adapter so Save can write the table back.
        /// Returns null when the connection string was judged invalid.
        /// </summary>
        public DataTable FillTable()
        {
            if (blValidConnection)
            {
                string strSql = "SELECT * FROM tblReadings";
                dAdapter = new SQLiteDataAdapter(strSql, ConnectionString);
                // The command builder attaches to the adapter and generates the INSERT, UPDATE and
                // DELETE commands that Update in Save needs.
                new SQLiteCommandBuilder(dAdapter);

                DataTable dMain = new DataTable();
                dAdapter.Fill(dMain);
                return dMain;
            }
            return null;
        }
        #endregion

        #region Save
        /// <summary>
        /// Writes added, changed and deleted rows of dtTable through the adapter created by the
        /// latest FillTable. Returns false when no adapter exists yet, the connection string is
        /// invalid, or the update throws.
        /// </summary>
        public Boolean Save(DataTable dtTable)
        {
            if (blValidConnection)
            {
                try
                {
                    if (dAdapter != null)
                    {
                        dAdapter.Update(dtTable);
                        return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Scope object that opens the owning DatabaseIO's shared connection, so that a series of
        /// calls runs on one connection until Close or Dispose.
        /// </summary>
        public class Connection : IDisposable
        {
            private bool disposed;

            public DatabaseIO CurrentConnection;

            public Connection(DatabaseIO prmConn)
            {
                CurrentConnection = prmConn;
            }

            #region Open
            public void Open()
            {
                try
                {
                    // A missing connection is created from the owner's connection string; an
                    // existing but closed one is reopened.
                    if (CurrentConnection._sqlConn == null)
                    {
                        CurrentConnection._sqlConn = new SQLiteConnection(CurrentConnection.ConnectionString);
                        CurrentConnection._sqlConn.Open();
                    }
                    else if (CurrentConnection._sqlConn.State != ConnectionState.Open)
                    {
                        CurrentConnection._sqlConn.Open();
                    }
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
            #endregion

            #region Close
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
                        CurrentConnection._sqlConn.Dispose();
                        // Clearing the field makes later calls open their own temporary
                        // connections and lets the next Open create a new connection.
                        CurrentConnection._sqlConn = null;
                    }
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
            #endregion

            #region Dispose
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Guarded by disposed so that Dispose followed by the finalizer, or repeated Dispose
            /// calls, close the connection only once.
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
            #endregion
        }

        /// <summary>
        /// Collects column name and SQL literal pairs whose Columns list is meant for AppendTable.
        /// </summary>
        public class ColmnData
        {

            public List<KeyValuePair<string, string>> Columns;

            public ColmnData()
            {
                Columns = new List<KeyValuePair<string, string>>();
            }

            /// <summary>
            /// Chooses the literal format by runtime type name: strings go through
            /// SqLiteFunc.sqlQuotes, DateTime through SqLiteFunc.sqlDate, and anything else uses
            /// ToString, so the int 5 becomes "5". A null columnValue throws at GetType.
            /// </summary>
            public void Add(DbSchema.TableColumns column, object columnValue)
            {
                string strColmVal = "";

                string type = columnValue.GetType().Name;
                switch (type)
                {
                    case "String":
                        strColmVal = SqLiteFunc.sqlQuotes(columnValue.ToString());
                        break;
                    case "DateTime":
                        // The DateTime is turned into text and parsed back before formatting.
                        DateTime time = DateTime.Parse(columnValue.ToString());
                        strColmVal = SqLiteFunc.sqlDate(time);
                        break;
                    default:
                        strColmVal = columnValue.ToString();
                        break;
                }

                Columns.Add(new KeyValuePair<string, string>(column.Name, strColmVal));
            }
        }
    }
}
