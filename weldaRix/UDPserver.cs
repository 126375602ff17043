/*
 * Runs a single UDP discovery listener that answers query datagrams with the list of advertised
 * connections, and tracks the TCP ports handed out to those connections. Each call to Instance
 * registers a pending connection with a port from a shared pool. AdvertisePort moves that
 * connection into the live set, which is what query replies serialize. DeListPort releases the
 * port and the TCP server, and shuts the listener and clears the singleton once nothing remains.
 * Receives run as a chain of asynchronous callbacks, each posting the next, while debug text is
 * buffered and appended to an hourly log file by a background worker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using static weldaRix.CommDEF;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace weldaRix
{
    public class UDPserver
    {
        /// <summary>
        /// Background worker that writes buffered comms text to disk; it is wired up by
        /// InitSaveWorker and started from RecordComms.
        /// </summary>
        public BackgroundWorker bgndUDPCommsSave;

        /// <summary>
        /// Singleton instance, created under syncRoot in Instance and set back to null by StopUDP,
        /// so a later Instance call builds a new server.
        /// </summary>
        private static volatile UDPserver _instance;
        private static object syncRoot = new Object();

        private Socket serverSocket;
        /// <summary>
        /// Shared receive buffer for every datagram; it is reused by each receive and read only
        /// inside OnReceive under RecLock.
        /// </summary>
        private byte[] byteData = new byte[1024];

        /// <summary>
        /// Static, so the constructor overwrites the default of 1000 with the port given at
        /// creation; it is also used in debug headers and log file names.
        /// </summary>
        public static int UDPListeningPort = 1000;

        /// <summary>
        /// Serializes OnReceive callbacks, which run on pool threads and share byteData and
        /// serverSocket.
        /// </summary>
        private readonly object RecLock = new object();
        private static String ServerIP;
        /// <summary>
        /// Connections keyed by VirtualIP start in PendingConnections and move here through
        /// AdvertisePort; only entries in this dictionary are sent to querying clients.
        /// </summary>
        private static ConcurrentDictionary<String, PservConnectionInfo> LiveConnections;
        private static ConcurrentDictionary<String, PservConnectionInfo> PendingConnections;
        /// <summary>
        /// TCP servers keyed by address string; they are added by AddTcpServer and closed when
        /// de-listed.
        /// </summary>
        private static ConcurrentDictionary<String, TCP_Server> TcpServers;
        private static TcpPortPool tctPortPool;
        /// <summary>
        /// Pending log text, guarded by UDPCommsDebugLock because callers and the save worker touch
        /// it on different threads.
        /// </summary>
        private StringBuilder UDPCommsText = new StringBuilder();
        private readonly Object UDPCommsDebugLock = new Object();
        private static String LogPath;
        /// <summary>
        /// Result of StartUDP from the most recent construction: empty on success, otherwise the
        /// error text.
        /// </summary>
        public static String Errors;


        /// <summary>
        /// Sets up the shared state, reserves the first TCP port, registers the first pending
        /// connection, and then starts listening. The save worker must exist before StartUDP,
        /// because its debug output can reach RecordComms when UDP logging is on.
        /// </summary>
        private UDPserver(String prmIP, String prmName, String description, Int32 udpPort, String networkAdaptorID,
                                                   TCPrange tcpRange, String logPath)
        {
            Errors = String.Empty;
            LogPath = logPath;
            // The unit TCP port and the UDP discovery port are excluded from the pool, so neither
            // is handed out to a connection.
            Int32[] tcpAvoid = new Int32[] { CommDEF.UnitTcpPort, udpPort };
            tctPortPool = new TcpPortPool(tcpRange, tcpAvoid);
            ServerIP = CommFun.AddressFromNicID(networkAdaptorID);
            // An empty result from the adaptor lookup falls back to the local address.
            if (ServerIP.Length == 0) { ServerIP = CommFun.LocalIPAddress(); }
            PendingConnections = new ConcurrentDictionary<String, PservConnectionInfo>();
            LiveConnections = new ConcurrentDictionary<string, PservConnectionInfo>();
            TcpServers = new ConcurrentDictionary<string, TCP_Server>();
            // Returns 0 if the pool is already empty.
            Int32 tcpPort = tctPortPool.GetPort();
            PservConnectionInfo VALRIVIA = new PservConnectionInfo(prmIP, prmName, description, tcpPort, ServerIP);
            // If an entry with the same VirtualIP already exists, TryAdd returns false and the
            // existing entry is kept.
            bool cached = PendingConnections.TryAdd(VALRIVIA.VirtualIP, VALRIVIA);
            UDPListeningPort = udpPort;
            InitSaveWorker();
            Errors = StartUDP();
        }

        /// <summary>
        /// Returns singleton instance of class.
        /// If the class not created then new instance will be created with parameters supplied.
        /// Additional parameters supplied in subsequent calls will be ignored.
        /// </summary>
        public static UDPserver Instance(String prmIP, String prmName, String description, Int32 udpPort, String networkAdaptorID,
                                                 TCPrange tcpRange, String LogPath)
        {
            // The lock makes creation and registration atomic across threads, so two first calls
            // cannot both build a server.
            lock (syncRoot)
            {
                if (_instance == null)
                {
                    _instance = new UDPserver(prmIP, prmName, description, udpPort, networkAdaptorID,
                                                    tcpRange, LogPath);
                }
                else
                {
                    // On later calls only prmIP, prmName and description are used, to register
                    // another pending connection with a fresh pool port; udpPort, the adaptor, the
                    // range and the log path have no effect.
                    Int32 tcpPort = tctPortPool.GetPort();
                    PservConnectionInfo VALRIVIA = new PservConnectionInfo(prmIP, prmName, description, tcpPort, ServerIP);
                    bool cached = PendingConnections.TryAdd(VALRIVIA.VirtualIP, VALRIVIA);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Looks only in PendingConnections. After AdvertisePort has moved an address to the live
        /// set this returns -1, the same as for an unknown address.
        /// </summary>
        public int GetPort(String ip)
        {
            if (PendingConnections.ContainsKey(ip))
            {
                return PendingConnections[ip].ServerPort;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Removes an address from every collection, returning any port it held to the pool and
        /// closing its TCP server. It returns how many entries remain across the three collections;
        /// when that reaches 0, the UDP listener is stopped. Example: if one live entry and its TCP
        /// server remain for another address, 2 is returned and listening continues.
        /// </summary>
        public int DeListPort(String ip)
        {
            PservConnectionInfo VALRIVIA;
            if (LiveConnections.ContainsKey(ip))
            {
                VALRIVIA = new PservConnectionInfo();
                LiveConnections.TryRemove(ip, out VALRIVIA);
                tctPortPool.ReturnPort(VALRIVIA.ServerPort);
            }

            if (PendingConnections.ContainsKey(ip))
            {
                VALRIVIA = new PservConnectionInfo();
                PendingConnections.TryRemove(ip, out VALRIVIA);
                tctPortPool.ReturnPort(VALRIVIA.ServerPort);
            }

            if (TcpServers.ContainsKey(ip))
            {
                TCP_Server ts = null;
                if (TcpServers.TryRemove(ip, out ts))
                {
                    ts.Close();
                }
            }

            int cc = LiveConnections.Count + PendingConnections.Count + TcpServers.Count;
            if (cc == 0)
            {
                // StopUDP also nulls _instance, so the next Instance call constructs a fresh
                // server from its own arguments.
                StopUDP();
            }
            return cc;
        }

        /// <summary>
        /// Exceptions are only reported; if Close throws, _instance stays set.
        /// </summary>
        private void StopUDP()
        {
            try
            {
                if (serverSocket.Connected)
                {
                    // Shutdown runs only for a connected socket; the bound listener otherwise goes
                    // straight to Close.
                    serverSocket.Shutdown(SocketShutdown.Both);
                }
                serverSocket.Close();
                _instance = null;
            }
            catch (Exception eRec)
            {
                DisplayDebugString("StopUDP: " + eRec.Message, 6);
            }
        }

        /// <summary>
        /// Returns false if a server is already registered for that address; the existing server is
        /// kept.
        /// </summary>
        public bool AddTcpServer(String strAddress, TCP_Server tc)
        {
            return TcpServers.TryAdd(strAddress, tc);
        }

        /// <summary>
        /// The address must first be registered with AddTcpServer; otherwise the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public void CreatTcpListener(String strAddress, int port)
        {
            TcpServers[strAddress].CreateListeningSocket(port);
        }

        public void SendTcpMessage(String serverID, byte[] bytMsg, int client)
        {
            // Unknown server IDs are ignored without any message.
            if (TcpServers.ContainsKey(serverID)) { TcpServers[serverID].SendMsgToClient(bytMsg, client); }
        }

        /// <summary>
        /// Moves a pending connection into LiveConnections and marks it as listening, which makes
        /// it part of every later query reply. Returns false if the address is not pending or if
        /// the live set already holds the same VirtualIP.
        /// </summary>
        public bool AdvertisePort(string ip)
        {
            if (PendingConnections.ContainsKey(ip))
            {
                PservConnectionInfo VALRIVIA = new PservConnectionInfo();
                if (PendingConnections.TryRemove(ip, out VALRIVIA))
                {
                    VALRIVIA.Listening = true;
                    return LiveConnections.TryAdd(VALRIVIA.VirtualIP, VALRIVIA);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string on success or an error text, which the constructor stores in
        /// Errors. It binds on all local interfaces and posts the first asynchronous receive;
        /// OnReceive posts every later receive itself.
        /// </summary>
        private String StartUDP()
        {
            try
            {
                // Checks the active UDP listeners on this machine, so a port held by another
                // process is reported here instead of failing in Bind.
                if (PortInUse(UDPListeningPort))
                {
                    DisplayStatusMessage("Cannot start discovery server as port " + UDPListeningPort + " is in use", (byte)VALRIVIA_Identifier.VALRIVIA_ERR_UI );
                    return "Cannot start discovery server as port " + UDPListeningPort + " is in use";
                }
                serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, UDPListeningPort);
                serverSocket.Bind(ipEndPoint);

                // Placeholder endpoint; EndReceiveFrom replaces it with the sender's address.
                IPEndPoint ipeSender = new IPEndPoint(IPAddress.Any, 0);
                EndPoint epSender = ipeSender;
                serverSocket.BeginReceiveFrom(byteData, 0, byteData.Length,
                                                SocketFlags.None, ref epSender,
                                                new AsyncCallback(OnReceive), epSender);
                DisplayDebugString("UDP Listening on port " + UDPListeningPort, (byte)VALRIVIA_Identifier.VALRIVIA_MODBUS_SERVER);
                return string.Empty;
            }
            catch (System.Exception eRec)
            {
                DisplayStatusMessage("StartUDP: " + eRec.Message,(byte)VALRIVIA_Identifier.VALRIVIA_ERR_UI );
                return "StartUDP: " + eRec.Message;
            }
        }

        private bool PortInUse(int port)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(p => p.Port == port);
        }

        /// <summary>
        /// Completes one receive, answers it if it is a query, and then posts the next receive so
        /// that listening continues. A query is answered by sending the serialized LiveConnections
        /// back to the sender's endpoint.
        /// </summary>
        private void OnReceive(IAsyncResult ar)
        {
            try
            {
                lock (RecLock)
                {
                    IPEndPoint ipeSender = new IPEndPoint(IPAddress.Any, 0);
                    EndPoint epSender = ipeSender;
                    // Fills epSender with the sender's address, which is where the reply is sent.
                    serverSocket.EndReceiveFrom(ar, ref epSender);

                    Data msgReceived = new Data(byteData);
                    DisplayDebugString("UDP received " + msgReceived.Command + " on port " + UDPListeningPort, (byte)VALRIVIA_Identifier.VALRIVIA_MODBUS_SERVER);

                    if (msgReceived.IsQuery())
                    {
                        Data msgSend = new Data();
                        msgSend.Command = "BinaryFormat";
                        // The reply is the header-prefixed serialized dictionary built by
                        // ObjectToByteArray, not the Data object prepared above.
                        byte[] message = ObjectToByteArray(LiveConnections);
                        string strIP = EnpointAddress(epSender);
                        DisplayDebugString("UDP advertising " +LiveConnections.Count.ToString() + " connections to  " + strIP + " " + message.Length.ToString() + " bytes", (byte)VALRIVIA_Identifier.VALRIVIA_MODBUS_SERVER);
                        serverSocket.BeginSendTo(message, 0, message.Length, SocketFlags.None, epSender, new AsyncCallback(OnSend), epSender);
                    }
                    // Posting the next receive inside the lock chains receives one at a time;
                    // without this step the listener would stop after a single datagram.
                    serverSocket.BeginReceiveFrom(byteData, 0, byteData.Length,
                                                    SocketFlags.None, ref epSender,
                                                    new AsyncCallback(OnReceive), epSender);
                }
            }
            catch (System.Exception eRec)
            {
                // ObjectDisposedException arises once the socket is closed, as StopUDP does, and
                // it ends the chain. Any other error triggers an attempt to post a fresh receive,
                // and a failure there is swallowed.
                if (!(eRec is ObjectDisposedException))
                {
                    try
                    {
                        IPEndPoint ipeRetry = new IPEndPoint(IPAddress.Any, 0);
                        EndPoint epRetry = ipeRetry;
                        serverSocket.BeginReceiveFrom(byteData, 0, byteData.Length,
                                                        SocketFlags.None, ref epRetry,
                                                        new AsyncCallback(OnReceive), epRetry);
                    }
                    catch (System.Exception)
                    {
                    }
                }
                DisplayDebugString("UDP OnReceive: " + eRec.Message,(byte)VALRIVIA_Identifier.VALRIVIA_MODBUS_SERVER);
            }
        }

        /// <summary>
        /// Completion callback for the reply; it only logs the outcome.
        /// </summary>
        public void OnSend(IAsyncResult ar)
        {
            try
            {
                serverSocket.EndSend(ar);
                DisplayDebugString("UDP message sent.", (byte)VALRIVIA_Identifier.VALRIVIA_MODBUS_SERVER);
            }
            catch (System.Exception eRec)
            {
                DisplayDebugString("UDP OnSend: " + eRec.Message, (byte)VALRIVIA_Identifier.VALRIVIA_MODBUS_SERVER);
            }
        }

        /// <summary>
        /// Works only for IP endpoints; the cast throws for any other EndPoint type.
        /// </summary>
        private String EnpointAddress(EndPoint ep)
        {
            IPAddress ip = ((IPEndPoint)ep).Address;
            return ip.ToString();
        }

        /// <summary>
        /// Serializes obj with BinaryFormatter and prefixes a 3-byte header: the value 1, then the
        /// total length including the header as a big-endian 16-bit number. Example: a 200-byte
        /// payload gives a length of 203, header bytes 1, 0, 203, and a 203-byte array with the
        /// payload starting at index 3.
        /// </summary>
        public static byte[] ObjectToByteArray(Object obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                byte[] arrNrml = ms.ToArray();
                UInt16 msgLen = (UInt16)(arrNrml.Length + 3);
                byte hi = (byte)(msgLen >> 8);
                byte lo = (byte)(msgLen & 0xff);
                byte[] arrLen = new byte[msgLen];
                arrLen[0] = 1;
                arrLen[1] = hi;
                arrLen[2] = lo;
                Buffer.BlockCopy(arrNrml, 0, arrLen, 3, arrNrml.Length);
                return arrLen;
                // the above code restores the message length code from the Advert function
            }
        }

        /// <summary>
        /// Deserializes a plain BinaryFormatter stream. It does not strip the 3-byte header written
        /// by ObjectToByteArray, so callers must pass only the bytes after that header.
        /// </summary>
        public static object ByteArrayToObject(byte[] arrBytes)
        {
            using (var memStream = new MemoryStream())
            {
                var binForm = new BinaryFormatter();
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                return binForm.Deserialize(memStream);
            }
        }

        /// <summary>
        /// Parses a datagram as a command string: the first six bytes, decoded as UTF-8, are
        /// compared with strQry.
        /// </summary>
        private class Data
        {
            string strQry = "PSCSRV";
            public String Command;
            //Initializes a new instance of the Data class.
            public Data()
            {
                Command = String.Empty;
            }

            //Initializes a new instance of the Data class 
            //using data from a byte array.
            public Data(byte[] data)
            {
                // A buffer shorter than the query string gives an empty Command, which never
                // matches.
                if (data.Length < strQry.Length) { Command = String.Empty; }
                else
                {
                    //Convert the bytes to string.
                    Command = Encoding.UTF8.GetString(data, 0, strQry.Length);
                }
            }

            public bool IsQuery()
            {
                // The match is exact and case-sensitive; any bytes after the first six are
                // ignored.
                return this.Command.Equals(strQry);
            }

            //Converts the Data structure into an array of bytes.
            public byte[] ToByte()
            {
                // Produces only the 4-byte Int32 length of Command (0 when it is null), not the
                // text itself.
                List<byte> result = new List<byte>();

                if (Command != null)
                    result.AddRange(BitConverter.GetBytes(Command.Length));
                else
                    result.AddRange(BitConverter.GetBytes(0));
                // leave Name field off
                return result.ToArray();
            }
        }

        /// <summary>
        /// Prefixes a timestamp and the port, then passes the text to the shared trace collector.
        /// When UDP logging is on, it also buffers the text for the log file through RecordComms,
        /// which can start the save worker.
        /// </summary>
        public void DisplayDebugString(string strDisplay, byte bytTextColour = 6)
        {
            string strBorder = ":::::::::::::::::::::";
            string strHead = "\r\rUDP_Port:" + DateTime.Now.ToString("hh:mm:ss.fff") + " :: " + UDPListeningPort.ToString() + "_";
            string strTerminate = "\r";
            CommsCommonSettings.CollectCommsTrace(strHead + strDisplay + strTerminate, bytTextColour);

            if (CommsCommonSettings.LogUDPComms)  { RecordComms(strHead + ":" + strBorder + strDisplay, false); }
        }

        /// <summary>
        /// Runs when the save worker finishes; it reports a cancellation or an error and says
        /// nothing on success.
        /// </summary>
        private void SaveCommsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                DisplayStatusMessage(CommFun.Translate("Saving UDP comms file Cancelled") + "!", (byte)VALRIVIA_Identifier.VALRIVIA_ERR_UI);
            } else if (e.Error != null)
            {
                DisplayStatusMessage(CommFun.Translate("Error saving UDP comms file") + " " + e.Error.Message, (byte)VALRIVIA_Identifier.VALRIVIA_ERR_UI);
            }
        }

        /// <summary>
        /// Appends the text, then starts the save worker once the buffer holds more than 9
        /// characters. If the worker is busy, the text stays buffered and is written by a later
        /// save.
        /// </summary>
        private void RecordComms(string strText, bool blRead = false)
        {
            AddToComms(strText, blRead);
            if (CommsLength() > 9)
            {
                // IsBusy and RunWorkerAsync share the lock, so two threads cannot both start the
                // idle worker, which would make RunWorkerAsync throw.
                lock (UDPCommsDebugLock)
                {
                    if (!bgndUDPCommsSave.IsBusy) bgndUDPCommsSave.RunWorkerAsync();
                }
            }
        }

        private void AddToComms(string strText, bool blRead)
        {
            lock (UDPCommsDebugLock)
            {
                UDPCommsText.AppendLine(strText);
                // Read entries get an extra blank line after them.
                if (blRead) UDPCommsText.AppendLine(String.Empty);
            }
        }
        private int CommsLength()
        {
            lock (UDPCommsDebugLock)
            {
                return UDPCommsText.Length;
            }
        }

        /// <summary>
        /// Takes and clears the buffer in one locked step, so text added meanwhile is neither lost
        /// nor written twice.
        /// </summary>
        private string CopyDebugComms()
        {
            string strComms;
            lock (UDPCommsDebugLock)
            {
                strComms = UDPCommsText.ToString();
                UDPCommsText.Clear();
                return strComms;
            }
        }

        /// <summary>
        /// Drains the buffer and appends it to a log file named from the port and the current hour,
        /// creating the folder and the file as needed. Returns true only if the append succeeded;
        /// on failure it shows a status message and returns false.
        /// </summary>
        public bool WriteDebugComms()
        {
            bool blSaved = false;
            string strPath = LogPath;
            // The literal 00 after HH sends every entry from the same clock hour to one file.
            string strFile = "UDP_port_" + UDPListeningPort.ToString() + "_" + DateTime.Now.ToString("ddd_dd_MMM_yyyy__HH00");
            string strFilePath = string.Empty;

            string strDebugText = CopyDebugComms();


            if (strFile.Length > 0)
            {
                // An empty LogPath leaves strFilePath empty, which leads to the
                // folder-not-selected message.
                if (strPath.Length > 0)
                {
                    // Collapses doubled backslashes and then restores a leading pair: C:\\logs
                    // becomes C:\logs, and \\srv\logs loses one backslash in the collapse and gets
                    // it back from the prefix.
                    strPath = (strPath.StartsWith(@"\\") ? @"\" : "") + strPath.Replace(@"\\", @"\");
                    strFilePath = strPath + @"\" + strFile + ".txt";
                }

                if (strFilePath.Length > 0)
                {
                    try
                    {
                        // A new file starts with a single newline before the first append.
                        if (!File.Exists(strFilePath))
                        {
                            if (!Directory.Exists(strPath))
                            { Directory.CreateDirectory(strPath); }
                            StreamWriter swriter = File.CreateText(strFilePath);
                            using (swriter)
                            {
                                swriter.Write(swriter.NewLine);
                                swriter.Close();
                            }
                        }

                        StreamWriter appendWriter = File.AppendText(strFilePath);
                        using (appendWriter)
                        {
                            appendWriter.Write(strDebugText);
                            appendWriter.Close();
                        }
                        blSaved = true;
                    }
                    catch (Exception MEx)
                    { DisplayStatusMessage(CommFun.Translate("Error writing file") + @" " + strFilePath + " :: " + MEx.Message, 1); blSaved = false; }
                }
                else
                { DisplayStatusMessage("Log UDP Comms:" + CommFun.Translate("Folder name not selected") + ".", (byte)VALRIVIA_Identifier.VALRIVIA_ERR_UI); }
            }
            else
            { DisplayStatusMessage("Log UDP Comms:" + CommFun.Translate("Filename cannot be zero length"), (byte)VALRIVIA_Identifier.VALRIVIA_ERR_UI); }

            return blSaved;
        }

        /// <summary>
        /// DoWork handler, run on a pool thread. Exceptions from WriteDebugComms are reported here,
        /// so RunWorkerCompleted never sees them as an Error.
        /// </summary>
        private void SaveComms(object sender, DoWorkEventArgs e)
        {
            if (!e.Cancel)
            {
                try
                {
                    WriteDebugComms();
                }
                catch (Exception ex)
                {
                    DisplayStatusMessage(CommFun.Translate("UDP Log file exception") + @" " + ex.Message, 1);
                }
            }
        }

        /// <summary>
        /// Must run before any logging that reaches RecordComms, which uses this worker without a
        /// null check.
        /// </summary>
        private void InitSaveWorker()
        {
            bgndUDPCommsSave = new BackgroundWorker();
            bgndUDPCommsSave.WorkerSupportsCancellation = true;
            bgndUDPCommsSave.WorkerReportsProgress = false;
            bgndUDPCommsSave.DoWork += new DoWorkEventHandler(SaveComms);
            bgndUDPCommsSave.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveCommsCompleted);
        }

        /// <summary>
        /// Sends the message to the shared status channel and, unless DispDebug is false, also
        /// echoes it into the debug trace and the log.
        /// </summary>
        public void DisplayStatusMessage(string msg, byte id, bool DispDebug=true)
        {
            CommsCommonSettings.SendStatusMessage(msg, id);
            if (DispDebug) DisplayDebugString(msg, (byte)VALRIVIA_Identifier.VALRIVIA_DISP_DEBUG);
        }

    }
}
