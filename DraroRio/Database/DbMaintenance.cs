/*
 * Runs maintenance queries through a DatabaseLite instance. It finds the highest CommsID among
 * tblComms rows logged before a cutoff date, and it can delete tblRoll rows that no tblReadings
 * row refers to.
 */
using System;
using System.Linq;
using static SqLiteInterface.Schema;
using SqLiteInterface;

namespace DraroRio.Database
{
    public class DbMaintenance
    {

        private DatabaseLite DB;

        public DbMaintenance(DatabaseLite DB)
        {
            this.DB = DB;
        }

        public long RunCleanupRoutines()
        {
            return 0;
        }



        public long GetMaxDelRowID(int days)
        {
            long lngReturn = 0;

            // The cutoff is days-1 days back from now, compared by date, and only rows strictly
            // earlier qualify; for example, days = 7 keeps the last six dates plus today.
            DateTime dtPurgeDate = DateTime.Now.AddDays((days-1) * -1);
            SqLiteInterface.QryBuilder qry = new QryBuilder();
            qry.Select(DbSchema.tblComms.TableName);
            qry.SpecialColumns("MAX(CommsID)");
            qry.Where(DbSchema.tblComms.LogTime.Name + " < Date(" + SqLiteFunc.sqlDate(dtPurgeDate) + ")");

            String sTemp = DB.ExecuteScalar(qry.Query());

            // If the scalar result does not parse as a long, TryParse sets 0, so 0 comes back.
            long.TryParse(sTemp, out lngReturn);

            return lngReturn;
        }

        private long CleanEmptyRolls()
        {
            SqLiteInterface.QryBuilder qry = new QryBuilder();
            qry.Delete(DbSchema.tblRoll.TableName);
            // This is a correlated subquery: each roll whose RollID appears in no reading row is
            // deleted.
            qry.Where("not exists (select " + DbSchema.tblReadings.ReadingID.FullName + " FROM " + DbSchema.tblReadings.TableName + " WHERE " + DbSchema.tblReadings.RollID.FullName + " = " + DbSchema.tblRoll.RollID.FullName + ")");
            return DB.ExecuteNonQuery(qry.Query(), "");
        }

    }
}
