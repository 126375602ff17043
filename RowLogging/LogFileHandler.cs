using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;  //Include for the background worker
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace RowLogging
{
    /// <summary>
    /// Buffers log lines in memory and appends them to one text file per hour, either from a
    /// background worker or synchronously through CompleteLog.
    /// </summary>
    public class LogFileHandler : ILogFileHandler
    {
        private string LogType;
        //Used to send status messages e.g. file saved to be displayed on the GUI.
        public event DisplayLogMessageDelegate DisplayMessageEvent;
        private int Instance;
        private string Indentifier1 = string.Empty;
        private string Indentifier2 = string.Empty;
        public string LogPath { get; private set; }
        public KeyValuePair<int, string> AppVersion { get; private set; }

        public BackgroundWorker bgndCommsSave;
        private readonly object CommsDebugLock = new object();
        private LogTextHolder CommsText = new LogTextHolder();
        private bool ValidFileName
        {
            get
            {
                return Indentifier1.Length > 0 && Indentifier2.Length > 0;
            }
        }

        public LogFileHandler(LogFileHandlerArgs args)
        {
            this.Instance = args.InstanceNo;
            // Underscores wrap the log type so it sits between the user part and the date in the
            // file name.
            this.LogType = "_" + args.LogType + "_";
            this.Indentifier1 = args.Identifier1;
            this.Indentifier2 = args.Identifier2;
            this.LogPath = args.Path;
            this.AppVersion = args.AppVersion;

            //bgndCommsSave - Instantiate the background worker used to save the log to file
            bgndCommsSave = new BackgroundWorker();
            bgndCommsSave.WorkerSupportsCancellation = true;
            bgndCommsSave.WorkerReportsProgress = false;
            bgndCommsSave.DoWork += new DoWorkEventHandler(SaveLog);
            bgndCommsSave.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveLogCompleted);

        }

        private void SaveLog(object sender, DoWorkEventArgs e)
        {
            // Nothing ever sets Cancel before DoWork runs, so this check always passes here.
            if (!e.Cancel)
            {
                try
                {
                    WriteLog();
                }
                catch(Exception ex)
                {
                    // Exceptions are reported here, so SaveLogCompleted never sees e.Error from
                    // WriteLog.
                    DisplayStatusMessage("Debug Log file exception: " + ex.Message, 1);
                }
            }
        }

        /// <summary>
        /// Runs on the caller's thread and can overlap a background save; the lock only guards the
        /// buffer, not the file write.
        /// </summary>
        public void CompleteLog()
        {
            WriteLog();
        }

        /// <summary>
        /// Used to write the debugcomms text data to file.
        /// </summary>
        /// <returns> Returns success of file save.</returns>
        private bool WriteLog()
        {
            bool success = false;
            string sPath = this.LogPath;
            string tempFilePrefix;
            string file;
            string sFileName = String.Empty;
            string strLog = String.Empty;

            if (ValidFileName)
            {
                // Without both identifiers a fixed prefix is used, but Record never starts a
                // background save in that case, so this only applies to CompleteLog.
                tempFilePrefix = Indentifier1.Trim() + "_" + Indentifier2.Trim();
            }
            else
            {
                tempFilePrefix = "No_Filename_Details";
            }

            // "HH00" rounds to the hour, e.g. "(0)_PC1_bob_Comms_Mon_05_Feb_2024__1400", so all
            // writes within one hour go to the same file.
            file = "(" + Instance.ToString() + ")_" + tempFilePrefix + LogType + DateTime.Now.ToString("ddd_dd_MMM_yyyy__HH00");
            // Every invalid character becomes "_", e.g. "a:b" gives "a_b".
            file = GetSafeFilename(file);    //ensure if the user enters a filename with forbidden characters, that these are now removed.
            sFileName = string.Empty;

            // Copying also clears the buffer, so if the write below fails these lines are lost
            // rather than retried.
            strLog = CopyDebugComms();

            // An empty buffer writes nothing and is reported as a zero-length file name.
            if (file.Length > 0 && strLog.Length > 0)
            {
                //Add slash to foldername if required
                if (sPath.Length > 0)
                {
                    //collapse doubled backslashes in the folder name, keeping a leading network share prefix
                    sPath = (sPath.StartsWith(@"\\") ? @"\" : "") + sPath.Replace(@"\\", @"\");
                    // With an empty LogPath no file name is built and the "Folder name not
                    // selected" branch is taken.
                    sFileName = sPath + @"\" + file + ".txt";
                }

                if (sFileName.Length > 0)
                {
                    try
                    {
                        // The version header is written only when the file is created, so one
                        // appears per hourly file.
                        if (!File.Exists(sFileName))
                        {
                            if (!Directory.Exists(sPath))
                            {
                                Directory.CreateDirectory(sPath);
                            }

                            // Create a file to write to.
                            using (StreamWriter sw = File.CreateText(sFileName))
                            {
                                sw.WriteLine("-------------- Application Version --------------    " );
                                // Only the string part of AppVersion is written.
                                sw.WriteLine("               " + this.AppVersion.Value );
                                sw.WriteLine("-------------------------------------------------    ");
                                sw.WriteLine("");                                
                                sw.Write(strLog);
                                sw.Write(sw.NewLine);
                                sw.Close();
                            }
                        }
                        else
                        {
                            // This text is always added, making the file longer over time
                            // if it is not deleted.
                            using (StreamWriter sw = File.AppendText(sFileName))
                            {
                                sw.Write(strLog);
                                sw.Close();
                            }
                        }
                        success = true;
                    }

                    catch (Exception ex)
                    {
                        // Failures are reported through the event rather than thrown to the
                        // caller.
                        DisplayStatusMessage("Error writing file: " + sFileName + " :: " + ex.Message, 1);
                        success = false;
                    }
                }
                else
                {
                    DisplayStatusMessage("Log Comms:Folder name not selected.", 1);
                }
            }
            else
            {
                DisplayStatusMessage("Log Comms: Filename cannot be zero length", 1);
            }
            return success;
        }


        /// <summary>
        /// if required to display a status message via the DisplayMessageEvent event, this function 
        /// will format the message into the parameter to be sent.
        /// </summary>
        private void DisplayStatusMessage(string msg, byte id)
        {
            DisplayLogMessageDelegate handler = DisplayMessageEvent;
            if (handler != null)
            {
                // Passes writeToFile false so that listeners do not log the handler's own errors
                // back into it.
                DisplayEventArgs e = new DisplayEventArgs(Instance, msg, id, true, false);
                handler(e);
            }
        }


        private static string GetSafeFilename(string filename)
        {
            // Split then Join replaces each forbidden character with "_" and keeps the length the
            // same.
            return string.Join("_", filename.Split(System.IO.Path.GetInvalidFileNameChars()));
        }


        #region Log writing and thread safety

        private void SaveLogCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // Cancelled cannot be true because nothing calls CancelAsync.
            if (e.Cancelled)
            {
                DisplayStatusMessage("Saving log file Cancelled!", 1);
                return;
            }

            if (e.Error != null)
            {
                DisplayStatusMessage("Error saving log file " + e.Error.Message, 1);
                return;
            }
        }


        /// <summary>
        /// Adds the data to be logged to the comms text which is periodically logged
        /// </summary>
        /// <param name="strText">the data being added</param>
        /// <param name="blNewLine">True=add empty (new) line after data.</param>
        public void Record(string strText, bool blNewLine = false)
        {
            AddToComms(strText, blNewLine);

            int Rows = CommsRows();
            // A save starts once more than 9 lines are buffered; blank lines added by blNewLine
            // count too. Lines keep collecting while a save is running and go out in the next
            // save.
            if (Rows > 9 && ValidFileName)
            {
                // IsBusy is checked and the worker started under the lock, so two Record calls
                // cannot both start it.
                lock (CommsDebugLock)
                {
                    if (!bgndCommsSave.IsBusy) bgndCommsSave.RunWorkerAsync();
                }
            }
        }


        /// <summary>
        /// Add to the comms text to use
        /// when writing data to a file. <para>Thread Safe access to the comms variable.</para>
        /// </summary>
        private void AddToComms(string strText, bool newLine)
        {
            bool haveLock = false;

            try
            {
                // The ref form sets haveLock only once the lock is actually taken, so finally
                // never releases a lock it does not hold.
                Monitor.Enter(CommsDebugLock, ref haveLock);
                CommsText.AppendLine(strText);

                if (newLine) CommsText.AppendLine(string.Empty);
            }
            finally
            {
                if (haveLock) Monitor.Exit(CommsDebugLock);
            }
        }


        /// <summary>
        /// Count the active rows of the comms text
        /// for use blocking writes to file until enough rows collected.
        /// <para>Thread Safe access to the comms variable.</para>
        /// </summary>
        /// <returns>The number of rows held.</returns>
        private int CommsRows()
        {
            bool haveLock = false;

            try
            {
                Monitor.Enter(CommsDebugLock, ref haveLock);
                // The count is returned under the lock but can be out of date as soon as it is
                // released.
                return CommsText.LineCount;
            }
            finally
            {
                if (haveLock) Monitor.Exit(CommsDebugLock);
            }
        }

        /// <summary>
        /// Take a copy of the comms text for writing
        /// to file, clears the comms text ready for new comms.
        /// <para>Thread Safe access to the comms variable.</para>
        /// </summary>
        /// <returns>returns string - copy of comms variable</returns>
        private string CopyDebugComms()
        {
            string strCopy;
            bool haveLock = false;

            try
            {
                Monitor.Enter(CommsDebugLock, ref haveLock);
                // Copy and clear happen under a single lock, so a line is never lost between the
                // two or written twice.
                strCopy = CommsText.ToString();
                CommsText.Clear();
                return strCopy;
            }
            finally
            {
                if (haveLock) Monitor.Exit(CommsDebugLock);
            }
        }
        #endregion

    }

    /// <summary>
    /// This class defines a container for text formatting
    /// that is used to hold the event log.
    /// </summary>
    public class LogTextHolder
    {


        StringBuilder strBuild = null;
        /// <summary>
        /// Counts AppendLine calls, not embedded newlines; text holding "\n" still counts as one
        /// line.
        /// </summary>
        int count = 0;

        /// <summary>
        /// Constructor for the class. Sets all values to starting defaults to start empty data holder.
        /// </summary>
        public LogTextHolder()
        {
            this.strBuild = new StringBuilder();  //create a new instance of the StringBuilder class
            this.count = 0;
        }

        /// <summary>
        /// The number of lines within the class, once it contains the serparation lines too.
        /// </summary>
        public int LineCount
        {
            get
            {
                return count;
            }
        }

        /// <summary>
        /// prints the contents of the class object containing the trace log.
        /// </summary>
        /// <returns>Returns the log as a sring.</returns>
        public override string ToString()
        {
            return strBuild.ToString();
        }

        /// <summary>
        /// Clears the class object containing the trace log.
        /// </summary>
        public void Clear()
        {
            strBuild.Clear();
            this.count = 0;            
        }

        /// <summary>
        /// Add a new line to the end of the trace log string.
        /// </summary>
        public void AppendLine(string toAppendParam)
        {
            strBuild.AppendLine(toAppendParam);
            count++;
        }

        /// <summary>
        /// access the string builder
        /// </summary>
        /// <returns>StringBuilder - the string builder instance.</returns>
        public StringBuilder getStringBuilder()
        {
            // Hands out the live builder; changes made through it skip the line count and the
            // handler's lock.
            return strBuild;
        }

    }
}
