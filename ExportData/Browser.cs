using System;
using System.Windows.Forms;
using System.IO;

namespace ExportData
{
    /// <summary>
    /// _OpenedBefore is shared by every call in the process. Only dialogs shown before the first
    /// confirmed pick start in PathName. Later ones open where the user last left off.
    /// </summary>
    public static class Browser
    {
        private static bool _OpenedBefore;

        /// <summary>
        /// Cleared on each call and set to the exception message on failure. An empty result with
        /// an empty error means the user cancelled.
        /// </summary>
        public static string GetSavePathErr { get; private set; }

        /// <summary>
        ///  Waits for user to pick path in dialog window then sends back new path to caller
        /// </summary>
        /// <param name="PathName">Path to open dialog in</param>
        /// <param name="FileName">Filename to save file as</param>
        /// <param name="strFilter">Filter text</param>
        /// <param name="CreatePrompt">Whether the user is asked before a new file is created   default false</param>
        /// <param name="OverwritePrompt">Whether the user is asked before an existing file is overwritten   default true</param>
        /// <param name="Owner">Window that owns the dialog   default none</param>
        /// <returns>Path and filename selected by user</returns>
        public static string GetSavePath(ref string PathName, ref string FileName, string strFilter, bool CreatePrompt = false, bool OverwritePrompt = true, IWin32Window Owner = null)
        {
            string sReturn = string.Empty;
            GetSavePathErr = string.Empty;
            try
            {
                // Create path if it does not exist
                if (!Directory.Exists(PathName))
                {
                    Directory.CreateDirectory(PathName);
                }

                SaveFileDialog Dialog = new SaveFileDialog();
                Dialog.CreatePrompt = CreatePrompt;
                Dialog.OverwritePrompt = OverwritePrompt;
                Dialog.FileName = FileName;
                Dialog.Filter = strFilter;
                if (!_OpenedBefore)
                {   // first time opened this dialog so set start path
                    Dialog.InitialDirectory = PathName;
                }

                if (Dialog.ShowDialog(Owner) == DialogResult.OK)
                {
                    _OpenedBefore = true; // any subsequent times then let dialog open where it left off

                    sReturn = Dialog.FileName;
                    // PathName and FileName are only updated on OK. On cancel or error they keep
                    // the caller's values.
                    PathName = Path.GetDirectoryName(sReturn);
                    FileName = Path.GetFileName(sReturn);
                }

                Dialog.Dispose();

                return sReturn;
            }
            catch (Exception ex)
            {
                GetSavePathErr = ex.Message;
                return string.Empty;
            }
        }


    }
}
