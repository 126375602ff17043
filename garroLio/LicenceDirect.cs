/*
 * Deletes a named licence file and reports whether a file was there to delete. The file is looked
 * up in the given folder, or in a vendor subfolder of the machine-wide application data folder
 * when no folder is given.
 */
using System;
using System.IO;

namespace garroLio {
    public static class LicenceDirect {
        public static bool RemoveOldLicenceFile(string strFileName, string strDirectory) {
            string strPath = string.Empty; ;
            // Only an empty string selects the default folder. A null strDirectory fails on
            // .Length.
            if (strDirectory.Length == 0) {
                strDirectory = SpecialFolder().Replace(@"\", @"\\") + @"\\Sample Vendor";
                strPath = strDirectory + @"\\" + strFileName;
            } else {
                strDirectory = strDirectory.Replace(@"\", @"\\");
                strPath = strDirectory + @"\\" + strFileName;
            }
            if (File.Exists(strPath)) {
                File.Delete(strPath);
                return true;
            }
            return false;
        }

        public static string SpecialFolder() {
            return System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }
    }
}
