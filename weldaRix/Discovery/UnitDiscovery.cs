using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace weldaRix.Discovery
{
    public delegate void DiscoveryDebugDelegate(int InterfaceInstance, string strType, string strDisplay, byte bytTextColour, bool WriteToFile);
    public delegate void DiscoveryStatusDelegate(int InterfaceInstance, string msg, byte id, bool DispDebug, bool writeToFile);

    /// <summary>
    /// Trace outlets and timings for one discovery.
    /// </summary>
    public class UnitDiscoveryArgs
    {
        public DiscoveryDebugDelegate DisplayDebugString;
        public DiscoveryStatusDelegate DisplayStatusMessage;
        /// <summary>
        /// How long to wait for each further reply, in microseconds.
        /// </summary>
        public int PollTimeoutMicroSeconds;
        public int WakeDelayMillSeconds;

        public UnitDiscoveryArgs(DiscoveryDebugDelegate displayDebugString, DiscoveryStatusDelegate displayStatusMessage, int pollTimeoutMicroSeconds, int wakeDelayMillSeconds)
        {
            DisplayDebugString = displayDebugString;
            DisplayStatusMessage = displayStatusMessage;
            PollTimeoutMicroSeconds = pollTimeoutMicroSeconds;
            WakeDelayMillSeconds = wakeDelayMillSeconds;
        }
    }

    /// <summary>
    /// Lists the units that can be connected to: serial ports, and over UDP the Ethernet units and
    /// the port servers that answer a query sent to CommsCommonSettings.DiscoveryAddress on the
    /// port server's UDP port.
    /// </summary>
    public class UnitDiscovery
    {
        private const string ServerQuery = "PSCSRV";
        private const string UnitQuery = "UNAME?\r";
        private readonly UnitDiscoveryArgs Args;

        private UnitDiscovery(UnitDiscoveryArgs args)
        {
            Args = args;
        }

        public static UnitDiscovery GetInstance(UnitDiscoveryArgs args)
        {
            return new UnitDiscovery(args);
        }

        /// <summary>
        /// Every unit that answers the name query, at its address and the unit TCP port.
        /// </summary>
        public List<DiscoveryData> DiscoverEthernetUnits(string strNetworkAdaptor)
        {
            List<DiscoveryData> units = new List<DiscoveryData>();
            foreach (KeyValuePair<IPEndPoint, byte[]> reply in Query(strNetworkAdaptor, UnitQuery))
            {
                string strName = Encoding.ASCII.GetString(reply.Value).TrimEnd('\r', '\n', '\0');
                units.Add(new DiscoveryData(reply.Key.Address.ToString(), "Ethernet", CommDEF.UnitTcpPort, "", strName));
            }
            return units;
        }

        /// <summary>
        /// The serial ports of this computer; USB units show up as serial ports.
        /// </summary>
        public List<DiscoveryData> DiscoverUsbUnits()
        {
            List<DiscoveryData> units = new List<DiscoveryData>();
            foreach (string strPort in SerialPort.GetPortNames())
            {
                units.Add(new DiscoveryData(strPort, "USB"));
            }
            if (units.Count == 0) Status(CommFun.Translate("No USB devices found"));
            return units;
        }

        /// <summary>
        /// The units shared by the port servers that answer "PSCSRV" (UDPserver): each reply holds
        /// the server's live connections.
        /// </summary>
        public List<DiscoveryData> DiscoverServerUnits(string strNetworkAdaptor)
        {
            List<DiscoveryData> units = new List<DiscoveryData>();
            foreach (KeyValuePair<IPEndPoint, byte[]> reply in Query(strNetworkAdaptor, ServerQuery))
            {
                byte[] bytReply = reply.Value;
                if (bytReply.Length < 4 || bytReply[0] != 1) continue;
                int intLength = Math.Min((bytReply[1] << 8) | bytReply[2], bytReply.Length);
                byte[] bytData = new byte[intLength - 3];
                Buffer.BlockCopy(bytReply, 3, bytData, 0, bytData.Length);
                try
                {
                    IDictionary<string, PservConnectionInfo> connections = (IDictionary<string, PservConnectionInfo>)UDPserver.ByteArrayToObject(bytData);
                    foreach (PservConnectionInfo info in connections.Values)
                    {
                        units.Add(new DiscoveryData(info.ServerIP, info.DeviceType, info.ServerPort, info.Description, info.UnitName, "", info.VirtualIP));
                    }
                }
                catch (Exception ex)
                {
                    Status("PSCSRV " + reply.Key + ": " + ex.Message);
                }
            }
            return units;
        }

        /// <summary>
        /// Sends the query from the adaptor's address (any address when none is named) and gathers
        /// replies until none comes within the poll time-out.
        /// </summary>
        private List<KeyValuePair<IPEndPoint, byte[]>> Query(string strNetworkAdaptor, string strQuery)
        {
            List<KeyValuePair<IPEndPoint, byte[]>> replies = new List<KeyValuePair<IPEndPoint, byte[]>>();
            try
            {
                using (Socket skt = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    // Needed when DiscoveryAddress is a broadcast address; the address decides.
                    skt.EnableBroadcast = true;
                    string strLocal = CommFun.AddressFromNicID(strNetworkAdaptor);
                    skt.Bind(new IPEndPoint(strLocal.Length > 0 ? IPAddress.Parse(strLocal) : IPAddress.Any, 0));
                    IPEndPoint target = new IPEndPoint(IPAddress.Parse(CommsCommonSettings.DiscoveryAddress), UDPserver.UDPListeningPort);
                    Debug("Send " + strQuery.TrimEnd('\r') + " to " + target);
                    skt.SendTo(Encoding.ASCII.GetBytes(strQuery), target);

                    byte[] buffer = new byte[65536];
                    while (skt.Poll(Args.PollTimeoutMicroSeconds, SelectMode.SelectRead))
                    {
                        EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                        int intCount = skt.ReceiveFrom(buffer, ref sender);
                        byte[] bytReply = new byte[intCount];
                        Buffer.BlockCopy(buffer, 0, bytReply, 0, intCount);
                        replies.Add(new KeyValuePair<IPEndPoint, byte[]>((IPEndPoint)sender, bytReply));
                        Debug("Reply from " + sender + ", " + intCount + " bytes");
                    }
                }
            }
            catch (Exception ex)
            {
                Status("UDP discovery: " + ex.Message);
            }
            return replies;
        }

        private void Debug(string strText)
        {
            if (Args.DisplayDebugString != null) Args.DisplayDebugString(0, "UnitDiscovery", strText, 6, true);
        }

        private void Status(string strText)
        {
            if (Args.DisplayStatusMessage != null) Args.DisplayStatusMessage(0, strText, (byte)VALRIVIA_Identifier.VALRIVIA_ERR_UI, true, true);
        }
    }
}
