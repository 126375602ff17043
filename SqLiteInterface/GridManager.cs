/*
 * Keeps a data adapter between loading a query into a DataSet and writing edited rows back, and
 * also runs OR-joined deletes. Each operation opens a connection from the connection string when
 * none is open and closes it when done. LoadData must run before Update, because Update reuses the
 * adapter and generated commands that LoadData stores. ColumnValuePair and OrderColumns pair a
 * schema column with a value or with a sort direction.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace SqLiteInterface
{
    public class ColumnValuePair
    {
        public Schema.TableColumns Column;
        public object Value;
        public ColumnValuePair(Schema.TableColumns column, object value)
        {
            this.Column = column;
            this.Value = value;
        }
    }
    public class OrderColumns
    {
        public Schema.TableColumns Column { get; private set; }
        public string Dir { get; private set; }
        public OrderColumns(Schema.TableColumns Column, ColumnDir Dir = ColumnDir.Asc)
        {
            this.Column = Column;
            // Any direction other than ColumnDir.Asc becomes DESC.
            this.Dir = Dir == ColumnDir.Asc ? "ASC" : "DESC";
        }
    }
    public class GridManager
    {
        private SQLiteConnection _sqlConn;
        /// <summary>
        /// LoadData sets this and Update reuses it, so the same generated commands apply to the
        /// rows that were loaded.
        /// </summary>
        SQLiteDataAdapter sqLiteAdaptor;
        string ConnectionString;
        public GridManager(SQLiteConnection sqlConn, string connectionString)
        {
            _sqlConn = sqlConn;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Returns false on any failure. dsData is replaced by a new DataSet that holds the result
        /// under tableName, so a DataSet passed in is not filled in place.
        /// </summary>
        public bool LoadData(ref DataSet dsData, string tableName, string strSQL)
        {
            try
            {
                if (!IsOpenConnection(_sqlConn))
                {
                    _sqlConn = new SQLiteConnection(ConnectionString);
                    _sqlConn.Open();
                }
                //creating adapter for retriving data from database.                                                                                
                this.sqLiteAdaptor = new SQLiteDataAdapter(strSQL, _sqlConn);
                //creating command builder for updating changes to database.                                                                 
                SQLiteCommandBuilder sqLiteBuilder = new SQLiteCommandBuilder(sqLiteAdaptor);
                try
                {
                    sqLiteAdaptor.InsertCommand = sqLiteBuilder.GetInsertCommand();
                    sqLiteAdaptor.UpdateCommand = sqLiteBuilder.GetUpdateCommand();
                    sqLiteAdaptor.DeleteCommand = sqLiteBuilder.GetDeleteCommand();
                }
                catch (Exception)
                {
                    // query is not updatable (no key, join or view); data is still loaded read-only
                }

                dsData = new DataSet(); //intialising dataset                                                                                  
                sqLiteAdaptor.Fill(dsData, tableName);// retriving data from database using table name and updating to dataset

                // The connection is closed after filling, so later calls open a fresh one from the
                // connection string.
                _sqlConn.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //updating changed rows to the database   
        public bool Update(DataRow[] drws)
        {
            // Sends the inserts, updates and deletes in drws through the adapter from LoadData;
            // returns false if there is no adapter yet or any row fails.
            try
            {
                if (!IsOpenConnection(_sqlConn))
                {
                    _sqlConn = new SQLiteConnection(ConnectionString);
                    _sqlConn.Open();
                }
                sqLiteAdaptor.Update(drws);
                _sqlConn.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Adds each criterion in parentheses, joined by OR: Delete("DELETE FROM T", "Id=1",
        /// "Id=2") runs DELETE FROM T WHERE (Id=1) OR (Id=2); With no criteria no WHERE is added
        /// and the command runs unfiltered. Returns true only when at least one row was deleted.
        /// </summary>
        public bool Delete(string strCmd, params string[] criteria)
        {
            try
            {
                string strDelete;
                string link;

                if (!IsOpenConnection(_sqlConn))
                {
                    _sqlConn = new SQLiteConnection(ConnectionString);
                    _sqlConn.Open();
                }
                strDelete = strCmd;
                link = " WHERE";
                foreach (string s in criteria)
                {
                    strDelete = strDelete + link + " (" + s + ")";
                    link = " OR";
                }
                strDelete += ";";
                using (SQLiteCommand command = new SQLiteCommand(strDelete, _sqlConn))
                {
                    int rowcount = command.ExecuteNonQuery();
                    _sqlConn.Close();
                    return rowcount > 0;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Closes the connection only when it is open, and does not dispose it.
        /// </summary>
        public void Close()
        {
            if (IsOpenConnection(_sqlConn))
            {
                _sqlConn.Close();
            }
        }
        private bool IsOpenConnection(SQLiteConnection sqlInt)
        {
            if (sqlInt != null)
                return sqlInt.State == ConnectionState.Open;
            return false;
        }
    }
}
