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

        /// <summary>Separator between the fields of exported CSV files.</summary>
        public static string CSVSeparator
        {
            get => Store.GetString(ID, "CSVSeparator", ",");
            set => Store.SetValue(ID, "CSVSeparator", value);
        }

        /// <summary>File format of exported raw data and logged tables.</summary>
        public static CustomIO.LogFileType RawDataFileFormat
        {
            get => (CustomIO.LogFileType)Store.GetInt(ID, "RawDataFileFormat", (int)CustomIO.LogFileType.StandardCSV);
            set => Store.SetValue(ID, "RawDataFileFormat", (int)value);
        }

        /// <summary>File format of saved roll reports, as SaveFormatNames names it (XML gives PDF).</summary>
        public static CustomIO.LogFileType RollReportFileFormat
        {
            get => (CustomIO.LogFileType)Store.GetInt(ID, "RollReportFileFormat", (int)CustomIO.LogFileType.XML);
            set => Store.SetValue(ID, "RollReportFileFormat", (int)value);
        }

        /// <summary>
        /// The folder for log and report files. A NewPath sets the folder first; a unit address
        /// gives the unit's folder in it and, with RecipeFolder, the recipe's folder in that.
        /// </summary>
        public static string LogPath(string UnitAddress = "", bool RecipeFolder = false, string NewPath = "", string RecipeName = "")
        {
            if (NewPath.Length > 0)
            {
                Store.SetValue(ID, "LogPath", NewPath);
            }
            string Path = Store.GetString(ID, "LogPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            if (UnitAddress.Length > 0)
            {
                Path = System.IO.Path.Combine(Path, UnitAddress);
                if (RecipeFolder && RecipeName.Length > 0)
                {
                    Path = System.IO.Path.Combine(Path, RecipeName);
                }
            }
            return Path;
        }

        /// <summary>Folder of the comms log files (CommsLogger, frmCommsReport).</summary>
        public static string CommsLogPath
        {
            get => Store.GetString(ID, "CommsLogPath", System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Application.CompanyName, "CommsLogs"));
            set => Store.SetValue(ID, "CommsLogPath", value);
        }

        public static bool RecipeBasedFolderEnabled
        {
            get => Store.GetBool(ID, "RecipeBasedFolderEnabled");
            set => Store.SetValue(ID, "RecipeBasedFolderEnabled", value);
        }

        /// <summary>Roll report file names start with the frame name.</summary>
        public static bool LogAddFrameName
        {
            get => Store.GetBool(ID, "LogAddFrameName");
            set => Store.SetValue(ID, "LogAddFrameName", value);
        }

        /// <summary>Months that logged readings are kept.</summary>
        public static int LogHistoryPeriod
        {
            get => Store.GetInt(ID, "LogHistoryPeriod", 12);
            set => Store.SetValue(ID, "LogHistoryPeriod", value);
        }

        public static DataTypes.LogFileNameMethod LogNameMethod
        {
            get => (DataTypes.LogFileNameMethod)Store.GetInt(ID, "LogNameMethod");
            set => Store.SetValue(ID, "LogNameMethod", (int)value);
        }

        public static int ExpectedRolls
        {
            get => Store.GetInt(ID, "ExpectedRolls");
            set => Store.SetValue(ID, "ExpectedRolls", value);
        }

        public static int ActualRolls
        {
            get => Store.GetInt(ID, "ActualRolls");
            set => Store.SetValue(ID, "ActualRolls", value);
        }

        public static long PreviousRollID
        {
            get => (long)Store.GetDouble(ID, "PreviousRollID");
            set => Store.SetValue(ID, "PreviousRollID", value);
        }

        public static string PreviousOrderNo
        {
            get => Store.GetString(ID, "PreviousOrderNo");
            set => Store.SetValue(ID, "PreviousOrderNo", value);
        }

        /// <summary>The report browser lists rolls by date first.</summary>
        public static bool ReportDateTop
        {
            get => Store.GetBool(ID, "ReportDateTop");
            set => Store.SetValue(ID, "ReportDateTop", value);
        }

        public static bool TouchScreenMode
        {
            get => Store.GetBool(ID, "TouchScreenMode");
            set => Store.SetValue(ID, "TouchScreenMode", value);
        }

        /// <summary>Failures that are otherwise silent go to the application log.</summary>
        public static bool VerboseMode
        {
            get => Store.GetBool(ID, "VerboseMode");
            set => Store.SetValue(ID, "VerboseMode", value);
        }

        /// <summary>Seconds between the saves of a logged table (DatatableLogging).</summary>
        public static float SensorLoggingInterval
        {
            get => Store.GetFloat(ID, "SensorLoggingInterval", 60);
            set => Store.SetValue(ID, "SensorLoggingInterval", value);
        }

        /// <summary>
        /// Seconds between the saves of a unit's diagnostics log; a NewValue of 0 or more sets it
        /// first (-1 only reads).
        /// </summary>
        public static float DiagsFileSaveInterval(string UnitAddress, float NewValue)
        {
            if (NewValue >= 0) Store.SetValue(UnitAddress, "DiagsFileSaveInterval", NewValue);
            return Store.GetFloat(UnitAddress, "DiagsFileSaveInterval", 60);
        }

        /// <summary>
        /// Seconds between the rows of a unit's diagnostics log; a NewValue of 0 or more sets it
        /// first (-1 only reads).
        /// </summary>
        public static float DiagsDataRecordInterval(string UnitAddress, float NewValue)
        {
            if (NewValue >= 0) Store.SetValue(UnitAddress, "DiagsDataRecordInterval", NewValue);
            return Store.GetFloat(UnitAddress, "DiagsDataRecordInterval", 10);
        }

        /// <summary>When logged data starts a new file: 0 every hour, otherwise every day.</summary>
        public static byte NewFileInterval
        {
            get => Store.GetByte(ID, "NewFileInterval", 1);
            set => Store.SetValue(ID, "NewFileInterval", value);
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
        /// The product (family) this installation is for; 0 (CommsCommonSettings.NO_CONSTITUENT)
        /// when none is set.
        /// </summary>
        public static int ProductCode
        {
            get => Store.GetInt(ID, "ProductCode", 0);
            set => Store.SetValue(ID, "ProductCode", value);
        }

        /// <summary>
        /// Show the frame's web-break status (a status bit only some frames have).
        /// </summary>
        public static bool DisplayWebBreak
        {
            get => Store.GetBool(ID, "DisplayWebBreak", false);
            set => Store.SetValue(ID, "DisplayWebBreak", value);
        }

        /// <summary>
        /// Per unit (by its address): the mask of the frame's channels in use.
        /// </summary>
        public static byte ScanChannelMask(string Address, byte Default) => Store.GetByte(Address, "ScanChannelMask", Default);

        /// <summary>
        /// Per unit (by its address): which of the sensor's readings a frame channel shows.
        /// </summary>
        public static int ConstituentSource(string Address, int Channel, int Default) => Store.GetInt(Address, "ConstituentSource" + Channel, Default);

        /// <summary>
        /// How units are reached (discovery and connecting); the demo units when none is set.
        /// </summary>
        public static weldaRix.ConnectorType UnitConnection
        {
            get => (weldaRix.ConnectorType)Store.GetInt(ID, "UnitConnection", (int)weldaRix.ConnectorType.Demo);
            set => Store.SetValue(ID, "UnitConnection", (int)value);
        }

        /// <summary>
        /// The serial port of the serial (RS485) units, and of a unit reached through its boot
        /// loader (frmBooter).
        /// </summary>
        public static string CommPortName
        {
            get => Store.GetString(ID, "CommPortName", "COM3");
            set => Store.SetValue(ID, "CommPortName", value);
        }

        /// <summary>
        /// Port server mode (frmPServe): 0 off, 1 server (shares this PC's units), 2 client.
        /// </summary>
        public static byte PSERVE
        {
            get => Store.GetByte(ID, "PSERVE", 0);
            set => Store.SetValue(ID, "PSERVE", value);
        }

        /// <summary>
        /// The UDP port the port server answers discovery queries on (UDPserver.UDPListeningPort).
        /// </summary>
        public static int UDPPort
        {
            get => Store.GetInt(ID, "UDPPort", 1000);
            set => Store.SetValue(ID, "UDPPort", value);
        }

        /// <summary>
        /// First and last TCP port the port server may share a unit on.
        /// </summary>
        public static int TcpStart
        {
            get => Store.GetInt(ID, "TcpStart", 10002);
            set => Store.SetValue(ID, "TcpStart", value);
        }

        public static int TcpEnd
        {
            get => Store.GetInt(ID, "TcpEnd", 10100);
            set => Store.SetValue(ID, "TcpEnd", value);
        }

        /// <summary>
        /// Write the port server's comms to its log files (CommsCommonSettings.LogUDPComms).
        /// </summary>
        public static bool LogUDP
        {
            get => Store.GetBool(ID, "LogUDP", false);
            set => Store.SetValue(ID, "LogUDP", value);
        }

        /// <summary>
        /// The network adaptor (its id, CommFun.NetworkAdaptors) the port server serves on.
        /// </summary>
        public static string NetworkAdaptorID
        {
            get => Store.GetString(ID, "NetworkAdaptorID");
            set => Store.SetValue(ID, "NetworkAdaptorID", value);
        }

        /// <summary>Baud rate of the serial and USB units.</summary>
        public static int BaudRate
        {
            get => Store.GetInt(ID, "BaudRate", 115200);
            set => Store.SetValue(ID, "BaudRate", value);
        }
    }
}
