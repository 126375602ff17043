using System;
using System.Data;

namespace RowLogging
{
    /// <summary>
    /// Delegate method that is used to save the log data table.
    /// </summary>
    public delegate void DataSaveDelegate(object sender, DataTable LogTable);
}
