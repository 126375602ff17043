using System;

namespace DraroRio.Database
{
    /// <summary>
    /// Upkeep of the database that holds the comms log.
    /// </summary>
    public class CommsQueries
    {
        private DatabaseLite DB;

        public CommsQueries(string strCompanyFolder)
        {
            this.DB = new DatabaseLite(strCompanyFolder, "CommsQueries", null);
        }

        /// <summary>
        /// Rebuilds the database file so that the space of deleted rows is given back; throws
        /// when SQLite refuses, so the caller can show why.
        /// </summary>
        public void Compact()
        {
            if (DB.ExecuteNonQuery("VACUUM;", "CommsQueries") < 0)
                throw new InvalidOperationException("The database could not be compacted.");
        }
    }
}
