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
