using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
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

        /// <summary>
        /// A bench sample taken by BenchMode on the demo unit's sensor, connected to directly (the
        /// sensor's poll gives the sample mode status): initialising, sampling, then the averages.
        /// </summary>
        [Fact]
        public void BenchMode_SampleCompletesWithTheSensorsAverages()
        {
            var unit = new CommsInterface(ConnectorType.Demo);
            unit.ConnectionObject = CommsCommonSettings.SENSOR;
            Assert.True(unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = "Demo sensor", Engine = new NirSensorEngine(0) }));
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
                Assert.Equal(12f, unit.Sensor.Constituent[0].Average, 3);
                Assert.Equal(48f, unit.Sensor.Constituent[1].Average, 3);
            }
            finally
            {
                unit.DisableSD();
                unit.ComAsync.Disconnect(unit.InterfaceID);
            }
        }
    }
}
