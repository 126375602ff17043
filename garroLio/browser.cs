/*
 * Shows a save-file dialog after preparing the suggested folder through Pubs. It returns the
 * chosen full path, or an empty string on cancel or error. On OK it also updates the caller's
 * folder and file name through the ref parameters. Any preparation message or error text is left
 * in GetSavePathErr.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace garroLio {
    static class Browser {
        /// <summary>
        /// Set after the first confirmed save. Later dialogs then no longer have InitialDirectory
        /// forced.
        /// </summary>
        private static bool _OpenedBefore = false;
        private static string _GetSavePathErr;
        public static string GetSavePathErr {
            get { return _GetSavePathErr; }
            private set { _GetSavePathErr = value; }
        }

        public static string GetSavePath(ref string PathName, ref string FileName, string strFilter, bool CreatePrompt = false, bool OverwritePrompt = true) {
            string SavePath = string.Empty;
            GetSavePathErr = string.Empty;
            try
            {
                GetSavePathErr = Pubs.PublicDirectoryCreated(PathName);
                SaveFileDialog objSDlg = new SaveFileDialog();
                objSDlg.CreatePrompt = CreatePrompt; 
                objSDlg.OverwritePrompt = OverwritePrompt;
                objSDlg.FileName = FileName;
                objSDlg.Filter = strFilter;
                // The folder is suggested only when preparing it reported no problem. The dialog
                // opens in either case.
                if (GetSavePathErr.Length == 0) {
                    if (!_OpenedBefore) objSDlg.InitialDirectory = PathName;
                }
                if (objSDlg.ShowDialog() == DialogResult.OK) {
                    _OpenedBefore = true;
                    SavePath = objSDlg.FileName;
                    PathName = Path.GetDirectoryName(SavePath);
                    FileName = Path.GetFileName(SavePath);
                }
                objSDlg.Dispose();
                return SavePath;
            }
            catch (Exception ex) {
                GetSavePathErr = ex.Message;
                return string.Empty;
            }
        }
    }
}
