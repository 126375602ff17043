using System;
using System.Collections.Generic;
using System.Text;

namespace weldaRix.RequestListHandling
{
    /// <summary>
    /// One entry of the request queue: the command to send, the caller's call details and what
    /// happened to it (attempts, times, error code and the reply gathered so far).
    /// </summary>
    public class WriteRequest
    {
        public BinaryCommandArgs Command;
        public CommCmds RequestType;
        public int RequestInstance;
        public CallDetails wrOuter;
        /// <summary>
        /// 0 (CommError.NO_ERROR) or the error the request ended with.
        /// </summary>
        public int wrErrCode;
        public Encoding wrEncoding = Encoding.ASCII;
        public List<byte> wrReply = new List<byte>();
        public byte Attempts;
        public DateTime TimeSent;
        public DateTime TimeResponded;
    }
}
