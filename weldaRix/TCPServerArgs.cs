using System.Collections.Generic;

namespace weldaRix
{
    /// <summary>
    /// Constructor inputs for TCP_Server. ConObj picks its clients' poll mode (see
    /// TCPDataHandlerArgs); DataReceived gets every message that is not a poll.
    /// </summary>
    public class TCPServerArgs
    {
        public KeyValuePair<int, string> AppVersion;
        public string ServerID;
        public byte ConObj;
        public DataRecievedDelegate DataReceived;
        public string LogPath;

        public TCPServerArgs(KeyValuePair<int, string> appVersion, string serverID, byte conObj, DataRecievedDelegate dataReceived, string LogPath)
        {
            AppVersion = appVersion;
            ServerID = serverID;
            ConObj = conObj;
            DataReceived = dataReceived;
            this.LogPath = LogPath;
        }
    }
}
