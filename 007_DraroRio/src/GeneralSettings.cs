using System.Windows.Forms;
using SettingsHandler;

namespace DraroRio
{
    /// <summary>
    /// The program's own settings, kept in 009's SettingsXML store ("GeneralSettings.XML" in the
    /// company's settings folder) under the ID "General".
    /// </summary>
    public static class GeneralSettings
    {
        private const string ID = "General";
        private static readonly SettingsXML Store = new SettingsXML("GeneralSettings", Application.CompanyName, 0);

        public const bool DO_LOG_IMMEDIATELY = true;
        public const bool DO_BROADCAST = true;

        public static bool Save(bool ShowMessage = false, bool FireEvent = true) => Store.Save(ShowMessage, FireEvent);

        public static string DatabaseName
        {
            get => Store.GetString(ID, "DatabaseName", "DraroRio.db3");
            set => Store.SetValue(ID, "DatabaseName", value);
        }
    }
}
