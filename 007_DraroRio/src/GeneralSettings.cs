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

        /// <summary>Point size of the chart titles.</summary>
        public static float FontSize
        {
            get => Store.GetFloat(ID, "FontSize", 12f);
            set => Store.SetValue(ID, "FontSize", value);
        }

        /// <summary>ARGB colour of the chart titles (white: the charts are dark, their value labels white).</summary>
        public static int ChartTitleColor
        {
            get => Store.GetInt(ID, "ChartTitleColor", System.Drawing.Color.White.ToArgb());
            set => Store.SetValue(ID, "ChartTitleColor", value);
        }

        /// <summary>Bit mask of the profile charts (bit 0 chart 1) whose values are always labelled.</summary>
        public static byte DisplayProfileValues
        {
            get => Store.GetByte(ID, "DisplayProfileValues", 0);
            set => Store.SetValue(ID, "DisplayProfileValues", value);
        }

        /// <summary>Width of the alarm and alert lines on the charts.</summary>
        public static byte AlarmLineWidth
        {
            get => Store.GetByte(ID, "AlarmLineWidth", 2);
            set => Store.SetValue(ID, "AlarmLineWidth", value);
        }

        /// <summary>Last web width in mm, the distance axis when no display width is set.</summary>
        public static float LastStoredWidth
        {
            get => Store.GetFloat(ID, "LastStoredWidth", 1000f);
            set => Store.SetValue(ID, "LastStoredWidth", value);
        }
    }
}
