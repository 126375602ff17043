using System;
using System.Drawing;
using System.IO;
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
    /// The main window with a licence of its own and the demo unit connected as the program
    /// connects it (the active unit), with a product code set (frmConstants edits only with one).
    /// The settings are put back afterwards.
    /// </summary>
    public class SetupFixture : IDisposable
    {
        public readonly frmContainer Main;
        public readonly CommsInterface Unit = DORDANOR_DeviceManeger.DemoPort();
        private readonly int OldProductCode = GeneralSettings.ProductCode;
        private readonly int OldActiveIndex = CommsCommonSettings.ActiveIndex;
        private readonly bool Connected;

        public SetupFixture()
        {
            Main = new frmContainer { vClient = new garroLio.ValidateClient("DraroRio", TestFolders.New("draro-setup")) };
            Main.Show();
            if (!Unit.Connected)
            {
                Assert.True(Unit.Connect(new CommsInitialiserArgs { CommsType = ConnectorType.Demo, Description = DemoDEFS.DemoUnit[0].UnitName, Engine = new ScanEngine(0) }));
                Connected = true;
            }
            CommsCommonSettings.ActiveIndex = ConnectedUnits.Items.Add(Unit);
            GeneralSettings.ProductCode = 1;
            ReportsTests.WaitFor(() => Unit.EnabledConstituents.Count > 0);
        }

        public void Dispose()
        {
            GeneralSettings.ProductCode = OldProductCode;
            CommsCommonSettings.ActiveIndex = OldActiveIndex;
            Main.Close();
            if (Connected)
            {
                Unit.DisableSD();
                Unit.ComAsync.Disconnect(Unit.InterfaceID);
            }
        }
    }

    /// <summary>
    /// The setup screens opened as the program opens them (the main window's menu, the pages'
    /// buttons and arrows), working on the demo unit through their own handlers.
    /// </summary>
    public class SetupFactoryTests : IClassFixture<SetupFixture>
    {
        private static readonly MouseEventArgs Touch = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        private readonly SetupFixture Fx;

        public SetupFactoryTests(SetupFixture fx)
        {
            Fx = fx;
        }

        [Fact]
        public void Constants_ValueEnteredOnTheKeypad_IsWrittenToTheUnitAndShownOnReopening()
        {
            Fx.Main.vClient.ValidatePassword("4444");
            string expected = 123f.ToString("F2", Fx.Unit.curCulture);
            frmSubContainer sb = OpenFromMenu("Constants");
            try
            {
                var screen = Page<frmConstants>(sb);
                // The keypad's limits are the unit's (C1*0), not the defaults (-2, 2).
                ReportsTests.WaitFor(() => Fx.Unit.Sensor.ConstantLimits.Max == 10000);
                Call(screen, "labConst_Click", Get<Label>(screen, "K3"), EventArgs.Empty);
                LicenceTests.Press(Page<frmKeyPad>(sb), "1", "2", "3", "ENT");
                ReportsTests.WaitFor(() => Get<Label>(screen, "K3").Text == expected);
            }
            finally { sb.Close(); }

            Fx.Unit.Sensor.Constituent[0].Constants[3, 1] = 0;
            sb = OpenFromMenu("Constants");
            try
            {
                var screen = Page<frmConstants>(sb);
                ReportsTests.WaitFor(() => Get<Label>(screen, "K3").Text == expected);
            }
            finally { sb.Close(); }
        }

        [Fact]
        public void Constants_CanBeEditedFromPrivilegeFourOnly()
        {
            Fx.Main.vClient.ValidatePassword("3333");
            frmSubContainer sb = OpenFromMenu("Constants");
            try { Assert.False(Get<Label>(Page<frmConstants>(sb), "C1").Enabled); }
            finally { sb.Close(); }

            Fx.Main.vClient.ValidatePassword("4444");
            sb = OpenFromMenu("Constants");
            try { Assert.True(Get<Label>(Page<frmConstants>(sb), "C1").Enabled); }
            finally { sb.Close(); }
        }

        [Fact]
        public void Diagnostics_RightArrowPage_ShowsTheSensorsReadings()
        {
            frmSubContainer sb = OpenFromMenu("Diagnostics");
            try
            {
                Page<frmDiagnostics2>(sb);
                Get<Button>(sb, "btnRight").PerformClick();
                var page = Page<frmDiagnostics3>(sb);
                // Cooler temperature (TEMP?) and +15V (VP?, read with the supplies).
                ReportsTests.WaitFor(() => page.Controls["labValue1"].Text == 35.2f.ToString("F2", Fx.Unit.curCulture)
                                        && page.Controls["labValue6"].Text == 15.1f.ToString("F2", Fx.Unit.curCulture));
            }
            finally { sb.Close(); }
        }

        [Fact]
        public void Diagnostics_AStatusBitTurnsOnlyItsOwnBoxRed()
        {
            frmSubContainer sb = OpenFromMenu("Diagnostics");
            Fx.Unit.DisableSD();
            try
            {
                var screen = Page<frmDiagnostics2>(sb);
                Fx.Unit.Sensor.Status = 32;   // a detector fault
                Call(screen, "MoistureDataReceived", null, EventArgs.Empty);
                Assert.Equal(Color.FromArgb(192, 0, 0).ToArgb(), BoxColour(screen, "panDetector"));
                Assert.Equal(Color.FromArgb(0, 192, 0).ToArgb(), BoxColour(screen, "panMotor"));
            }
            finally
            {
                Fx.Unit.Sensor.Status = 0;
                Fx.Unit.EnableSD();
                sb.Close();
            }
        }

        [Fact]
        public void Agc_FixedGainEnteredOnTheKeypad_IsWrittenAndReadBackOnReopening()
        {
            string expected = 12f.ToString("F2", Fx.Unit.curCulture);
            frmSubContainer sb = OpenFromMenu("Factory");
            try
            {
                var factory = Page<frmFactory>(sb);
                Call(factory, "pbxAGC_MouseUp", null, Touch);
                var agc = Page<frmAGC>(sb);
                ReportsTests.WaitFor(() => Fx.Unit.Sensor.FixedGainLimits.Max == 255);
                Call(agc, "labFixedGain_Click", null, EventArgs.Empty);
                LicenceTests.Press(Page<frmKeyPad>(sb), "1", "2", "ENT");
                ReportsTests.WaitFor(() => Get<Label>(agc, "labFixedGain").Text == expected);
                agc.Close();

                Fx.Unit.Sensor.FixedGain = 0;
                Call(factory, "pbxAGC_MouseUp", null, Touch);
                agc = Page<frmAGC>(sb);
                ReportsTests.WaitFor(() => Get<Label>(agc, "labFixedGain").Text == expected);
            }
            finally { sb.Close(); }
        }

        [Fact]
        public void Eeprom_RestoreNeedsTheRightPassword_ThenTheSensorHasItsDefaultsAgain()
        {
            Fx.Unit.SetFixedGain(7);
            Assert.Equal(7f, FixedGainOfTheUnit());
            frmSubContainer sb = OpenFromMenu("Engineering");
            try
            {
                Call(Page<frmEngineering2>(sb), "pbxEEPROM_MouseUp", null, Touch);
                Call(Page<frmEEPROM>(sb), "labRestore_MouseUp", null, Touch);
                frmKeyPad keypad = Page<frmKeyPad>(sb);

                LicenceTests.Press(keypad, "9", "9", "9", "9", "ENT");
                Assert.False(keypad.IsDisposed);
                Assert.Equal(7f, FixedGainOfTheUnit());

                LicenceTests.Press(keypad, "C", "4", "4", "4", "4", "ENT");
                ReportsTests.WaitFor(() => FixedGainOfTheUnit() == 1f);
            }
            finally { sb.Close(); }
        }

        /// <summary>Clicks the main window's menu item; gives the setup window it opened.</summary>
        private frmSubContainer OpenFromMenu(string item)
        {
            Form[] before = Fx.Main.OwnedForms;
            Fx.Main.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
            return Fx.Main.OwnedForms.Except(before).OfType<frmSubContainer>().Single();
        }

        /// <summary>The setup window's open page of type T (the last one opened).</summary>
        private static T Page<T>(frmSubContainer sb) where T : Form
        {
            ReportsTests.WaitFor(() => sb.MdiChildren.OfType<T>().Any(f => !f.IsDisposed));
            return sb.MdiChildren.OfType<T>().Last(f => !f.IsDisposed);
        }

        private float FixedGainOfTheUnit()
        {
            var done = new ManualResetEventSlim();
            Fx.Unit.GetFixedGain(null, (c, e, r) => done.Set());
            Assert.True(done.Wait(5000), "no reply");
            return Fx.Unit.Sensor.FixedGain;
        }

        private static int BoxColour(Form screen, string panel)
        {
            return ((Bitmap)Get<Panel>(screen, panel).BackgroundImage).GetPixel(0, 0).ToArgb();
        }

        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
