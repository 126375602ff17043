using System.Collections.Generic;

namespace RowLogging
{
    public interface ILogFileHandler
    {
        /// <summary>
        /// Used to send status messages e.g. file saved to be displayed on the GUI.
        /// </summary>
        event DisplayLogMessageDelegate DisplayMessageEvent;
        /// <summary>
        /// blNewLine adds a blank line that counts towards the save threshold.
        /// </summary>
        void Record(string strText, bool blNewLine = false);
        /// <summary>
        /// Writes whatever is still buffered, on the caller's thread.
        /// </summary>
        void CompleteLog();
        string LogPath { get; }
        KeyValuePair<int, string> AppVersion { get; }

    }
}
