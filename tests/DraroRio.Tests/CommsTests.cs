using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
        static readonly string LogDir = TestFolders.New("draro-comms");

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
    }
}
