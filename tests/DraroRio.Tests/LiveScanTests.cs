using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DraroRio.Classes;
using DraroRio.Demo;
using DraroRio.SensorCode.SensorModes;
using DraroRio.UnitStructures;
using weldaRix;
using weldaRix.ConnectionHandling;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// The live scan: the demo unit's window with its charts and alarms, and the sensor's
    /// measurement modes.
    /// </summary>
    public class LiveScanTests
    {
        /// <summary>Calls the program's method with a callback and waits for it; gives the error code.</summary>
        static int Call(Action<RecProcess> request)
        {
            int err = -1;
            var done = new ManualResetEventSlim();
            request((c, e, r) => { err = e; done.Set(); });
            Assert.True(done.Wait(10000), "no reply");
            return err;
        }

        /// <summary>Runs the message loop until the condition holds (or fails after the given seconds).</summary>
        internal static void WaitFor(Func<bool> Condition, int Seconds, string What)
        {
            DateTime end = DateTime.Now.AddSeconds(Seconds);
            while (!Condition())
            {
                Assert.True(DateTime.Now < end, "timed out: " + What);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The main window's Connect finds the demo units (the default connection type), connects
        /// the first and opens its window. Ctrl+Alt+D starts the demo frame scanning; each scan's
        /// profile and average reach the charts, which take the alarm limits of the unit's recipe
        /// (demo recipe 1, channel 0: alarm 6..12, alert 7..11) and follow limits the program
        /// changes on the unit.
        /// </summary>
        [Fact]
        public void Connect_OpensTheDemoUnitsWindowWhoseChartsFollowItsScansAndLimits()
        {
            GeneralSettings.UnitConnection = ConnectorType.Demo;
            var main = Program.Start(ReportsTests.NewClient());
            main.Show();
            CommsInterface unit = null;
            try
            {
                main.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "[Connect]").PerformClick();
                frmUnit window = null;
                WaitFor(() => (window = main.MdiChildren.OfType<frmUnit>().FirstOrDefault()) != null, 20, "unit window");
                unit = window.Unit;
                Assert.Same(DORDANOR_DeviceManeger.DemoPort(), unit);
                Assert.Equal(DemoDEFS.DemoUnit[0].UnitName, window.Text);

                // The fastest demo speed: a traverse takes about a second (and gives fewer zones).
                Assert.Equal(0, Call(r => unit.WriteCmd(3, null, "SPD=1 6.5", r, 0, unit.CallBacks())));
                window.Activate();
                HotKeys.Test(main, new KeyEventArgs(Keys.D | Keys.Control | Keys.Alt));

                Chart chart = window.Controls.OfType<Chart>().Single();
                Series profile = chart.Series["Series0_1"], trend = chart.Series["Series1_1"];
                WaitFor(() => profile.Points.Count > 1 && trend.Points.Count(p => !p.IsEmpty) >= 2, 60, "profiles and averages");
                Assert.Equal(new double[] { 12, 6, 11, 7 }, chart.ChartAreas[0].AxisY.StripLines.Select(l => l.IntervalOffset).ToArray());

                // Upper limits set through the program below every reading (the demo's are about 6
                // to 12): the charts follow, each zone in alarm.
                Assert.Equal(0, Call(r => unit.SetScanAlert(1, 1, 0, 4f, null, r)));
                Assert.Equal(0, Call(r => unit.SetScanAlarm(1, 1, 0, 5f, null, r)));
                WaitFor(() => chart.ChartAreas[0].AxisY.StripLines[0].IntervalOffset == 5 && chart.ChartAreas[0].AxisY.StripLines[2].IntervalOffset == 4, 20, "new alarm lines");
                int points = trend.Points.Count(p => !p.IsEmpty);
                WaitFor(() => trend.Points.Count(p => !p.IsEmpty) > points, 20, "next scan");
                Assert.All(profile.Points, p => Assert.Equal(StatusColours.Alarm, p.Color));
            }
            finally
            {
                if (unit != null)
                {
                    Call(r => unit.WriteCmd(3, null, "STOP", r, 0, unit.CallBacks()));
                    unit.DisableSD();
                    unit.ComAsync.Disconnect(unit.InterfaceID);
                }
                main.Close();
            }
        }

        /// <summary>
        /// The unit window's Sample on the demo unit (its sensor online): OnlineMode's grab sample
        /// completes when the sensor's averaging bit, read after the frame's poll, has risen and fallen.
        /// Its average is that of the readings the frame measured: the sensor's 12 shaped by the demo
        /// curve at the parked frame's position (0.5), with the frame's 2% noise.
        /// </summary>
        [Fact]
        public void OnlineMode_GrabSampleCompletesThroughTheFrame()
        {
            var unit = new CommsInterface(ConnectorType.Demo);
            Assert.True(unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = "Demo frame", Engine = new ScanEngine(1) }));
            try
            {
                int result = -1;
                var complete = new ManualResetEventSlim();
                using (var mode = new OnlineMode(unit, err => { result = err; complete.Set(); }, (msg, colour) => { }))
                {
                    Assert.True(mode.Initialise());
                    Assert.True(complete.Wait(20000), "the grab sample did not complete");
                }
                Assert.Equal(0, result);
                Assert.InRange(unit.Sensor.Constituent[0].Average, 5.88f, 6.12f);
            }
            finally
            {
                unit.DisableSD();
                unit.ComAsync.Disconnect(unit.InterfaceID);
            }
        }

        /// <summary>
        /// A bench sample taken by BenchMode on the demo unit's sensor, through the frame (whose poll
        /// is followed by a read of the sensor's sample mode): initialising, sampling, then the averages.
        /// </summary>
        [Fact]
        public void BenchMode_SampleCompletesWithTheSensorsAverages()
        {
            var unit = new CommsInterface(ConnectorType.Demo);
            Assert.True(unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = "Demo frame", Engine = new ScanEngine(1) }));
            try
            {
                Assert.Equal(0, Call(r => unit.SetBenchTime(1, null, r)));
                Assert.Equal(0, Call(r => unit.SetSensorOutputMode((byte)Modes.BENCH, null, r)));
                Assert.Equal(0, Call(r => unit.GetSensorMode(null, r)));
                Assert.Equal("[Bench]", unit.GetSensorModeName());

                int result = -1;
                var complete = new ManualResetEventSlim();
                var messages = new List<string>();
                using (var mode = new BenchMode(unit, err => { result = err; complete.Set(); }, (msg, colour) => { lock (messages) messages.Add(msg); }))
                {
                    Assert.True(mode.Initialise());
                    Assert.False(mode.Initialise());
                    Assert.True(complete.Wait(20000), "the bench sample did not complete");
                }
                Assert.Equal(0, result);
                lock (messages) Assert.Equal("[Sample Complete]", messages[messages.Count - 1]);
                Assert.InRange(unit.Sensor.Constituent[0].Average, 5.88f, 6.12f);
                Assert.InRange(unit.Sensor.Constituent[1].Average, 23.52f, 24.48f);
            }
            finally
            {
                unit.DisableSD();
                unit.ComAsync.Disconnect(unit.InterfaceID);
            }
        }
    }
}
