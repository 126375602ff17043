/*
 * Reads and writes the last saved filename for a unit's product through the SqLiteInterface
 * wrapper. Both public methods open a connection and first resolve a calibration row id from the
 * unit and product ids with GetCalDbID. They then work on the filenames table, keyed by that id
 * plus the product type as a byte. Reading yields an empty string when either row is absent, and
 * writing tries an update before falling back to an append.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using SqLiteInterface;
using static SqLiteInterface.Schema;

namespace DraroRio.Database
{
    public class GeneralQueries
    {

        #region Private variables

        /// <summary>
        /// Database handle created once in the constructor; every method runs its queries through
        /// it.
        /// </summary>
        private DatabaseLite DB;

        #endregion


        #region Constructor and Destructor

        public GeneralQueries(string strCompanyFolder)
        {
            this.DB = new DatabaseLite(strCompanyFolder, "GeneralQueries", null);
        }

        #endregion


        #region GetSave Methods

        public string GetLastSavedFilename(long UnitID, int ProductID, ProductType ProdType)
        {
            using (var con = new DatabaseTemp.Connection(DB))
            {
                string strRetVal = string.Empty;
                con.Open();

                // Zero means no calibration row matched, so the lookup below is skipped and the
                // empty string is returned.
                long lgCalDbID = GetCalDbID(UnitID, ProductID, DB);

                if (lgCalDbID > 0)
                {
                    QryBuilder qry = new QryBuilder();
                    qry.Select(DbSchema.tblFilenames.TableName);
                    qry.Columns(DbSchema.tblFilenames.Filename);
                    qry.Where(DbSchema.tblFilenames.ProdDbIdID.Name + " = " + lgCalDbID + " AND " +
                              DbSchema.tblFilenames.ProductType.Name + " = " + Convert.ToByte(ProdType));

                    using (DataTable table = DB.GetDataTable(qry.Query()))
                    {
                        // If several rows match, only the first row's first column is used.
                        if(table.Rows.Count > 0)
                            strRetVal = table.Rows[0][0].ToString();
                    }

                }

                return strRetVal;
            }
        
        }


        private long GetCalDbID(long UnitID, int ProductID, DatabaseLite db)
        {
            long lgCalDbID = 0;
            QryBuilder qry = new QryBuilder();
            qry.Select(DbSchema.tblCalibration.TableName);
            qry.Columns(DbSchema.tblCalibration.CalDbID);
            qry.Where(DbSchema.tblCalibration.UnitID.Name + " = " + UnitID + " AND " +
                      DbSchema.tblCalibration.CalibrationID.Name + " = " + ProductID);

            // The scalar comes back as a string; an empty or unparsable value leaves the id at
            // zero, which callers read as not found.
            string strCalDbId = db.ExecuteScalar(qry.Query());

            if (!string.IsNullOrEmpty(strCalDbId))
                long.TryParse(strCalDbId, out lgCalDbID);

            return lgCalDbID;
        }


        public long SetLastSavedFilename(long UnitID, int ProductID, ProductType ProdType, string Filename)
        {
            long lgID = 0;
            using (var con = new DatabaseTemp.Connection(DB))
            {
                con.Open();

                long lgCalDbID = GetCalDbID(UnitID, ProductID, DB);

                if(lgCalDbID > 0)
                {
                    QryBuilder qry = new QryBuilder();
                    qry.Update(DbSchema.tblFilenames.TableName);
                    qry.Set(new List<ColumnValuePair>
                    {
                    new ColumnValuePair(DbSchema.tblFilenames.Filename, Filename)
                    });

                    qry.Where(DbSchema.tblFilenames.ProdDbIdID.Name + " = " + lgCalDbID + " AND " +
                              DbSchema.tblFilenames.ProductType.Name + " = " + Convert.ToByte(ProdType));

                    // Tries to overwrite the row for this calibration id and product type; the
                    // returned value decides whether a new row is needed.
                    lgID = DB.ExecuteNonQuery(qry.Query(), "");


                    // A zero result is taken as no row updated, so a new row with all three
                    // columns is appended.
                    if(lgID == 0)
                    {
                        var colData = new DatabaseTemp.ColumnData();
                        colData.Add(DbSchema.tblFilenames.ProdDbIdID, lgCalDbID, 1);
                        colData.Add(DbSchema.tblFilenames.ProductType, Convert.ToByte(ProdType), 1);
                        colData.Add(DbSchema.tblFilenames.Filename, Filename, 1);
                        lgID = DB.AppendTable(DbSchema.tblFilenames.TableName, colData.Columns, "");
                    }
                }
            }

            // Stays zero when no calibration row matched; otherwise holds the update or append
            // result.
            return lgID;
        
        }

        #endregion



    
    }
}
