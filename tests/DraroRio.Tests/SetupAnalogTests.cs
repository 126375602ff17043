using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DraroRio.Demo;
using weldaRix;
using weldaRix.ConnectionHandling;
using Xunit;

namespace DraroRio.Tests
{
    /// <summary>
    /// The analog and calibration setup screens with the demo unit connected, driven through their
    /// own handlers as a user would touch them.
    /// </summary>
    public class SetupAnalogTests
    {
        static readonly MouseEventArgs Touch = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

        /// <summary>A fresh demo unit, made the active one (the screens take the active unit).</summary>
        static CommsInterface ConnectDemo()
        {
            var unit = new CommsInterface(ConnectorType.Demo);
            Assert.True(unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = DemoDEFS.DemoUnit[0].UnitName, Engine = new ScanEngine(0) }));
            CommsCommonSettings.ActiveIndex = ConnectedUnits.Items.Add(unit);
            // Connected: the active calibration and its constituents have been read.
            ReportsTests.WaitFor(() => unit.EnabledConstituents.Count > 0);
            return unit;
        }

        static void Close(frmContainer main, CommsInterface unit)
        {
            main.Close();
            unit.DisableSD();
            unit.ComAsync.Disconnect(unit.InterfaceID);
            CommsCommonSettings.ActiveIndex = 0;
        }

        /// <summary>Runs one of the form's event handlers.</summary>
        static void On(Form frm, string handler, object sender, EventArgs e)
        {
            frm.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new[] { sender, e });
        }

        static T Opened<T>() where T : Form
        {
            ReportsTests.WaitFor(() => Application.OpenForms.OfType<T>().Any(f => f.Visible));
            return Application.OpenForms.OfType<T>().Last(f => f.Visible);
        }

        static Label Find(Form frm, string name)
        {
            return (Label)frm.Controls.Find(name, true).Single();
        }

        static frmAnalogSensorOut1 OpenAnalogOutputs(frmContainer main)
        {
            frmSubContainer sb = main.ShowSetupScreen((m, s) => new frmAnalog(m, s));
            frmAnalog analog = Opened<frmAnalog>();
            On(analog, "pbxSensorOut_MouseUp", null, Touch);
            return Opened<frmAnalogSensorOut1>();
        }

        static frmEditCal OpenCalFromMenu(frmContainer main)
        {
            main.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text.Contains("Cal Parameters")).PerformClick();
            return Opened<frmEditCal>();
        }

        [Fact]
        public void AnalogHi_EnteredOnItsKeypad_IsWrittenToTheUnitAndShownWhenReopened()
        {
            CommsInterface unit = ConnectDemo();
            var main = new frmContainer { vClient = ReportsTests.NewClient() };
            main.Show();
            try
            {
                frmAnalogSensorOut1 out1 = OpenAnalogOutputs(main);
                Label hi = Find(out1, "labAnalogHi");
                ReportsTests.WaitFor(() => hi.Text == 100f.ToString("F2", unit.curCulture) && unit.AnalogLimit.Hi.Max == 1000f);

                On(out1, "labAnalogHi_Click", hi, EventArgs.Empty);
                frmKeyPad keypad = Opened<frmKeyPad>();
                // Keyed on a machine whose culture groups with the keypad's dot.
                var culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try { LicenceTests.Press(keypad, "5", "5", "Dot", "5", "ENT"); }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
                ReportsTests.WaitFor(() => keypad.IsDisposed && unit.Sensor.Analogs[0].Hi == 55.5f);

                out1.MdiParent.Close();
                unit.Sensor.Analogs[0].Hi = 0f;   // only the unit still holds 55.5
                Label reopened = Find(OpenAnalogOutputs(main), "labAnalogHi");
                ReportsTests.WaitFor(() => reopened.Text == 55.5f.ToString("F2", unit.curCulture));
            }
            finally { Close(main, unit); }
        }

        [Fact]
        public void OutputCalibration_OpensFromTheRightArrow_OnlyFromDiagnosticsPrivilegeUp()
        {
            CommsInterface unit = ConnectDemo();
            var main = new frmContainer { vClient = ReportsTests.NewClient() };
            main.Show();
            try
            {
                FieldInfo right = typeof(frmSubContainer).GetField("btnRight", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.True(main.vClient.ValidatePassword("1111"));
                frmAnalogSensorOut1 out1 = OpenAnalogOutputs(main);
                Application.DoEvents();
                Assert.False(((Button)right.GetValue(out1.MdiParent)).Visible);
                out1.MdiParent.Close();

                Assert.True(main.vClient.ValidatePassword("3333"));
                out1 = OpenAnalogOutputs(main);
                var arrow = (Button)right.GetValue(out1.MdiParent);
                ReportsTests.WaitFor(() => arrow.Visible);
                arrow.PerformClick();
                frmAnalogSensorOut2 out2 = Opened<frmAnalogSensorOut2>();

                // Calibration waits for a fixed current on the selected output, again after a switch.
                Label adjust = Find(out2, "labAdjust");
                Application.DoEvents();
                Assert.False(adjust.Enabled);
                On(out2, "pbx18mA_MouseUp", null, Touch);
                ReportsTests.WaitFor(() => adjust.Enabled);
                On(out2, "pbxAnalogSelect_MouseUp", null, Touch);
                Assert.False(adjust.Enabled);
            }
            finally { Close(main, unit); }
        }

        [Fact]
        public void CalSpan_EnteredOnItsKeypad_IsRefusedOutsideTheLimits_ElseWrittenToTheUnitAndShownWhenReopenedFromTheMenu()
        {
            CommsInterface unit = ConnectDemo();
            var main = new frmContainer { vClient = ReportsTests.NewClient() };
            main.Show();
            try
            {
                frmEditCal cal = OpenCalFromMenu(main);
                int edit = unit.Sensor.CalIndex;
                Label span = Find(cal, "labSpan");
                ReportsTests.WaitFor(() => Find(cal, "labCalName").Text == "Paper" && unit.Sensor.SpanLimit.Max == 100f);

                On(cal, "labSpan_Click", span, EventArgs.Empty);
                frmKeyPad keypad = Opened<frmKeyPad>();
                LicenceTests.Press(keypad, "2", "5", "0", "ENT");   // span limits -100..100: refused
                Application.DoEvents();
                Assert.False(keypad.IsDisposed);
                Assert.Equal(0f, unit.Sensor.CAL[edit].Constituent[0].Span);
                LicenceTests.Press(keypad, "C", "4", "2", "ENT");
                Assert.True(keypad.IsDisposed);
                ReportsTests.WaitFor(() => span.Text == FN.FormatFloat2String(42f, 2));
                // Renamed: the name is stored on the edited calibration alone.
                string first = unit.Sensor.CAL[0].Name;
                cal.GetType().GetMethod("ReturnSetCalName", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cal, new object[] { "Tissue" });

                cal.MdiParent.Close();
                unit.Sensor.CAL[edit].Constituent[0].Span = 0f;   // only the unit still holds 42
                unit.Sensor.CAL[edit].Name = string.Empty;        // and the new name
                cal = OpenCalFromMenu(main);
                Label reopened = Find(cal, "labSpan");
                ReportsTests.WaitFor(() => reopened.Text == FN.FormatFloat2String(42f, 2) && Find(cal, "labCalName").Text == "Tissue");
                Assert.Equal(first, unit.Sensor.CAL[0].Name);
            }
            finally { Close(main, unit); }
        }

        [Fact]
        public void CalDisable_IsWrittenToTheUnitAndHoldsWhenReopened_ThenEnableIsWritten()
        {
            CommsInterface unit = ConnectDemo();
            var main = new frmContainer { vClient = ReportsTests.NewClient() };
            main.Show();
            try
            {
                frmEditCal cal = OpenCalFromMenu(main);
                int edit = unit.Sensor.CalIndex;
                Label cef = Find(cal, "labCEFchange");
                ReportsTests.WaitFor(() => Find(cal, "labCalName").Text == "Paper" && unit.Sensor.SpanLimit.Max == 100f);
                Assert.Equal("[Disable]", cef.Text);   // the demo calibration's mask B: constituents 0, 1, 3

                On(cal, "labCEFchange_Click", cef, EventArgs.Empty);
                ReportsTests.WaitFor(() => unit.Sensor.CAL[edit].ConstituentMask == 0xA);

                cal.MdiParent.Close();
                unit.Sensor.CAL[edit].Constituent[0].Enabled = true;   // only the unit still holds the disable
                cal = OpenCalFromMenu(main);
                cef = Find(cal, "labCEFchange");
                ReportsTests.WaitFor(() => cef.Text == "[Enable]");

                On(cal, "labCEFchange_Click", cef, EventArgs.Empty);
                ReportsTests.WaitFor(() => unit.Sensor.CAL[edit].ConstituentMask == 0xB && cef.Text == "[Disable]");
            }
            finally { Close(main, unit); }
        }
    }
}
