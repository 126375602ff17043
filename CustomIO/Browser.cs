using System.Windows.Forms;

namespace CustomIO
{
    /// <summary>
    /// The save dialog of 002's ExportData.Browser, owned by the form that asks for it.
    /// </summary>
    public class Browser
    {
        private Form Owner;

        public Browser(Form Owner)
        {
            this.Owner = Owner;
        }

        /// <summary>
        /// Same contract as ExportData.Browser.GetSavePath: the chosen path and file name, or an
        /// empty string on cancel or error.
        /// </summary>
        public string GetSavePath(ref string PathName, ref string FileName, string strFilter, bool CreatePrompt = false, bool OverwritePrompt = true)
        {
            return ExportData.Browser.GetSavePath(ref PathName, ref FileName, strFilter, CreatePrompt, OverwritePrompt, Owner);
        }
    }
}
