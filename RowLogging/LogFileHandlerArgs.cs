using System;
using System.Collections.Generic;
using System.Linq;

namespace RowLogging
{
    /// <summary>
    /// Used to pass arguments between the calling code,the LogFileFactory and the LogFileHandler.
    /// </summary>
    public class LogFileHandlerArgs
    {
        /// <summary>
        /// Only Value is used, written under the version banner at the top of each new log file;
        /// Key is carried but not read by the handler.
        /// </summary>
        public KeyValuePair<int, string> AppVersion { get; private set; }
        public string Path { get; private set; }
        public string LogType { get; private set; }
        /// <summary>
        /// Identifier1 and Identifier2 must both be non-empty for the handler to name files from
        /// them and to start background saves.
        /// </summary>
        public string Identifier1 { get; private set; }
        public string Identifier2 { get; private set; }
        /// <summary>
        /// Settable after construction so a caller can renumber the instance before passing the
        /// args to the factory; the handler copies it once in its constructor.
        /// </summary>
        public int InstanceNo { get; set; }
        
        /// <summary>
        /// This instance of LogFileHandlerArgs is used to pass data from the calling code into
        /// the LogFileFactory in order to be able to control the initialisation of the LogFileHandler.
        /// </summary>
        /// <param name="appVersion">Parameters of application e.g. To record ReleaseVersionNumber </param>
        /// <param name="path">The path to save the log file to.</param>
        /// <param name="logType">The name to attach to the file.</param>
        /// <param name="identifier1">The name of the PC.</param>
        /// <param name="identifier2">The username.</param>        
        public LogFileHandlerArgs(KeyValuePair<int, string> appVersion, string path, string logType, string identifier1, string identifier2, int instance = 0)
        {
            this.AppVersion = appVersion;
            this.Path = path;
            this.LogType = logType;
            this.Identifier1 = identifier1;
            this.Identifier2 = identifier2;
            this.InstanceNo = instance;
        }
    }

    /// <summary>
    /// Used to pass arguments to display a status message when data is  to be added to the
    /// log data table.
    /// </summary>
    public class DisplayEventArgs
    {
        public int InterfaceInstance { get; private set; }
        public string Message { get; private set; }
        /// <summary>
        /// Type and the other values are fixed at construction; only LogToFile can be changed
        /// afterwards.
        /// </summary>
        public byte Type { get; private set; }
        public bool DisplayTrace { get; private set; }
        /// <summary>
        /// The handler's own status messages always set this false, so a listener that logs
        /// messages to file does not feed them back into the log.
        /// </summary>
        public bool LogToFile { get; set; }

        /// <summary>
        /// Holds a status message together with its type and display options.
        /// </summary>
        /// <param name="InterfaceInstanceNo">The interface number if multiple instances used for plot x axis</param>
        /// <param name="msg">The message to display on the statusbar.</param>
        /// <param name="id">The type id of the message to enable color displaying of the message.</param>
        public DisplayEventArgs(int InterfaceInstanceNo, string msg, byte id, bool DispDebug = true, bool writeToFile = true)
        {
            this.InterfaceInstance = InterfaceInstanceNo;
            this.Message = msg;
            this.Type = id;
            this.DisplayTrace = DispDebug;
            this.LogToFile = writeToFile;
        }

    }
}
