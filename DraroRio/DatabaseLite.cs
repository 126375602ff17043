using System.Data.Common;
using System.Data.SQLite;
using SqLiteInterface;

namespace DraroRio
{
    /////////////////////////////////////////////////////
    public class DatabaseLite : DatabaseTemp
    {
        /// <summary>
        /// Opens the viewer database in the given company folder
        /// </summary>
        /// <param name="strCompanyFolder">Company Name. e.g. Demo Company</param>
        public DatabaseLite(string strCompanyFolder)
            : base(GeneralSettings.DatabaseName, strCompanyFolder, new Schema.UpdateSchemaDel(DbSchema.UpdateSchema))
        { }
    }
}
