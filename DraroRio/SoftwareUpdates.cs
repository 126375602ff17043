/*
 * Starts an update check with AutoUpdater against an updater XML in the upgrade folder. Builds
 * whose version has a nonzero revision count as beta and check the LatestBeta feed first;
 * SearchCompleted then checks the regular feed only when that search's result is false.
 * blShowUpdateMessages is shared state, set by Check and read later by the callback.
 */
using AutoUpdaterDotNET;
using System;
using System.Windows.Forms;

namespace DraroRio
{
    public static class SoftwareUpdates
    {

        static string strUpdaterFileName = "Updater.xml";
        static string strUpgradePath = GeneralSettings.UpgradeFolder + "/" + strUpdaterFileName;
        static string strBetaPath = GeneralSettings.UpgradeFolder +"/LatestBeta/"+ strUpdaterFileName;
        static bool blShowUpdateMessages = true;
        public static void Check(bool blShowMsg=true)
        {
            blShowUpdateMessages = blShowMsg;
            if(BetaVersion())
            {
                AutoUpdater.Start(strBetaPath, false, SearchCompleted);
            }
            else
            {
                AutoUpdater.Start(strUpgradePath, blShowUpdateMessages, null);
            }
            
        }

        public static bool BetaVersion()
        {
            Version RunningVersion = Version.Parse(Program.ApplicationVersion.Value);
            return RunningVersion.Revision != 0;
        }

        private static void SearchCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            bool blBetaVerIsNew = (bool)e.Result;

            if (!blBetaVerIsNew)
            {
                AutoUpdater.Start(strUpgradePath, blShowUpdateMessages, null);
            }
        }
    }
}
