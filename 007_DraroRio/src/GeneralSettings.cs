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

        public static string NativeCulture
        {
            get => Store.GetString(ID, "NativeCulture");
            set => Store.SetValue(ID, "NativeCulture", value);
        }

        public static string NativeUICulture
        {
            get => Store.GetString(ID, "NativeUICulture");
            set => Store.SetValue(ID, "NativeUICulture", value);
        }

        public static string SelectedCulture
        {
            get => Store.GetString(ID, "SelectedCulture");
            set => Store.SetValue(ID, "SelectedCulture", value);
        }

        public static string SelectedUICulture
        {
            get => Store.GetString(ID, "SelectedUICulture");
            set => Store.SetValue(ID, "SelectedUICulture", value);
        }

        public static bool LogoFromFile
        {
            get => Store.GetBool(ID, "LogoFromFile");
            set => Store.SetValue(ID, "LogoFromFile", value);
        }

        public static string LogoFilePath
        {
            get => Store.GetString(ID, "LogoFilePath");
            set => Store.SetValue(ID, "LogoFilePath", value);
        }

        public static string CurrentVersion
        {
            get => Store.GetString(ID, "CurrentVersion");
            set => Store.SetValue(ID, "CurrentVersion", value);
        }

        public static string LastVersion
        {
            get => Store.GetString(ID, "LastVersion");
            set => Store.SetValue(ID, "LastVersion", value);
        }

        public static int CommsRetentionDays
        {
            get => Store.GetInt(ID, "CommsRetentionDays", 30);
            set => Store.SetValue(ID, "CommsRetentionDays", value);
        }

        public static bool CustomReportAvailable
        {
            get => Store.GetBool(ID, "CustomReportAvailable");
            set => Store.SetValue(ID, "CustomReportAvailable", value);
        }

        /// <summary>Folder (or address) that holds Updater.xml for SoftwareUpdates.</summary>
        public static string UpgradeFolder
        {
            get => Store.GetString(ID, "UpgradeFolder", System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Application.CompanyName, "Upgrades"));
            set => Store.SetValue(ID, "UpgradeFolder", value);
        }

        /// <summary>
        /// The unit system of displayed distances (ImperialMetric.Distance holds it).
        /// </summary>
        public static bool Metric
        {
            get => ImperialMetric.Distance.Metric;
            set => ImperialMetric.Distance.Metric = value;
        }

        /// <summary>
        /// Per unit (by its address): show the frame's charts mirrored.
        /// </summary>
        public static bool ChartFlipRequested(string Address, bool Default = false) => Store.GetBool(Address, "ChartFlipRequested", Default);

        /// <summary>
        /// Per unit (by its address): which of the sensor's readings a frame channel shows.
        /// </summary>
        public static int ConstituentSource(string Address, int Channel, int Default) => Store.GetInt(Address, "ConstituentSource" + Channel, Default);
    }
}
