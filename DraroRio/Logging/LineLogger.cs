using System;
using System.IO;

namespace DraroRio.Logging
{
    /// <summary>
    /// Appends single lines to a text file of the day in the log folder, e.g.
    /// "ApplicationLog_2024_03_05.txt".
    /// </summary>
    public static class LineLogger
    {
        private static readonly object FileLock = new object();

        public static void WriteLog(string FilePrefix, string Line)
        {
            try
            {
                lock (FileLock)
                {
                    string Folder = GeneralSettings.LogPath();
                    Directory.CreateDirectory(Folder);
                    File.AppendAllText(Path.Combine(Folder, FilePrefix + DateTime.Today.ToString("yyyy_MM_dd") + ".txt"), Line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // A log line that can't be written is dropped; logging never stops the caller.
            }
        }
    }
}
