/*
 * Buffers communication log text in memory and appends it to a dated text file on a
 * BackgroundWorker. Record adds text under StoreDataLock and counts lines by carriage returns.
 * Once more than MAX_ROWS lines are buffered and a Filename is set, it starts the worker;
 * CompleteLog starts it with no such checks. The worker takes and clears the buffer, then appends
 * it with a marker line to a file in LogPath. If that write fails, the text goes back to the front
 * of the buffer when small enough. Errors are reported through MessageEvent.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.IO.Compression;

namespace DraroRio.Logging
{
    public class CommsLogger
    {
        public class MessageEventArgs : EventArgs
        {
            private string _Message = string.Empty;
            public MessageEventArgs(string Message)
            { _Message = Message; }

            public string Message
            {
                get { return _Message; }
                set { _Message = value; }
            }
        }

        /// <summary>
        /// StoreDataLock guards sbText and RowIndex. WriteLock keeps one file write running at a
        /// time.
        /// </summary>
        private readonly object StoreDataLock = new object();
        private readonly object WriteLock = new object();
        /// <summary>
        /// Counted in carriage-return characters, not in Record calls.
        /// </summary>
        private const int MAX_ROWS = 200;

        private string _Filename;

        private BackgroundWorker bgndDataSave;
        private string FileHeader;
        private int InterfaceID;
        private int RowIndex;
        private StringBuilder sbText;
        /// <summary>
        /// Prefix for the file name, built by the Filename setter. It stays empty until Filename is
        /// set, leaving just the date as the name.
        /// </summary>
        private string FileCombo;
        
        public CommsLogger(string LogPath, string FileHeader, int InterfaceID = 0)
        {
            this.LogPath = LogPath;
            this.InterfaceID = InterfaceID;
            this.FileHeader = FileHeader;
            RowIndex = 0;
            FileCombo = string.Empty;
            _Filename = string.Empty;
            // LogPath must not be null. An empty path is kept, and every write then returns false.
            if (LogPath.Length > 0)
            {
                // Collapses doubled backslashes that appear when a path is joined from strings, keeping a leading network-share prefix.
                this.LogPath = LogPath.StartsWith(@"\\") ? @"\\" + LogPath.Substring(2).Replace(@"\\", @"\") : LogPath.Replace(@"\\", @"\");    //Fix some bugs when building path out of strings
            }
            else
            { this.LogPath = string.Empty; }
            
            sbText = new StringBuilder();
            bgndDataSave = new BackgroundWorker();
            bgndDataSave.WorkerSupportsCancellation = true;
            bgndDataSave.WorkerReportsProgress = false;
            bgndDataSave.DoWork += new DoWorkEventHandler(SaveLog);
            bgndDataSave.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveLogCompleted);
        }

        public event EventHandler<MessageEventArgs> MessageEvent;

        public string Filename
        {
            get { return _Filename; }
            set
            {
                _Filename = value;
                // Underscores inside both parts become spaces, so underscores only separate
                // header, name and date. For example, header "Comms_Log" and name "Port_1" give
                // "Comms Log_Port 1_".
                FileCombo = FileHeader.Replace("_", " ") + "_" + value.Replace("_", " ") + "_";
            }
        }

        public string LogPath { get; private set; }

        /// <summary>
        /// Flushes the buffer even when no Filename is set. While the worker is busy the call does
        /// nothing, and the text stays buffered for the next save.
        /// </summary>
        public void CompleteLog()
        {
            if (!bgndDataSave.IsBusy)
            {
                bgndDataSave.RunWorkerAsync();
            }
        }

        public void Record(string strMessage)
        {
            AddLineToText(strMessage);
            // Saves once the count exceeds 200, that is, at 201 lines. Record adds no line break
            // itself, so only text carrying '\r' counts.
            if (RowIndex > MAX_ROWS && _Filename.Length > 0)
            {
                if (!bgndDataSave.IsBusy)
                {
                    bgndDataSave.RunWorkerAsync();
                }
            }
        }

        private bool WriteToFile(string strBlock)
        {
            // The date is taken at write time, so buffered text joins the file of the day it is
            // written.
            string FileName = FileCombo + DateTime.Today.ToString("dd_MM_yyyy");
            string strFilePath = string.Empty;

            try
            {
                if (LogPath.Length > 0)
                {
                    string filecombo = LogPath + @"\"  + FileName + ".txt";
                    if (!File.Exists(filecombo))
                    {
                        // The directory is created only when the file is new, before
                        // File.CreateText needs it.
                        if (!Directory.Exists(LogPath)) { Directory.CreateDirectory(LogPath); }
                        using (StreamWriter sw = File.CreateText(filecombo))
                        { AddMessage(sw, strBlock); }
                    }
                    else
                    {
                        using (StreamWriter sw = File.AppendText(filecombo))
                        { AddMessage(sw, strBlock); }
                    }    
                }
                else
                {
                    // Returns false without a message. WriteLog then does not restore the text,
                    // because LogPath is empty, so the block is dropped.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An IO failure is reported and false is returned, so the caller can put the block
                // back in the buffer, up to 10 * MAX_ROWS lines; a larger block is dropped.
                DisplayStatusMessage("Debug Log file exception: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the updated line count.
        /// </summary>
        private int AddLineToText(string strText)
        {
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(StoreDataLock, ref lockWasTaken);
                sbText.Append(strText);
                RowIndex += LinesAdded(strText);
                return RowIndex;
            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(StoreDataLock);
            }
        }

        /// <summary>
        /// Writes the block and the writer's newline, then closes the writer itself.
        /// </summary>
        private void AddMessage(StreamWriter sw, string message)
        {
            
            sw.Write(message);
            sw.Write(sw.NewLine);
            sw.Close();
        }

        /// <summary>
        /// Takes and empties the buffer in one locked step, so Record can keep appending while the
        /// file is written.
        /// </summary>
        private string CopyText()
        {
            string strBlock;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(StoreDataLock, ref lockWasTaken);    //##### Lock #####
                strBlock = sbText.ToString();
                RowIndex = 0;
                sbText.Clear();
                return strBlock;
            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(StoreDataLock);  //##### Unlock #####
            }
        }

        /// <summary>
        /// Inserting at the front keeps the older, unwritten text ahead of anything recorded during
        /// the failed write. The line count is added back too.
        /// </summary>
        private void RestoreText(string strData)
        {
            lock (StoreDataLock)
            {
                sbText.Insert(0, strData);
                RowIndex += LinesAdded(strData);
            }
        }

        /// <summary>
        /// For errors raised inside the worker, handlers run on the worker's thread.
        /// </summary>
        private void DisplayStatusMessage(string msg)
        {
            if (MessageEvent != null)
            {
                MessageEventArgs args = new MessageEventArgs(msg);
                MessageEvent(this, args);
            }
        }

        private void SaveLog(object sender, DoWorkEventArgs e)
        {
            if (!e.Cancel)
            {
                try { WriteLog(); }
                catch (Exception ex) { DisplayStatusMessage("Debug Log file exception: " + ex.Message); }     //Try to log error into error Q
            }
        }

        private void SaveLogCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                DisplayStatusMessage("Saving log file Cancelled!");
            }
            else
            {
                if (e.Error != null)
                {
                    DisplayStatusMessage("Error saving log file " + e.Error.Message);
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. WriteLock holds across take, write and restore, so two writes
        /// never interleave.
        /// </summary>
        private void WriteLog()
        {
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(WriteLock, ref lockWasTaken);
                string strData = CopyText();
                // Each flushed block ends with a line break and a marker line, which show where
                // writes occurred in the file.
                string strBlock = strData + System.Environment.NewLine + " ******* Written to file ******* " + System.Environment.NewLine;
                // Text is restored only when the write failed, a path exists and the text has at
                // most 10 * 200 = 2000 lines.
                if (!WriteToFile(strBlock) && LogPath.Length > 0 && LinesAdded(strData) <= 10 * MAX_ROWS) { RestoreText(strData); }
            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(WriteLock);
            }
        }

        /// <summary>
        /// Counts only '\r' characters, so "a\r\nb\r\n" counts 2 and text ending lines with '\n'
        /// alone counts 0.
        /// </summary>
        private int LinesAdded(string strLine)
        {
            int cnt = 0;
            foreach (char symbol in strLine)
            {
                if (symbol == '\r')
                { cnt += 1; }
            }
            return cnt;
        }
        
    }
}
