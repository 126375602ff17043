namespace AutoDiscover
{
    /// <summary>
    /// Advanced settings for low level Comms Discovery
    /// </summary>
    public class CommUnitDiscoverArgs
    {
        /// <summary>
        /// Ethernet/UDP Discovery Advanced Settings (PollTimeoutMicroSeconds)
        ///
        /// Timeout used in all LAN segments, timings in microSeconds [1 microsecond == 1 millionth of a Second].
        /// Ethernet units should be addressable in well under 2 Seconds, longer times may be needed for the servers, as they use blocking reads.
        /// USB Timings must be greater than Ethernet timings due to operating system drive powerup times.
        /// </summary>
        public int PollTimeoutMicroSeconds { get; set; }
        /// <summary>
        /// WakeUp Timeout [For Powering units up from standby] (WakeDelayMillSeconds)
        /// </summary>
        public int WakeDelayMillSeconds { get; set; }
        /// <summary>
        /// Identifies the instance of the application if its clustered/multi threaded. Used for debugging comms.
        /// </summary>
        public int ApplicationInstanceID { get; set; }
        /// <summary>
        /// Serial port and baud rate of the RS485 (multi-drop) discovery.
        /// </summary>
        public string SerialCommPort { get; set; }
        public int BaudRate { get; set; }
        public string LogPath { get; set; }
        /// <summary>
        /// Supplies the demo units when the connection is Demo.
        /// </summary>
        public DemoListDelegate DemoListDel { get; set; }

        public CommUnitDiscoverArgs(int applicationInstanceID, string serialCommPort, string logPath, int baudRate,
            int pollTimeoutMicroSeconds = 2000000, int wakeDelayMillSeconds = 500, DemoListDelegate demoListDel = null)
        {
            ApplicationInstanceID = applicationInstanceID;
            SerialCommPort = serialCommPort;
            LogPath = logPath;
            BaudRate = baudRate;
            PollTimeoutMicroSeconds = pollTimeoutMicroSeconds;
            WakeDelayMillSeconds = wakeDelayMillSeconds;
            DemoListDel = demoListDel;
        }
    }
}
