/*
 * Runs one-time settings changes on upgrade, then records which version ran before and which runs
 * now. Check compares the stored current version before Update overwrites it, so this order
 * matters. A stored version that cannot be parsed is treated as older.
 */
using System;
using System.Windows.Forms;

namespace DraroRio.Classes
{
    public class VersionChanges
    {
        // Check() applies settings changes needed when upgrading
        // from an older version and records the version now running.
        public static void Check()
        {
            if (CurrentVersionOlderThan("1.017.0.0"))
            {
                GeneralSettings.CommsRetentionDays = 30;
                GeneralSettings.Save();
            }
            Update();
        }

        private static void Update()
        {
            // The previous CurrentVersion moves to LastVersion, so LastVersionOlderThan can still
            // test the version that ran before.
            GeneralSettings.LastVersion = GeneralSettings.CurrentVersion;
            GeneralSettings.CurrentVersion = Application.ProductVersion;
            GeneralSettings.Save();
        }

        private static bool CurrentVersionOlderThan(string strVersion)
        {
            try
            {
                Version current = new Version(GeneralSettings.CurrentVersion);
                Version check = new Version(strVersion);
                return (current.CompareTo(check) < 0);
            }
            catch { return true; }
        }

        public static bool LastVersionOlderThan(string strVersion)
        {
            try
            {
                Version current = new Version(GeneralSettings.LastVersion);
                Version check = new Version(strVersion);
                return (current.CompareTo(check) < 0);
            }
            catch { return true; }
        }
    }
}
