/*
 * Gives access to a SQLite database whose name always comes from GeneralSettings. The caller's
 * folder, owner and optional schema-update callback are handed to the base class. Loading,
 * updating and deleting are passed straight to the inherited grid object. ExecuteScalarWithValues
 * instead opens its own connection from the inherited connection string on each call.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using SqLiteInterface.Args;
using SqLiteInterface;

namespace DraroRio.Database
{
    public class DatabaseLite : DatabaseTemp
    {
        private static object syncRoot = new Object();

        public DatabaseLite(string CompanyFolder, string Owner,
                            UpdateSchemaDel UpdateSchema = null)
             : base(new SchemaArgs(CompanyFolder, GeneralSettings.DatabaseName,
                                   UpdateSchema, true), Owner )
        { }

        public bool PopulateDataset(ref DataSet dsData, string tableName, string strSQL)
        {
            // The boolean result is whatever the grid's load returns. The DataSet goes by ref so
            // the grid works on the caller's variable.
            return grid.LoadData(ref dsData, tableName, strSQL);
        }

        public bool UpdateTable( DataRow[] drws )
        {
            return grid.Update(drws);
        }

        public bool DeleteFromDatabase( string strCmd, params string[] criteria )
        {
            return grid.Delete(strCmd, criteria);
        }

        /// <summary>
        /// Runs one statement whose values are its parameters @p0, @p1, ... (Values in that
        /// order); gives the first column of the first row, or null when there is none.
        /// </summary>
        public object ExecuteScalarWithValues(string strSql, params object[] Values)
        {
            using (SQLiteConnection sqlConn = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand command = new SQLiteCommand(strSql, sqlConn))
            {
                // Values are bound by position: with Values {5, "A"}, the SQL must name @p0 and
                // @p1. An empty array binds nothing.
                for (int i = 0; i < Values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, Values[i]);
                // The connection opens only after binding. Both using blocks close and dispose it
                // even when ExecuteScalar throws.
                sqlConn.Open();
                // A SQL NULL in the first cell comes back as DBNull.Value, not null.
                return command.ExecuteScalar();
            }
        }

    }
}
