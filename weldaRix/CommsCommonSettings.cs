namespace weldaRix
{
    public delegate void CommsTraceDelegate(string strText, int intColour);
    public delegate void CommsStatusDelegate(string msg, byte id);

    /// <summary>
    /// Settings and message outlets shared by every connection, server and discovery in the
    /// library. The program sets them and subscribes to the two events.
    /// </summary>
    public static class CommsCommonSettings
    {
        /// <summary>
        /// How units are reached: discovery and new connections use this type.
        /// </summary>
        public static ConnectorType UnitConnection = ConnectorType.NotSet;

        public static bool DebugWindowShown;

        /// <summary>
        /// Write the comms traces to their log files.
        /// </summary>
        public static bool LogUDPComms;

        /// <summary>
        /// Where UDP discovery queries are sent (units and port servers). On a plant network this
        /// is the subnet's broadcast address; it stays at this machine unless set.
        /// </summary>
        public static string DiscoveryAddress = "127.0.0.1";

        /// <summary>
        /// Folder of the comms trace logs (written when LogUDPComms is set).
        /// </summary>
        public static string CommsFilePath = string.Empty;

        /// <summary>
        /// Index in the program's list of connected units of the unit the screens work on.
        /// </summary>
        public static int ActiveIndex;

        /// <summary>
        /// Collects the text of one poll reply for the debug window (when tracing is enabled).
        /// </summary>
        public static Settings.DebugTraceClass DebugTrace = new Settings.DebugTraceClass();

        // Objects of a unit and codes of the program's requests.
        public const byte SENSOR = 1;
        public const sbyte TOTAL = 3;
        public const int OK = 0;
        public const int NO_CONSTITUENT = 0;
        public const int MAX_CONSTITUENTS = 4;
        /// <summary>
        /// Error code of a reply that gave no usable value (e.g. limits that did not parse).
        /// </summary>
        public const int OUT_OF_RANGE = 2;

        // Supply voltage limits of a sensor: +5 V (VCC), +15 V (VP), -15 V (VN), each 10%.
        public const float VCC_LIMIT_MIN = 4.5f;
        public const float VCC_LIMIT_MAX = 5.5f;
        public const float VP_LIMIT_MIN = 13.5f;
        public const float VP_LIMIT_MAX = 16.5f;
        public const float VN_LIMIT_MIN = -16.5f;
        public const float VN_LIMIT_MAX = -13.5f;

        /// <summary>
        /// Compares two firmware versions ("4.02b", "5.06", "1.04"): positive when A is newer
        /// than B, zero when they are the same, negative when A is older. The number compares
        /// first, then a trailing letter ("4.02b" is newer than "4.02a", which is newer than
        /// "4.02"). A version with no number counts as 0.
        /// </summary>
        public static double A_Minus_B(string A, string B)
        {
            return VersionValue(A) - VersionValue(B);
        }

        private static double VersionValue(string strVersion)
        {
            if (string.IsNullOrEmpty(strVersion)) return 0;
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(strVersion, @"(\d+(?:\.\d+)?)([A-Za-z]?)");
            if (!m.Success) return 0;
            double dblValue = double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            if (m.Groups[2].Value.Length > 0)
                dblValue += (char.ToLowerInvariant(m.Groups[2].Value[0]) - 'a' + 1) * 0.0001;
            return dblValue;
        }

        /// <summary>
        /// Trace text for the debug window, with its colour.
        /// </summary>
        public static event CommsTraceDelegate CommsTraceEvent;

        /// <summary>
        /// Status messages for the status bar, with their id.
        /// </summary>
        public static event CommsStatusDelegate StatusMessageEvent;

        public static bool DebugEventSet
        {
            get { return CommsTraceEvent != null; }
        }

        public static void CollectCommsTrace(string strText, int intColour)
        {
            CommsTraceDelegate handler = CommsTraceEvent;
            if (handler != null) handler(strText, intColour);
        }

        public static void SendStatusMessage(string msg, byte id)
        {
            CommsStatusDelegate handler = StatusMessageEvent;
            if (handler != null) handler(msg, id);
        }
    }
}
