// Stand-in for AutoUpdater.NET (namespace AutoUpdaterDotNET), which no package registry serves.
// Only what SoftwareUpdates calls: Start reads the Updater.xml at the given path or address
// (<item><version>..</version><url>..</url></item>), compares its version with the running one,
// tells the user when it is newer (and, if asked to, when it is not or the file can't be read),
// and hands "is newer" to the callback as RunWorkerCompletedEventArgs.Result. It installs nothing.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static void Start(string appCast, bool showMessages, RunWorkerCompletedEventHandler completed)
        {
            string runningVersion = Application.ProductVersion;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                XElement item = XDocument.Load(appCast).Root;
                e.Result = new string[] { (string)item.Element("version"), (string)item.Element("url") };
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                bool isNewer = false;
                if (e.Error != null)
                {
                    if (showMessages)
                        MessageBox.Show("Could not check for updates: " + e.Error.Message, "Update");
                }
                else
                {
                    string[] found = (string[])e.Result;
                    isNewer = new Version(found[0]) > new Version(runningVersion);
                    if (isNewer)
                        MessageBox.Show("Version " + found[0] + " is available (running " + runningVersion + "):" + Environment.NewLine + found[1], "Update");
                    else if (showMessages)
                        MessageBox.Show("There is no update available; version " + runningVersion + " is the latest.", "Update");
                }
                completed?.Invoke(null, new RunWorkerCompletedEventArgs(isNewer, null, false));
            };
            worker.RunWorkerAsync();
        }
    }
}
