namespace CustomIO
{
    /// <summary>
    /// File formats for saved logs and reports. EXPORT writes Excel, XML and XLSX files; every other
    /// type is written as CSV. Values are implicit, so reordering changes stored numbers.
    /// </summary>
    public enum LogFileType
    {
        StandardCSV,
        Excel,
        XML,
        XLSX,
        ExcelCSV,
        ExcelXML,
        HTML,
        TxtReport,
        BitmapFile
    }
}
