namespace RowLogging
{
    public interface ILogDataHandler
    {        
        /// <summary>
        /// Used to send status messages e.g. file saved to be displayed on the GUI.
        /// </summary>
        event DisplayLogMessageDelegate DisplayMessageEvent;
        /// <summary>
        /// Declared for data handlers; no implementation is part of this library.
        /// </summary>
        void CompleteLog();
        /// <summary>
        /// Used to write a row to the Log table to then be logged at a later interval. Contains one entry for each column a the Log.
        /// </summary>
        void Record(params object[] values);
    }
}
