using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using DraroRio.Demo;
using weldaRix;
using weldaRix.ConnectionHandling;
using weldaRix.RequestListHandling;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// The demo unit: a ScanEngine (frame, object 3) with its NirSensorEngine (object 1), reached
    /// through CommsAsyncClass's demo connection as the program connects it.
    /// </summary>
    public class DemoUnitTests
    {
        static readonly KeyValuePair<int, string> Version = new KeyValuePair<int, string>(1, "test");
        static readonly string LogDir = TestFolders.New("draro-demo");

        static CommsAsyncClass ConnectDemo()
        {
            var com = new CommsAsyncClass(Version, ConnectorType.Demo, LogDir);
            com.ConnectionObject = 3;
            Assert.True(com.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Engine = new ScanEngine(0) }));
            return com;
        }

        /// <summary>Sends Cmd as the program does (ReadStr, CollectData); gives the reply text.</summary>
        static string Ask(CommsAsyncClass com, byte obj, string cmd)
        {
            string value = null;
            int err = -1;
            var done = new ManualResetEventSlim();
            com.ReadStr(0, obj, null, cmd, (c, e, r) => { err = e; com.CollectData(ref value); done.Set(); }, 0);
            Assert.True(done.Wait(5000), "no reply to " + cmd);
            Assert.Equal(0, err);
            return value.TrimEnd('\r');
        }

        [Fact]
        public void Query_IsAnsweredByTheFrameAndObjectOneBySensor()
        {
            var com = ConnectDemo();
            Assert.Equal("Demo Scanner 1", Ask(com, 3, "UNAME?"));
            Assert.Equal("4.03", Ask(com, 1, "VER?"));
        }

        [Fact]
        public void SensorSetting_OutsideItsLimitsIsRefused()
        {
            var com = ConnectDemo();
            Assert.Equal("-100 100", Ask(com, 1, "SPAN?*"));
            Assert.Equal("0", Ask(com, 1, "SPAN=1 0 2.5"));
            Assert.Equal("?2", Ask(com, 1, "SPAN=1 0 250"));
            Assert.Equal("2.5", Ask(com, 1, "SPAN?1 0"));
        }

        [Fact]
        public void Start_ScansTheFrameAndProfilesTheSensorReadings()
        {
            var com = ConnectDemo();
            // Fastest demo speed for recipe 1: a traverse takes about a second.
            Assert.Equal("0", Ask(com, 3, "SPD=1 6.5"));
            Assert.Equal("0", Ask(com, 3, "START"));
            try
            {
                var positions = new HashSet<string>();
                var watch = Stopwatch.StartNew();
                // Zones come from the second profile on (each is averaged with the one before).
                while (int.Parse(Ask(com, 3, "SCNT?")) < 2)
                {
                    Assert.True(watch.ElapsedMilliseconds < 30000, "no profiles scanned");
                    positions.Add(Ask(com, 3, "SD?").Split(' ')[4]);
                    Thread.Sleep(50);
                }
                Assert.True(positions.Count > 2, "the frame did not move");
                // A scan profile of constituent 0: the sensor's 12 shaped by the demo curve (0.5 to 1).
                float avg = float.Parse(Ask(com, 3, "MAVG?"), CultureInfo.InvariantCulture);
                Assert.InRange(avg, 5.5f, 12.5f);
                Assert.Equal("4", Ask(com, 3, "SD?").Split(' ')[5]);

                // A STOP while the frame pauses at an edge (scan state 4 or 6) holds it; START
                // scans again.
                while ("46".IndexOf(Ask(com, 3, "SD?").Split(' ')[6]) < 0)
                    Assert.True(watch.ElapsedMilliseconds < 30000, "no edge reached");
                Thread.Sleep(150);
                Assert.Equal("0", Ask(com, 3, "STOP"));
                Thread.Sleep(600);
                string[] stopped = Ask(com, 3, "SD?").Split(' ');
                Thread.Sleep(300);
                Assert.Equal(stopped[4], Ask(com, 3, "SD?").Split(' ')[4]);
                Assert.Equal("2", stopped[5]);
                Assert.Equal("0", Ask(com, 3, "START"));
                Thread.Sleep(300);
                Assert.NotEqual(stopped[4], Ask(com, 3, "SD?").Split(' ')[4]);
            }
            finally
            {
                Ask(com, 3, "STOP");
            }
        }
    }
}
