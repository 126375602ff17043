using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Threading;
using weldaRix.ConnectionHandling;
using weldaRix.RequestListHandling;
using weldaRix.ResponseHandling;

namespace weldaRix
{
    /// <summary>
    /// The request queue and dispatcher over one connection to a unit. Requests go out one at a
    /// time in the order queued. When a reply is complete (a text reply ends with a CR) or the
    /// time-out passes, the request leaves the queue and its inner handler runs; the handler reads
    /// the reply with CollectData and reports to its caller with CallbackApp. Then the next
    /// request is sent.
    /// </summary>
    public class CommsAsyncClass
    {
        /// <summary>
        /// Message ids for DisplayStatusMessage.
        /// </summary>
        public enum CommErrors : byte { NoError, MsgErr }

        private const int BufferSize = 4096;
        private const int DefaultTimeoutInterval = 1000;
        /// <summary>
        /// IngnoreTimeout waits this many times ReceiveTimeoutInterval.
        /// </summary>
        private const int SlowReplyFactor = 5;
        private const string NewLineChar = "\r";

        private readonly ConnectorType ConnectionType;
        private readonly ConnectionHandlerTemplate Connection;
        private readonly RequestListHandler RequestList;
        private readonly DraroRio.Logging.CommsLogger CommsTrace;
        private readonly object DispatchLock = new object();
        private WriteRequest ActiveRequest;
        private Timer ReplyTimer;
        private volatile bool IsConnected;

        /// <summary>
        /// The request whose inner handler runs on this thread; CollectData reads it.
        /// </summary>
        [ThreadStatic]
        private static WriteRequest CompletedRequest;

        /// <summary>
        /// The object of the unit connected to; a command for another object is prefixed "$" and
        /// that object's number.
        /// </summary>
        public byte ConnectionObject { get; set; }

        /// <summary>
        /// True waits longer for replies (slow units).
        /// </summary>
        public bool IngnoreTimeout { get; set; }

        /// <summary>
        /// Milliseconds to wait for a reply.
        /// </summary>
        public int ReceiveTimeoutInterval { get; set; }

        /// <summary>
        /// False when the connector type has no connection (NotSet).
        /// </summary>
        public bool ConnectionValid
        {
            get { return Connection != null; }
        }

        public CommsAsyncClass(KeyValuePair<int, string> appVersion, ConnectorType ConnectionType, string LogPath)
        {
            this.ConnectionType = ConnectionType;
            ReceiveTimeoutInterval = DefaultTimeoutInterval;
            RequestList = new RequestListHandler(SendNextRequest);

            ConnectionFactoryArgs conArgs = new ConnectionFactoryArgs(ConnectionType, BufferSize, DataReceived, ConnectionChanged);
            switch (ConnectionType)
            {
                case ConnectorType.Ethernet:
                case ConnectorType.PSRV:
                    Connection = new EthernetClass(conArgs);
                    break;
                case ConnectorType.Serial:
                case ConnectorType.USB:
                    Connection = new SerialClass(conArgs);
                    break;
                case ConnectorType.Demo:
                    Connection = new DemoClass(conArgs);
                    break;
            }

            // The comms log files the Comms Logs screen lists: Comms_<unit>_<dd_MM_yyyy>.txt.
            CommsTrace = new DraroRio.Logging.CommsLogger(LogPath, "Comms") { Filename = ConnectionType.ToString() };
            CommsTrace.MessageEvent += (s, e) => DisplayStatusMessage(0, e.Message, (byte)CommErrors.MsgErr, false);
        }

        #region Connection

        /// <summary>
        /// Opens the connection as commInit says (a port left open is closed first). Unless
        /// IgnoreUnavailable, a failure is reported; with RequireServer it throws.
        /// </summary>
        public bool Connect(CommsInitialiserArgs commInit)
        {
            if (Connection == null) return false;
            IsConnected = false;
            Connection.Disconnect(false, "Connect");

            ConnectionAttemptInfo info = Connection.Connect(commInit);
            IsConnected = info.Success;
            if (info.Success)
            {
                if (!string.IsNullOrEmpty(commInit.Description)) CommsTrace.Filename = commInit.Description;
                DisplayDebugString(commInit.InterfaceID, info.Description, info.Message, 1);
            }
            else
            {
                if (!commInit.IgnoreUnavailable) DisplayStatusMessage(commInit.InterfaceID, info.Message, (byte)CommErrors.MsgErr);
                if (commInit.RequireServer) throw new InvalidOperationException(info.Message);
            }
            return IsConnected;
        }

        public bool ConnectSerial(int InterfaceID, string PortName, int BaudRate, bool IgnoreUnavailable = false, bool Poll = false, bool RequireServer = false)
        {
            CommsInitialiserArgs commInit = new CommsInitialiserArgs();
            commInit.CommsType = ConnectionType;
            commInit.InterfaceID = InterfaceID;
            commInit.PortName = PortName;
            commInit.BaudRate = BaudRate;
            commInit.Description = PortName;
            commInit.IgnoreUnavailable = IgnoreUnavailable;
            commInit.Poll = Poll;
            commInit.RequireServer = RequireServer;
            return Connect(commInit);
        }

        public bool ConnectEthernet(int InterfaceID, int PortNumber, string IpAddress, string Description, bool IgnoreUnavailable = false, bool RequireServer = false)
        {
            CommsInitialiserArgs commInit = new CommsInitialiserArgs();
            commInit.CommsType = ConnectionType;
            commInit.InterfaceID = InterfaceID;
            commInit.PortNumber = PortNumber;
            commInit.IpAddress = IpAddress;
            commInit.Description = Description;
            commInit.IgnoreUnavailable = IgnoreUnavailable;
            commInit.RequireServer = RequireServer;
            return Connect(commInit);
        }

        public bool Connected(int InterfaceID)
        {
            return IsConnected;
        }

        public void Disconnect(int InterfaceID, bool blFireDisconnectEvent = true, string Caller = "")
        {
            IsConnected = false;
            if (Connection != null) Connection.Disconnect(blFireDisconnectEvent, Caller);
            if (CommsCommonSettings.LogUDPComms) CommsTrace.CompleteLog();
        }

        /// <summary>
        /// Disconnect for use inside a reply handler; requests still queued stay queued.
        /// </summary>
        public void DisconnectRequest(int InterfaceID, bool blFireDisconnectEvent = true)
        {
            Disconnect(InterfaceID, blFireDisconnectEvent, "DisconnectRequest");
        }

        private void ConnectionChanged(ConnectionChangedArgs connInfo)
        {
            if (connInfo.IsClosed) IsConnected = false;
            DisplayDebugString(connInfo.InterfaceID, connInfo.CommsType.ToString(), CommFun.Translate("Offline") + " " + connInfo.Message, 1);
        }

        #endregion Connection

        #region Requests

        /// <summary>
        /// Details of the caller, handed back to it by CallbackApp when its request is done.
        /// </summary>
        public CallDetails CallBacks(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false, object DataStructure = null, RecProcess StatusUpdate = null)
        {
            CallDetails cd = new CallDetails();
            cd.frmSender = obj;
            cd.delMethod = outCall;
            cd.delCounter = intCount;
            cd.DisplayConfirm = confirmCommand;
            cd.DataStructure = DataStructure;
            cd.StatusUpdate = StatusUpdate;
            return cd;
        }

        /// <summary>
        /// Calls the caller's method with its count, error code and response; on the caller's
        /// thread when the caller is a form.
        /// </summary>
        public void CallbackApp(CallDetails cdLoc)
        {
            if (cdLoc == null || cdLoc.delMethod == null) return;
            ISynchronizeInvoke target = cdLoc.frmSender as ISynchronizeInvoke;
            if (target != null && target.InvokeRequired)
            {
                target.BeginInvoke(cdLoc.delMethod, new object[] { cdLoc.delCounter, cdLoc.ErrorCode, cdLoc.Response });
            }
            else
            {
                cdLoc.delMethod(cdLoc.delCounter, cdLoc.ErrorCode, cdLoc.Response);
            }
        }

        /// <summary>
        /// Queues a text command ("$" and the object first when it is not ConnectionObject, "#" and
        /// the RS485 address first when one is given, CR last). Its reply goes to innerHand with
        /// innerCount. bytEncoding 1 is ASCII, any other value UTF-8.
        /// </summary>
        public bool ReadStr(int InterfaceID, byte DestinationObject, object Sender, string Cmd, RecProcess innerHand, int innerCount, CallDetails cd = null, sbyte RS485_ID = -1, byte bytEncoding = 1)
        {
            if (string.IsNullOrEmpty(Cmd))
            {
                DisplayStatusMessage(InterfaceID, CommFun.Translate("Command request empty"), (byte)CommErrors.MsgErr);
                return false;
            }
            string strMessage = Cmd;
            if (DestinationObject != ConnectionObject) strMessage = "$" + DestinationObject + strMessage;
            if (RS485_ID >= 0) strMessage = "#" + RS485_ID + strMessage;

            Encoding encoding = bytEncoding == 1 ? Encoding.ASCII : Encoding.UTF8;
            byte[] bytMessage = encoding.GetBytes(strMessage + NewLineChar);
            WriteRequest wr = new WriteRequest();
            wr.Command = new BinaryCommandArgs(bytMessage, InterfaceID, innerHand, innerCount, cd, ReturnType.AscString, strMessage);
            wr.RequestType = CommCmds.Read;
            wr.RequestInstance = InterfaceID;
            wr.wrOuter = cd;
            wr.wrEncoding = encoding;
            RequestList.AddRequest(wr);
            return true;
        }

        /// <summary>
        /// Queues a binary message (built by the caller, checksum included). The reply is complete
        /// when it holds the length its header gives (RawBinaryResponse.MessageLength); a handler
        /// reads it with CollectData into a byte[].
        /// </summary>
        public bool ReadBin(int InterfaceID, byte DestinationObject, object Sender, byte[] Message, ReturnType RetType, string DisplayCmd, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            WriteRequest wr = new WriteRequest();
            wr.Command = new BinaryCommandArgs(Message, InterfaceID, innerHand, innerCount, cd, RetType, DisplayCmd);
            wr.RequestType = CommCmds.Read;
            wr.RequestInstance = InterfaceID;
            wr.wrOuter = cd;
            RequestList.AddRequest(wr);
            return true;
        }

        /// <summary>
        /// Queues a request that sends nothing and waits for more text from the unit (a unit that
        /// answers a command in several messages).
        /// </summary>
        public bool Listen(int InterfaceID, object Sender, RecProcess innerHand, int innerCount, CallDetails cd = null)
        {
            WriteRequest wr = new WriteRequest();
            wr.Command = new BinaryCommandArgs(new byte[0], InterfaceID, innerHand, innerCount, cd, ReturnType.AscString, "(listen)");
            wr.RequestType = CommCmds.Read;
            wr.RequestInstance = InterfaceID;
            wr.wrOuter = cd;
            RequestList.AddRequest(wr);
            return true;
        }

        /// <summary>
        /// Inside a reply handler: copies the caller's details into cd and the reply into tData
        /// (text, or converted to T, or the raw bytes for byte[]). Returns the reply's length, or
        /// -1 when the request failed or the reply does not convert.
        /// </summary>
        public int CollectData<T>(ref T tData, CallDetails cd = null)
        {
            WriteRequest wr = CompletedRequest;
            if (wr == null) return -1;
            if (cd != null && wr.wrOuter != null) CopyCallDetails(wr.wrOuter, cd);
            if (wr.wrErrCode != CommError.NO_ERROR) return -1;

            string strReply = ReplyText(wr);
            try
            {
                object value;
                if (typeof(T) == typeof(string)) value = strReply;
                else if (typeof(T) == typeof(byte[])) value = wr.wrReply.ToArray();
                else value = Convert.ChangeType(strReply.Trim(), typeof(T), CultureInfo.InvariantCulture);
                tData = (T)value;
            }
            catch (Exception)
            {
                DisplayStatusMessage(wr.RequestInstance, CommFun.Translate("Type mismatch") + ": " + wr.Command.AsciiDisplayCmd + " " + strReply + " (" + typeof(T).Name + ")", (byte)CommErrors.MsgErr);
                return -1;
            }
            return wr.wrReply.Count;
        }

        /// <summary>
        /// Puts ReceiveTimeoutInterval back to its default.
        /// </summary>
        public void ResetTimeout()
        {
            ReceiveTimeoutInterval = DefaultTimeoutInterval;
        }

        /// <summary>
        /// Sends the head of the queue unless a request is already on its way.
        /// </summary>
        private void SendNextRequest(string strSender)
        {
            WriteRequest wr;
            lock (DispatchLock)
            {
                if (ActiveRequest != null || RequestList.RequestItems() == 0) return;
                wr = RequestList.ReadRequest();
                ActiveRequest = wr;
                RequestList.LogRequestAttempt();
                RequestList.TimeStampRequest(true);
                int intTimeout = IngnoreTimeout ? ReceiveTimeoutInterval * SlowReplyFactor : ReceiveTimeoutInterval;
                ReplyTimer = new Timer(ReplyTimedOut, wr, intTimeout, Timeout.Infinite);
            }

            DisplayDebugString(wr.RequestInstance, "Tx", wr.Command.AsciiDisplayCmd, 2);
            string strError = CommFun.Translate("Offline");
            if (IsConnected)
            {
                try
                {
                    // A listen request sends nothing and only waits for the unit.
                    if (wr.Command.LengthBytes == 0)
                    {
                        Connection.BeginReceive(wr.RequestInstance);
                        return;
                    }
                    ConnectionAttemptInfo sent = Connection.Send(wr.Command.SendBytes, 0, wr.Command.LengthBytes, wr.RequestInstance);
                    if (sent.Success) return;
                    strError = sent.Message;
                }
                catch (Exception ex)
                {
                    strError = ex.Message;
                }
            }
            CompleteRequest(wr, CommError.RECEIVE_TIMEOUT, strError);
        }

        private void DataReceived(DataReceivedArgs dataRec)
        {
            WriteRequest wr;
            bool blComplete;
            lock (DispatchLock)
            {
                wr = ActiveRequest;
                if (wr == null) return;
                if (dataRec.ErrorMessage.Length == 0 && dataRec.Data != null) wr.wrReply.AddRange(dataRec.Data);
                blComplete = ReplyComplete(wr);
            }

            if (dataRec.ErrorMessage.Length > 0)
            {
                CompleteRequest(wr, CommError.RECEIVE_TIMEOUT, dataRec.ErrorMessage);
            }
            else if (blComplete)
            {
                CompleteRequest(wr, CommError.NO_ERROR, string.Empty);
            }
            else
            {
                Connection.BeginReceive(wr.RequestInstance);
            }
        }

        private void ReplyTimedOut(object state)
        {
            CompleteRequest((WriteRequest)state, CommError.RECEIVE_TIMEOUT, CommFun.Translate("Data Receive time-out"));
        }

        /// <summary>
        /// Ends the request once (reply or time-out, whichever is first), runs its handler and
        /// sends the next one.
        /// </summary>
        private void CompleteRequest(WriteRequest wr, int intErrCode, string strError)
        {
            lock (DispatchLock)
            {
                if (ActiveRequest != wr) return;
                ActiveRequest = null;
                if (ReplyTimer != null) ReplyTimer.Dispose();
                ReplyTimer = null;
                RequestList.TimeStampRequest(false);
                if (intErrCode != CommError.NO_ERROR) RequestList.SetRequestError(intErrCode);
                wr.wrErrCode = intErrCode;
                RequestList.RemoveRequest();
            }

            string strReply = ReplyText(wr);
            if (intErrCode == CommError.NO_ERROR)
            {
                DisplayDebugString(wr.RequestInstance, "Rx", strReply, 0);
            }
            else
            {
                DisplayStatusMessage(wr.RequestInstance, wr.Command.AsciiDisplayCmd + ": " + strError, (byte)CommErrors.MsgErr);
            }

            WriteRequest previous = CompletedRequest;
            CompletedRequest = wr;
            try
            {
                RecProcess handler = wr.Command.InnerHand;
                if (handler != null) handler(wr.Command.InnerCount, intErrCode, intErrCode == CommError.NO_ERROR ? strReply : null);
            }
            catch (Exception ex)
            {
                DisplayStatusMessage(wr.RequestInstance, wr.Command.AsciiDisplayCmd + ": " + ex.Message, (byte)CommErrors.MsgErr);
            }
            finally
            {
                CompletedRequest = previous;
            }
            SendNextRequest("Reply");
        }

        /// <summary>
        /// A text reply is complete at its CR; a binary reply when it holds the frame length its
        /// header gives (byte 3 zero, bytes 1-2 the length).
        /// </summary>
        private static bool ReplyComplete(WriteRequest wr)
        {
            List<byte> reply = wr.wrReply;
            if (reply.Count == 0) return false;
            if (!wr.Command.RetType.ToString().StartsWith("Bin"))
                return reply[reply.Count - 1] == CommDEF.AsciiCR;
            if (reply.Count < 4 || reply[3] != 0x00) return false;
            return reply.Count >= ((reply[1] << 8) | reply[2]);
        }

        private static string ReplyText(WriteRequest wr)
        {
            return wr.wrEncoding.GetString(wr.wrReply.ToArray()).TrimEnd('\r', '\n');
        }

        private static void CopyCallDetails(CallDetails source, CallDetails target)
        {
            target.frmSender = source.frmSender;
            target.delMethod = source.delMethod;
            target.delCounter = source.delCounter;
            target.ErrorCode = source.ErrorCode;
            target.ErrorResponse = source.ErrorResponse;
            target.DisplayConfirm = source.DisplayConfirm;
            target.DataStructure = source.DataStructure;
            target.Response = source.Response;
            target.StatusUpdate = source.StatusUpdate;
            target.Parent = source.Parent;
        }

        #endregion Requests

        #region Messages

        /// <summary>
        /// A status message for the program's status bar, also traced when DispDebug.
        /// </summary>
        public void DisplayStatusMessage(int InterfaceID, string msg, byte id, bool DispDebug = true, bool writeToFile = true)
        {
            CommsCommonSettings.SendStatusMessage(msg, id);
            if (DispDebug) DisplayDebugString(InterfaceID, "Status", msg, 7, writeToFile);
        }

        /// <summary>
        /// Traces to the debug window and, when comms logging is on, to the comms log.
        /// Colours: Tx = 2, Rx = 0, other = 1, status = 7.
        /// </summary>
        private void DisplayDebugString(int InterfaceID, string strType, string strDisplay, byte bytTextColour = 2, bool WriteToFile = true)
        {
            if (!CommsCommonSettings.DebugEventSet && !CommsCommonSettings.LogUDPComms) return;
            string strId = "\r\r" + DateTime.Now.ToString("hh:mm:ss.fff") + "(" + InterfaceID + "):" + strType + ":";
            if (CommsCommonSettings.DebugEventSet)
            {
                CommsCommonSettings.CollectCommsTrace(strId + strDisplay + NewLineChar, bytTextColour);
            }
            if (CommsCommonSettings.LogUDPComms && WriteToFile)
            {
                CommsTrace.Record(strId + NewLineChar + ":" + strDisplay);
            }
        }

        #endregion Messages
    }
}
