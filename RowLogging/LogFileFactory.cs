namespace RowLogging
{
    /// <summary>
    /// gets an instance of the LogFileHandler with an instance of LogFileHandlerArgs as a parameter
    /// </summary>
    public static class LogFileFactory
    {
        /// <summary>
        /// Each call builds a separate handler with its own buffer and worker; handlers sharing the
        /// same args write to the same hourly file.
        /// </summary>
        public static ILogFileHandler GetInstance(LogFileHandlerArgs args)
        {
            return new LogFileHandler(args);
        }
    }
}
