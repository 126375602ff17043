/*
 * Bundles TCPDataHandler's constructor inputs: the socket, the connection object byte that selects
 * USB or sensor polling, and the version, id and path used for its trace log.
 */
using System.Collections.Generic;
using System.Net.Sockets;

namespace weldaRix
{
    public class TCPDataHandlerArgs
    {
        public Socket Skt;
        public byte ConObj;
        public KeyValuePair<int, string> AppVersion;
        public int Id;
        public string LogPath;

        public TCPDataHandlerArgs(KeyValuePair<int, string> appVersion, Socket skt, byte conObj, int id, string LogPath)
        {
            Skt = skt;
            ConObj = conObj;
            AppVersion = appVersion;
            Id = id;
            this.LogPath = LogPath;
        }
    }
}
