using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AutoDiscover;
using weldaRix;
using weldaRix.ConnectionHandling;
using weldaRix.Demo;
using weldaRix.RequestListHandling;
using Xunit;

namespace DraroRio.Tests
{
    public class CommsTests
    {
        static readonly KeyValuePair<int, string> Version = new KeyValuePair<int, string>(1, "test");
        static readonly string LogDir = Path.Combine(Path.GetTempPath(), "draro-comms-tests");

        /// <summary>A simulated unit: UNAME? gives "Unit" and the object asked, GAIN? gives 1.5.</summary>
        class TestEngine : ParseEngine
        {
            static readonly Dictionary<string, int> Commands = new Dictionary<string, int> { { "UNAME", 1 }, { "GAIN", 2 } };
            public TestEngine() : base(0) { }
            public override void StartEngine() { Enabled = true; }
            public override void StopEngine() { Enabled = false; }
            public override byte[] ParseBinaryMessage(byte[] bytMessage) { return new byte[0]; }
            public override byte[] ParseAsciiMessage(string strInMessage)
            {
                string msg = strInMessage.TrimEnd('\r');
                byte obj = ParseObject(ref msg, 3);
                ParsedInput input = ParseOperator(msg, Commands);
                string reply = input.Command == 1 ? "Unit" + obj : "1.5";
                return Encoding.UTF8.GetBytes(reply + "\r");
            }
        }

        /// <summary>Sends Cmd as the program does (ReadStr, CollectData, CallbackApp); returns the value and the caller's error code.</summary>
        static T Ask<T>(CommsAsyncClass com, byte obj, string cmd, out int collected, out int errCode)
        {
            T value = default(T);
            int got = 0, err = -1;
            var done = new ManualResetEventSlim();
            CallDetails cd = com.CallBacks(null, (c, e, r) => { err = e; done.Set(); });
            com.ReadStr(0, obj, null, cmd, (c, e, r) =>
            {
                var mine = new CallDetails();
                got = com.CollectData(ref value, mine);
                com.CallbackApp(mine);
            }, 0, cd);
            Assert.True(done.Wait(5000), "no callback for " + cmd);
            collected = got;
            errCode = err;
            return value;
        }

        static int FreePort(SocketType type, ProtocolType protocol)
        {
            using (var s = new Socket(AddressFamily.InterNetwork, type, protocol))
            {
                s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                return ((IPEndPoint)s.LocalEndPoint).Port;
            }
        }

        [Fact]
        public void EthernetRequest_IsAnsweredByAUnitBehindTheTcpServer()
        {
            var engine = new TestEngine();
            TCP_Server server = null;
            server = new TCP_Server(new TCPServerArgs(Version, "unit", (byte)DeviceType.USBdev,
                (data, n, client, id, type) => server.SendMsgToClient(engine.ParseAsciiMessage(Encoding.ASCII.GetString(data, 0, n)), client), LogDir));
            int port = FreePort(SocketType.Stream, ProtocolType.Tcp);
            server.CreateListeningSocket(port);
            try
            {
                var com = new CommsAsyncClass(Version, ConnectorType.Ethernet, LogDir);
                Assert.True(com.ConnectEthernet(0, port, "127.0.0.1", "unit"));
                Assert.Equal("Unit3", Ask<string>(com, 0, "UNAME?", out int n, out int err));
                Assert.Equal(0, err);
                Assert.Equal("Unit1", Ask<string>(com, 1, "UNAME?", out n, out err));
                com.Disconnect(0, false);
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void CollectData_ConvertsTheReplyOrReportsAMismatch()
        {
            var com = new CommsAsyncClass(Version, ConnectorType.Demo, LogDir);
            com.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Engine = new TestEngine() });
            Assert.Equal(1.5f, Ask<float>(com, 3, "GAIN?", out int n, out int err));
            Assert.True(n >= 0);
            Ask<int>(com, 3, "UNAME?", out n, out err);
            Assert.Equal(-1, n);
        }

        [Fact]
        public void Reply_InPartsIsJoinedAndASilentUnitTimesOutWithoutStoppingTheQueue()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var unit = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    var buffer = new byte[256];
                    stream.Read(buffer, 0, buffer.Length);
                    stream.Write(Encoding.ASCII.GetBytes("Na"), 0, 2);
                    Thread.Sleep(100);
                    stream.Write(Encoding.ASCII.GetBytes("me\r"), 0, 3);
                    client.ReceiveTimeout = 3000;
                    try { while (stream.Read(buffer, 0, buffer.Length) > 0) { } } catch (IOException) { }
                }
            });
            unit.IsBackground = true;
            unit.Start();
            try
            {
                var com = new CommsAsyncClass(Version, ConnectorType.Ethernet, LogDir);
                com.ReceiveTimeoutInterval = 300;
                Assert.True(com.ConnectEthernet(0, ((IPEndPoint)listener.LocalEndpoint).Port, "127.0.0.1", "unit"));
                Assert.Equal("Name", Ask<string>(com, 0, "UNAME?", out int n, out int err));

                string first = "x", second = "x";
                int err1 = -1, err2 = -1;
                var done = new ManualResetEventSlim();
                com.ReadStr(0, 0, null, "A?", (c, e, r) => { err1 = e; com.CollectData(ref first); }, 0);
                com.ReadStr(0, 0, null, "B?", (c, e, r) => { err2 = e; com.CollectData(ref second); done.Set(); }, 0);
                Assert.True(done.Wait(5000));
                Assert.Equal(CommError.RECEIVE_TIMEOUT, err1);
                Assert.Equal(CommError.RECEIVE_TIMEOUT, err2);
                Assert.Equal("x", first);
                com.Disconnect(0, false);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void PortServer_AnswersPSCSRVWithTheUnitsItShares()
        {
            int udpPort = FreePort(SocketType.Dgram, ProtocolType.Udp);
            UDPserver server = UDPserver.Instance("127.0.0.1", "Line 1", "USB", udpPort, "lo", new CommDEF.TCPrange(20000, 20004), LogDir);
            try
            {
                Assert.Equal(string.Empty, UDPserver.Errors);
                Assert.True(server.AdvertisePort("127.0.0.1"));

                CommsCommonSettings.UnitConnection = ConnectorType.PSRV;
                CommsCommonSettings.DiscoveryAddress = "127.0.0.1";
                ICommUnitDiscover discover = CommsUnitFactory.GetInstance(Version, new CommUnitDiscoverArgs(1, "", LogDir, 115200, 500000));
                var done = new ManualResetEventSlim();
                discover.GetUnitNames("lo", null, (c, e, r) => done.Set());
                Assert.True(done.Wait(5000));

                var unit = Assert.Single(discover.UnitNames);
                Assert.Equal("Line 1", unit.Name);
                Assert.Equal("127.0.0.1", unit.Handle);
                Assert.InRange(unit.Port, 20000, 20004);
            }
            finally
            {
                server.DeListPort("127.0.0.1");
            }
        }
    }
}
