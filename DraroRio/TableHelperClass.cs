/*
 * Adds a DataTable extension that calls Delete on every row matching a Select filter and returns
 * the same table for chaining.
 */
using System.Data;

namespace DraroRio
{
    public static class TableHelperClass
    {

        public static DataTable Delete(this DataTable table, string filter)
        {
            DataRow[] rows = table.Select(filter);
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
            return table;
        }
    }
}
