using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using DraroRio.UnitStructures;
using weldaRix;
using weldaRix.ConnectionHandling;
using weldaRix.Demo;
using Xunit;

namespace DraroRio.Tests
{
    public class UnitTests
    {
        /// <summary>
        /// A simulated unit: a frame (object 3) with its sensor (object 1). "X=a b" stores b under
        /// "X?a" ("X=a" under "X?"), "X?..." answers what was stored; the poll, versions, name,
        /// active calibration and its constituent mask have fixed answers. SUBS_OBJ (binary 11/3)
        /// answers the status word 0x1234 and sample mode 2.
        /// </summary>
        class UnitEngine : ParseEngine
        {
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>
            {
                { "3:VER?", "4.03" }, { "1:VER?", "4.03f" }, { "3:UNAME?", "Demo Frame" },
                { "1:CAL?", "2" }, { "1:CEF?2", "5" },
                { "3:SD?", "0.500 0.600 0.700 0.800 100 4 5 0 03 0400 0108 0102" }
            };

            public UnitEngine() : base(0) { }
            public override void StartEngine() { Enabled = true; }
            public override void StopEngine() { Enabled = false; }

            public override byte[] ParseBinaryMessage(byte[] bytMessage)
            {
                BinaryObjectIncluded(bytMessage);
                byte[] payload = BinObj == 11 && BinAttr == 3 ? new byte[] { 0x12, 0x34, 2 } : new byte[0];
                return PackageArray(payload, (ushort)payload.Length, 0x01);
            }

            public override byte[] ParseAsciiMessage(string strInMessage)
            {
                string msg = strInMessage.TrimEnd('\r');
                byte obj = ParseObject(ref msg, 3);
                string reply;
                int set = msg.IndexOf('=');
                if (set > 0)
                {
                    string[] operand = msg.Substring(set + 1).Split(' ');
                    string key = obj + ":" + msg.Substring(0, set) + "?" + (operand.Length > 1 ? operand[0] : "");
                    lock (Values) Values[key] = operand[operand.Length - 1];
                    reply = "0";
                }
                else
                {
                    lock (Values) if (!Values.TryGetValue(obj + ":" + msg, out reply)) reply = "0";
                }
                return Encoding.ASCII.GetBytes(reply + "\r");
            }
        }

        static CommsInterface ConnectDemo(UnitEngine engine)
        {
            var unit = new CommsInterface(ConnectorType.Demo);
            Assert.True(unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = "Demo", Engine = engine }));
            return unit;
        }

        static void Close(CommsInterface unit)
        {
            unit.DisableSD();
            unit.ComAsync.Disconnect(unit.InterfaceID);
        }

        /// <summary>Calls the program's method with a callback and waits for it; gives the error code.</summary>
        static int Call(System.Action<RecProcess> request)
        {
            int err = -1;
            var done = new ManualResetEventSlim();
            request((c, e, r) => { err = e; done.Set(); });
            Assert.True(done.Wait(5000), "no callback");
            return err;
        }

        [Fact]
        public void ConnectingToTheDemoUnit_ReadsItAndPollsIt()
        {
            var engine = new UnitEngine();
            CommsInterface unit = ConnectDemo(engine);
            try
            {
                var polled = new ManualResetEventSlim();
                unit.PollResponse += (s, e) => polled.Set();
                Assert.True(polled.Wait(5000), "no poll reply");

                Assert.Same(unit, ConnectedUnits.Items.Index(ConnectedUnits.Items.Add(unit)));
                Assert.Equal("Demo Frame", unit.UniqueName);
                Assert.Equal("4.03f", unit.UnitDetails[1].Version);
                // Active calibration 2 has mask 5: constituents 0 and 2.
                Assert.Equal(2, unit.EnabledConstituents.Count);
                Assert.Equal(new sbyte[] { 0, 2, -1, -1 }, unit.EnabledConstituents.Index);
                // The poll reply: readings, control state, status words (hex).
                Assert.Equal(0.7f, unit.Sensor.Constituent[2].Single);
                Assert.Equal(ScanControlState.AUTO, unit.Frame.ControlState);
                Assert.Equal(0x0108, unit.Sensor.Status);
                Assert.Equal(0x0400, unit.Frame.Status);
            }
            finally { Close(unit); }
        }

        [Fact]
        public void ConstantWrittenByTheConstantsScreen_IsReadBackFromTheUnit()
        {
            var engine = new UnitEngine();
            CommsInterface unit = ConnectDemo(engine);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A decimal comma must not reach the unit.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(0, Call(done => unit.SetConstant(1.25f, "C2=0 ", null, done, 0, true)));
                Assert.Equal(0f, unit.Sensor.Constituent[0].Constants[2, 0]);

                Assert.Equal(0, Call(done => unit.GetConstants(0, null, done)));
                Assert.Equal(1.25f, unit.Sensor.Constituent[0].Constants[2, 0]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Close(unit);
            }
        }

        [Fact]
        public void SensorStatus_IsReadAsABinaryBlock()
        {
            var engine = new UnitEngine();
            CommsInterface unit = ConnectDemo(engine);
            try
            {
                unit.DisableSD();
                // Read in the callback: a poll already sent may still set the status after it.
                int status = 0, mode = 0;
                Assert.Equal(0, Call(done => unit.GetSensorStatus(null, (c, e, r) => { status = unit.Sensor.Status; mode = unit.SampleModeStatus; done(c, e, r); })));
                Assert.Equal(0x1234, status);
                Assert.Equal(2, mode);
            }
            finally { Close(unit); }
        }
    }
}
