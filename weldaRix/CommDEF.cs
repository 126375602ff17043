namespace weldaRix
{
    /// <summary>
    /// Definitions shared by the connections and servers: message framing, connection error codes
    /// and the TCP port range the port server hands out.
    /// </summary>
    public static class CommDEF
    {
        /// <summary>
        /// Ends every text message and text reply.
        /// </summary>
        public const byte AsciiCR = 13;

        /// <summary>
        /// The TCP port a unit serves its commands on; the port server keeps it out of its pool.
        /// </summary>
        public const int UnitTcpPort = 10001;

        /// <summary>
        /// Kind of a message: text ends with a CR, binary carries a checksum in its last byte.
        /// </summary>
        public enum DataType { NotSet, Ascii, Binary }

        public enum ConnectionErrors { None, Timeout }

        /// <summary>
        /// First and last TCP port (both included) the port server may listen on.
        /// </summary>
        public class TCPrange
        {
            public int TcpStart;
            public int TcpEnd;

            public TCPrange(int tcpStart, int tcpEnd)
            {
                TcpStart = tcpStart;
                TcpEnd = tcpEnd;
            }
        }
    }

    /// <summary>
    /// Message ids of the port server's status and trace messages.
    /// </summary>
    public enum VALRIVIA_Identifier : byte { VALRIVIA_ERR_UI, VALRIVIA_MODBUS_SERVER, VALRIVIA_DISP_DEBUG }

    /// <summary>
    /// The connection object of a unit: USBdev is a measurement unit polled with "SD?".
    /// </summary>
    public enum DeviceType : byte { USBdev }

    /// <summary>
    /// What a queued request does: a command with a reply, or a poll.
    /// </summary>
    public enum CommCmds { Read, Poll }
}
