/*
 * Runs a TCP server that accepts clients, gives each one a TCPDataHandler keyed by a rising client
 * number, and keeps an asynchronous receive posted on every client socket. OnDataReceived gathers
 * each client's chunks in that handler's SummingBuffer until a message is complete. A message ends
 * with a carriage return for text, or with a trailing checksum for binary. ResponseOrPassthrough
 * then answers poll requests with the handler's poll image and hands every other message to the
 * UpdateDataReceived delegate. Pollinterface fans poll data out to every handler subscribed
 * through PollReceivedEvent. CreateListeningSocket must be called after construction to start
 * accepting.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using RowLogging;

namespace weldaRix
{
    public class TCP_Server
    {
        /// <summary>
        /// Guards changes to the PollReceivedEvent subscription list, because adding or removing a
        /// delegate is not atomic.
        /// </summary>
        private object SocketListLock = new object();
        /// <summary>
        /// Appended to each line sent to the debug trace collector.
        /// </summary>
        private string NewLineChar = "\r";
        /// <summary>
        /// Only ever incremented, so a client number is not reused while the server lives; it
        /// serves as both the SocketList key and the handler's client number.
        /// </summary>
        private int m_clientCount = 0;
        private KeyValuePair<int, string> AppVersion;
        private TCPServerArgs TCPArgs;
        public string ServerID;
        public ConcurrentDictionary<int, TCPDataHandler> SocketList;
        /// <summary>
        /// Byte taken from tsArgs.ConObj and passed to each handler's args, and as text to the log
        /// file args.
        /// </summary>
        private Byte ConnectionObject;
        /// <summary>
        /// Receives every complete message that is not a poll request, tagged with its client
        /// number and ServerID.
        /// </summary>
        public DataRecievedDelegate UpdateDataReceived = null;
        /// <summary>
        /// Multicast holding the PollDataRecieved method of each connected handler; it is invoked
        /// through Pollinterface.
        /// </summary>
        public PollReadDelegate PollReceivedEvent = null;
        private Socket ListeningSocket;                         // Server socket
        private object ReceivedLock = new object();
        /// <summary>
        /// Created once on the first WaitForData call, then shared by the receives of all clients.
        /// </summary>
        public AsyncCallback pfnWorkerCallBack;
        private LogFileHandler CommsTrace;
        /// <summary>
        /// Log messages raised by the log handler are routed back through DisplayStatusEvent, so
        /// they pass the same display and logging filters as the server's own messages.
        /// </summary>
        public TCP_Server(TCPServerArgs tsArgs)
        {
            TCPArgs = tsArgs;
            AppVersion = tsArgs.AppVersion;
            UpdateDataReceived = tsArgs.DataReceived;
            SocketList = new ConcurrentDictionary<int, TCPDataHandler>();
            ServerID = tsArgs.ServerID;
            ConnectionObject = tsArgs.ConObj;
            LogFileHandlerArgs lfArgs = new LogFileHandlerArgs(AppVersion, tsArgs.LogPath, "TCP_SERVER_LOG", ServerID.ToString(), ConnectionObject.ToString(),0);
            CommsTrace = new LogFileHandler(lfArgs);
            CommsTrace.DisplayMessageEvent += new DisplayLogMessageDelegate(DisplayStatusEvent);
            DisplayStatusMessage(0, "Server Created", 1);
        }
        public void CreateListeningSocket(int port)
        {
            // Create the listening socket
            ListeningSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Binds to all IPv4 interfaces; Bind throws a SocketException if the port is already
            // in use.
            IPEndPoint ipLocal = new IPEndPoint(IPAddress.Any, port);
            ListeningSocket.Bind(ipLocal);
            
            // Start listening
            ListeningSocket.Listen(4);

            // Create the call back for any client connections
            ListeningSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
            // The first BeginAccept starts the accept loop, and OnClientConnect re-arms it after
            // each connection.
            DisplayStatusMessage(0, "Listening on " + port, 1);
        }

        /// <summary>
        /// This is the call back function, which will be invoked when a client is connected
        /// </summary>
        /// <param name="asyn"></param>

        public void OnClientConnect(IAsyncResult asyn)
        {
            try
            {
                // Here we complete/end the BeginAccept() asynchronous call
                // by calling EndAccept() - which returns the reference to
                // a new Socket object
                System.Net.Sockets.Socket clientSocket = ListeningSocket.EndAccept(asyn);
                // The new count becomes this client's number, both in the handler args and as the
                // SocketList key.
                Interlocked.Increment(ref m_clientCount);
                // Each client gets its own handler and log, identified by the client number.
                TCPDataHandlerArgs dargs = new TCPDataHandlerArgs(AppVersion, clientSocket, ConnectionObject, m_clientCount, TCPArgs.LogPath);
                TCPDataHandler dataHandler = new TCPDataHandler(dargs);

                // Every handler added to the list is subscribed to poll events.
                // The accept loop is re-armed whether or not TryAdd succeeds, and after a socket error.
                if (this.SocketList.TryAdd(m_clientCount, dataHandler))
                {
                    lock (SocketListLock)
                    {
                        this.PollReceivedEvent += new PollReadDelegate(dataHandler.PollDataRecieved);
                    }
                    DisplayStatusMessage(0, "Added connection " + m_clientCount, 1);
                    WaitForData(clientSocket, m_clientCount);
                }

                // Since the main Socket is now free, it can go back and wait for
                // other clients who are attempting to connect
                ListeningSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException soex)
            {
                // A socket error on accept is logged and the accept is re-armed once; if re-arming
                // also fails, no further connections are accepted.
                DisplayStatusMessage(0, "OnClientConnect: " + soex.Message, 1);
                try
                {
                    ListeningSocket.BeginAccept(new AsyncCallback(OnClientConnect), null);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                }
            }
        }

        // Start waiting for data from the client
        public void WaitForData(System.Net.Sockets.Socket soc, int clientNumber)
        {
            // An ObjectDisposedException is not caught here, so it reaches the caller, and both
            // callers handle it.
            try
            {
                if (pfnWorkerCallBack == null)
                {
                    // Specify the call back function which is to be 
                    // invoked when there is any write activity by the connected client
                    pfnWorkerCallBack = new AsyncCallback(OnDataReceived);
                }
                // Each receive gets a fresh packet with its own 1024-byte buffer; passing it as
                // the async state tells OnDataReceived which socket and client the bytes belong
                // to.
                SocketPacket theSocPkt = new SocketPacket(soc, clientNumber);
                IAsyncResult resBeginRecieve;
                resBeginRecieve = soc.BeginReceive(theSocPkt.dataBuffer, 0, theSocPkt.dataBuffer.Length,
                                                        SocketFlags.None,
                                                        pfnWorkerCallBack, 
                                                        theSocPkt);
            }
            catch (SocketException soex)
            {
                // After a socket error no receive is posted, so this client's socket is no longer
                // read.
                DisplayStatusMessage(0, "WaitForData: " + soex.Message, 1);
            }
        }
        public void OnDataReceived(IAsyncResult asyn)
        {
            SocketPacket theSockId = (SocketPacket)asyn.AsyncState;

            try
            {
                // Serialises completions from all clients; each client gathers its own message
                // in its handler's SummingBuffer, SummingBufferIndex and DataType.
                lock (ReceivedLock)
                {
                    // A count of zero means the peer closed the connection in an orderly way,
                    // which leads to the removal in the else branch.
                    int iRx = theSockId.m_currentSocket.EndReceive(asyn);
                    int clntNo = theSockId.m_clientNumber;
                    if (iRx > 0)
                    {
                        TCPDataHandler Client = SocketList[clntNo];
                        string s = ByteArrayToString(theSockId.dataBuffer, iRx);
                        DisplayStatusMessage(0, "Received " + s, 1);
                        // Only the first chunk of a new message decides its type. A first byte
                        // below 16 gives Binary, so 0x02 does; any other first byte gives Ascii,
                        // so 'R' (0x52) does.
                        if(Client.DataType == CommDEF.DataType.NotSet)
                        {
                            Array.Clear(Client.SummingBuffer, 0, Client.SummingBuffer.Length);
                            Client.SummingBufferIndex = 0;
                            if (theSockId.dataBuffer[0] < 16)
                            {
                                Client.DataType = CommDEF.DataType.Binary;
                            }
                            else
                            {
                                Client.DataType = CommDEF.DataType.Ascii;
                            }
                        }
 
                        // Example: with SummingBufferIndex at 1000 in a 1024-byte SummingBuffer, a
                        // 30-byte chunk exceeds the 24 bytes free, so the whole partial message is
                        // thrown away.
                        if (iRx > Client.SummingBuffer.Length - Client.SummingBufferIndex)
                        {
                            // Message does not fit in the accumulation array, discard it
                            DisplayStatusMessage(0, "Message too long, discarded", 1);
                            Array.Clear(Client.SummingBuffer, 0, Client.SummingBuffer.Length);
                            Client.SummingBufferIndex = 0;
                            // Resetting the type makes the next chunk start a new message and
                            // detect its type again.
                            Client.DataType = CommDEF.DataType.NotSet;
                        }
                        else
                        {
                            // Copy the received array to the accumulation array
                            System.Buffer.BlockCopy(theSockId.dataBuffer, 0, Client.SummingBuffer, Client.SummingBufferIndex, iRx);
                            // SummingBufferIndex is now the count of valid bytes gathered, and
                            // GotAllData reads the last byte at SummingBufferIndex - 1.
                            Client.SummingBufferIndex += iRx;

                            // Keep on reading till we've got all the bytes
                            if (GotAllData(Client) == true)
                            {
                                // The whole gathered buffer is logged and dispatched, so a message
                                // split across receives reaches ResponseOrPassthrough complete.
                                theSockId.dataBuffer = GetValidBytes(Client.SummingBuffer, Client.SummingBufferIndex);
                                string st = ByteArrayToString(theSockId.dataBuffer, Client.SummingBufferIndex);
                                DisplayStatusMessage(0, "Receive Complete " + st, 1);
                                ResponseOrPassthrough(theSockId, Client.SummingBufferIndex, Client.DataType);
                                // Only the type is reset here; SummingBuffer and
                                // SummingBufferIndex are cleared when the first chunk of the next
                                // message arrives.
                                Client.DataType = CommDEF.DataType.NotSet;
                            }
                        }
                        // Another receive is posted after every non-empty chunk, whether the
                        // message was completed, left partial or discarded.
                        WaitForData(theSockId.m_currentSocket, theSockId.m_clientNumber);
                    }
                    else
                    {
                        RemoveConnection(clntNo);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // The socket was closed, for example by RemoveConnection or Close; a repeated
                // removal does nothing, because TryRemove fails once the entry is gone.
                System.Diagnostics.Debugger.Log(0, "1", "\nOnDataReceived: Socket has been closed\n");
                RemoveConnection(theSockId.m_clientNumber);
            }
            catch (SocketException soex)
            {
                // 10054 is the Winsock connection-reset error; other socket errors are only
                // logged, and no new receive is posted for that client.
                if (soex.ErrorCode == 10054)
                {
                    //  The client has gone
                    RemoveConnection(theSockId.m_clientNumber);
                }
                else
                {
                    DisplayStatusMessage(0, "OnDataReceived: " + soex.Message, 1);
                }
            }
        }

        /// <summary>
        /// length is the count of gathered bytes, and only that prefix of packet.dataBuffer is
        /// treated as the message.
        /// </summary>
        private void ResponseOrPassthrough(SocketPacket packet, int length, CommDEF.DataType datatype)
        {
            TCPDataHandler dataHandler = SocketList[packet.m_clientNumber];

            // process as poll request if that's what it is
            byte[] data = GetValidBytes(packet.dataBuffer, length);
            // The handler decides what counts as a poll request; its reply is sent synchronously
            // on the same socket that sent the request.
            if (dataHandler.IsPollRequest(data))
            {
                try
                {
                    // get the latest image
                    byte[] img = dataHandler.GetPollImage();
                    Socket soc = packet.m_currentSocket;
                    // Send back to originating SDC server clients
                    if (SocketConnected(soc))
                    {
                        soc.Send(img);
                        string s = ByteArrayToString(img, img.Length);
                        {
                            DisplayStatusMessage(0, "Sending Poll Image " + s, 1);
                        }
                    }
                }
                catch
                {
                    // Any failure while getting or sending the image lands here; the connection
                    // itself stays in SocketList.
                    DisplayStatusMessage(0, "Client " + packet.m_clientNumber.ToString() + " closed", 1);
                }
            }
            else
            {
                // pass down other requests, such as write
                if (UpdateDataReceived != null)
                {
                    string s = ByteArrayToString(data, length);
                    DisplayStatusMessage(0, "TCP Server: Passing through command " + s, 1);
                    // The caller can answer later through SendMsgToClient, using the client number
                    // passed here; when no delegate is set, the message is dropped.
                    UpdateDataReceived(data, length, packet.m_clientNumber, this.ServerID, datatype);
                }
            }
        }

        /// <summary>
        /// Returns a new array holding the first noBytes bytes; Buffer.BlockCopy throws if noBytes
        /// is larger than the source.
        /// </summary>
        private byte[] GetValidBytes(byte[] bytSource, int noBytes)
        {
            byte[] bytDest = new byte[noBytes];
            System.Buffer.BlockCopy(bytSource, 0, bytDest, 0, noBytes);
            return bytDest;
        }

        private bool GotAllData(TCPDataHandler Client)
        {
            // last byte is a CR so we've got everything
            if(Client.DataType == CommDEF.DataType.Ascii)
            {
                // SummingBufferIndex is at least 1 here, because OnDataReceived only calls this
                // after appending a non-empty chunk.
                return Client.SummingBuffer[Client.SummingBufferIndex - 1] == CommDEF.AsciiCR;
            }
            else
            {
                // Binary messages shorter than 4 bytes are never treated as complete, however
                // their bytes add up.
                if (Client.SummingBufferIndex < 4)
                {
                    return false;
                }
                return CompareTheChecksum(Client.SummingBuffer, (ushort)Client.SummingBufferIndex);
            }
        }

        /// <summary>
        /// Adds every byte except the last into a byte, so the sum wraps modulo 256, then compares
        /// it with the last byte. Example: FF 02 03 04 sums to 0x104, which wraps to 0x04 and
        /// matches.
        /// </summary>
        private bool CompareTheChecksum(byte[] bytBuffer, ushort Cnt)
        {
            Byte checksum = 0;
            string sWork = string.Empty;

            // 1 byte checksum on end
            for (int i = 0; i < Cnt - 1; i++)
            {
                checksum += bytBuffer[i];
                sWork = sWork + bytBuffer[i].ToString("X2") + " ";
            }
            return (checksum == bytBuffer[Cnt - 1]);
        }

        private UInt16 GetMessageLength(byte[] bytBuffer)
        {
            UInt16 l = bytBuffer[1];
            l <<= 8;
            l |= bytBuffer[2];
            return l;
        }
        /// <summary>
        /// Only the caller whose TryRemove succeeds unsubscribes and closes the handler, so racing
        /// removals of the same client are harmless.
        /// </summary>
        private void RemoveConnection(int clientNo)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            TCPDataHandler dataHandler = null;
            if (SocketList.TryRemove(clientNo, out dataHandler))
            {
                lock (SocketListLock)
                {
                    // A new delegate with the same target and method compares equal, so this
                    // removes the one added in OnClientConnect.
                    this.PollReceivedEvent -= new PollReadDelegate(dataHandler.PollDataRecieved);
                }
                dataHandler.Close();
                SocketClose(dataHandler.wSocket);
            }
        }
        /// <summary>
        /// Client sockets are closed before the listener and the log is completed last; SocketList
        /// itself is not cleared here.
        /// </summary>
        public void Close()
        {
            foreach (KeyValuePair<int, TCPDataHandler> handler in SocketList)
            {
                SocketClose(handler.Value.wSocket);
            }
            SocketClose(ListeningSocket);
            CommsTrace.CompleteLog();
        }

        /// <summary>
        /// Throws KeyNotFoundException if the client has already been removed; the send is
        /// synchronous on the caller's thread.
        /// </summary>
        public void SendMsgToClient(byte[] byData, int clientNumber)
        {
            // Send to target
            TCPDataHandler dataHandled = SocketList[clientNumber];
            dataHandled.wSocket.Send(byData);
        }

        /// <summary>
        /// Same closing as Close but with the listener first, and the log is left open.
        /// </summary>
        public void CloseSockets()
        {
            SocketClose(ListeningSocket);
            foreach (KeyValuePair<int, TCPDataHandler> handler in SocketList)
            {
                SocketClose(handler.Value.wSocket);
            }
        }
        private void SocketClose(System.Net.Sockets.Socket skt)
        {
            if (skt != null)
            {
                // Shutdown is attempted only on a connected socket; Close runs whenever the socket
                // is not null.
                if (skt.Connected)
                {
                    skt.Shutdown(SocketShutdown.Both);
                }
                skt.Close();
                skt = null;
            }
        }
        public void Pollinterface(byte[] bytArr, int noBytes, byte scanFlagIndex)
        {
            // Copying the delegate first means an unsubscribe on another thread cannot leave it
            // null between the check and the call.
            PollReadDelegate handler = PollReceivedEvent;
            if (null != handler)
            {
                handler(bytArr, noBytes, scanFlagIndex);
            }
        }

        /// <summary>
        /// Poll waits up to 1000 microseconds. A socket that is readable but has no bytes available
        /// means the peer has closed, so the method returns false. Any exception is reported as
        /// still connected.
        /// </summary>
        private bool SocketConnected(Socket s)
        {
            try
            {
                bool part1 = s.Poll(1000, SelectMode.SelectRead);
                bool part2 = (s.Available == 0);
                if (part1 & part2)
                    return false;
                else
                    return true;
            }
            catch
            {
                return true;
            }            
        }

        /// <summary>
        /// Nothing is shown or logged unless the debug window is shown or comms logging is on, and
        /// the colour passed on is always 7.
        /// </summary>
        private void DisplayStatusMessage(int InterfaceInstance, string msg, byte id, bool DispDebug = true, bool writeToFile = true)
        {
            if (CommsCommonSettings.DebugWindowShown || CommsCommonSettings.LogUDPComms)
            {
                DisplayDebugString(InterfaceInstance, "TCP Server", msg, 7, writeToFile);
            }
        }

        /// <summary>
        /// Entry point for log messages raised by CommsTrace, forwarded with their own instance,
        /// text and file flag.
        /// </summary>
        public void DisplayStatusEvent(DisplayEventArgs e)
        {
            DisplayStatusMessage(e.InterfaceInstance, e.Message, e.Type, e.DisplayTrace, e.LogToFile);
        }

        /// <summary>
        /// Populate the debug window and record the shown messages
        /// </summary>
        /// <param name="strType"></param>
        /// <param name="strDisplay"></param>
        /// <param name="bytTextColour"></param>
        /// <param name="WriteToFile"></param>
        private void DisplayDebugString(int InterfaceInstance, string strType, string strDisplay, byte bytTextColour = 2, bool WriteToFile = true)
        {
            // Each entry is prefixed with two carriage returns, a 12-hour time to milliseconds,
            // the ServerID in brackets and strType.
            string strCRLF = NewLineChar;
            string Instance = "(" + ServerID + ")";
            string strtxtDisplay = "\r\r" + DateTime.Now.ToString("hh:mm:ss.fff") + Instance + ":" + strType + ":";
            string strtxtFile = string.Empty;

            if (CommsCommonSettings.DebugEventSet)
            {
                CommsCommonSettings.CollectCommsTrace(strtxtDisplay + strDisplay + strCRLF, bytTextColour);
            }

            // Writing to the file needs both the global logging switch and the per-message
            // WriteToFile flag.
            if (CommsCommonSettings.LogUDPComms && WriteToFile)
            {
                CommsTrace.Record(strtxtDisplay + ":" + strtxtFile + "\r:" + strDisplay, false);
            }
        }

        /// <summary>
        /// Renders bytes as two-digit hex, each followed by a space, so {0x0D, 0x41} gives "0D 41
        /// "; a length past the array end is clamped to the array length.
        /// </summary>
        private string ByteArrayToString(byte[] bytArray, int length)
        {
            string sWork = string.Empty;

            if (length > bytArray.Length)
            {
                length = bytArray.Length;
            }

            for (int i = 0; i < length; i++)
            {
                sWork = sWork + bytArray[i].ToString("X2") + " ";
            }
            return sWork;
        }

        /// <summary>
        /// Bundles a received packet with its byte count and data type.
        /// </summary>
        public class ThreadObject
        {
            public SocketPacket Packet;
            public CommDEF.DataType dataType;
            public int NoBytes;

            public ThreadObject(SocketPacket p, int noBytes, CommDEF.DataType dt)
            {
                Packet = p;
                dataType = dt;
                NoBytes = noBytes;
            }
        }
    }



        // Class to hold the socket and the client number
        public class SocketPacket
        {
            /// <summary>
            /// Holds the socket, the client number and the buffer that one BeginReceive fills;
            /// OnDataReceived later replaces the buffer with the gathered message.
            /// </summary>
            public System.Net.Sockets.Socket m_currentSocket;
            public int m_clientNumber;
            public byte[] dataBuffer = new byte[1024];

            public SocketPacket(System.Net.Sockets.Socket socket, int clientNumber)
            {
                m_currentSocket = socket;
                m_clientNumber = clientNumber;
            }
        }

}
