/*
 * Lets a user calibrate the three analog outputs of the active unit. While the page is shown, it
 * listens to the unit's poll replies and settings changes. Each poll reply requests the selected
 * output's current, and the callback writes it to labCurrent. The 2 mA and 18 mA buttons ask the
 * unit to hold a fixed current; once the unit replies without error, the fixed point and keypad
 * limits are stored and the adjust label is enabled. Clicking that label opens a keypad within the
 * fixed point ±1 mA, and the entered value is sent as a calibration, while closing the page
 * releases the output.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using weldaRix;

namespace DraroRio
{
    /// <summary>
    /// Page that drives the selected analog output to a fixed 2 or 18 mA, shows the measured
    /// current and sends a calibration value entered on the keypad.
    /// </summary>
    public class frmAnalogSensorOut2 : ThreadSafeForm
    {
        /// <summary>
        /// Top-level container, passed on to the keypad form together with sb.
        /// </summary>
        private frmContainer mn;
        /// <summary>
        /// MDI parent of this page; it shows the navigation arrows and hosts the keypad form.
        /// </summary>
        private frmSubContainer sb;
        /// <summary>
        /// Unit that was active when the page was built; all events, requests and
        /// SelectedAnalogOutput go through it, so the page stays bound to that unit.
        /// </summary>
        private CommsInterface CommsUnit;
        /// <summary>
        /// Sensor data of CommsUnit, read for the enable bits and the measured output currents.
        /// </summary>
        private UnitStructures.SensorClass Sensor;
        /// <summary>
        /// Counts settings changes this page expects to cause itself, so their refresh events are
        /// skipped. Nothing shown here increments it, so every event currently reloads the screen.
        /// </summary>
        private byte ChangesMadeCounter = 0;
        private bool blHidden = false;
        /// <summary>
        /// Fixed point last confirmed by the unit on the selected output, 0 while none is set there.
        /// Calibration is sent against this value, and it sets the keypad limits of ±1 mA.
        /// </summary>
        private byte bytFixedCurrentValue = 0;
        /// <summary>
        /// Value the keypad opens with, parsed again from labAdjust's text on each click.
        /// </summary>
        private float fltCurAdjust = 0.0f;
        /// <summary>
        /// Keypad range; it starts at the 2 mA limits and is replaced whenever the unit confirms a
        /// fixed point.
        /// </summary>
        private float fltCurrentMax = 3.0f, fltCurrentMin = 1.0f;

        private IContainer components = null;
        private Label labTitle;
        private Label labEnterSetupTitle;
        private PictureBox pbxAnalogSelect;
        private Label labCurrent;
        private Label labAnalogTitle;
        private Label label8;
        private Label labAdjust;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label labDetected;
        private PictureBox pbx2mA;
        private PictureBox pbx18mA;


        /// <summary>
        /// The page must be built while the wanted unit is the active one, because CommsUnit is
        /// looked up from ActiveIndex here.
        /// </summary>
        public frmAnalogSensorOut2(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            // Hosts the page as an MDI child that fills the sub container.
            this.MdiParent = parent;
            mn = Grandparent;
            CommsUnit = ConnectedUnits.Items.Index(CommsCommonSettings.ActiveIndex);
            Sensor = CommsUnit.Sensor;
            sb = parent;
            this.Dock = DockStyle.Fill;
        }


        /// <summary>
        /// Hides the right arrow and shows the left one, so from this page the user can only go
        /// back.
        /// </summary>
        private void frmAnalogSensorOut2_Activated(object sender, EventArgs e)
        {
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(true);
        }


        /// <summary>
        /// Handlers are attached on show and detached only once on hide. The blHidden guard stops
        /// repeated hide events from unsubscribing twice.
        /// </summary>
        private void frmAnalogSensorOut2_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                blHidden = false;
                // Subscribing and loading here means the screen is refreshed every time the page
                // is shown, not only when it is created.
                CommsUnit.PollResponse += MoistureDataReceived;
                CommsUnit.StoredSettingsChanged += SettingsChangedRefresh;
                LoadScreenValues();
            }
            else
            {
                if (!blHidden)
                {
                    blHidden = true;
                    CommsUnit.PollResponse -= MoistureDataReceived;
                    CommsUnit.StoredSettingsChanged -= SettingsChangedRefresh;
                }
            }
        }

        private void frmAnalogSensorOut2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases analog output control when the page closes, so the output does not stay
            // pinned at the fixed current.
            CommsUnit.ReleaseAnalogOutput(1, null, null, 0, true);
        }


        /// <summary>
        /// The parameters have the same shape as the comms callbacks and are not used; the call
        /// simply redraws the screen.
        /// </summary>
        private void LoadScreenValues(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
            UpdateScreen();
        }

        private void UpdateScreen(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
            // The body runs only when OnSameThread returns true; otherwise it is handed a lambda
            // that repeats this call with the same arguments.
            if (OnSameThread(() => UpdateScreen(intCount, ErrCode, Response)))
            {
                // Output indices are zero based, so index 0 is shown as Analog 1.
                labAnalogTitle.Text = Language.Translate("Analog") + " " + (CommsUnit.SelectedAnalogOutput + 1).ToString();
                CheckEnabled();
            }
        }

        private void CheckEnabled()
        {
            // AnalogsEnabled is tested with one bit per output: output index 0 tests bit 1,
            // index 1 tests 2, and index 2 tests 4.
            var Detected = (Sensor.AnalogsEnabled & (1 << CommsUnit.SelectedAnalogOutput)) == (1 << CommsUnit.SelectedAnalogOutput);
            labDetected.Text = Detected ? Language.Translate("Detected") : Language.Translate("Not Detected");

            labAdjust.Enabled = Detected && bytFixedCurrentValue != 0;
            // The fixed-current buttons and the reading need only the output to be detected.
            pbx18mA.Enabled = Detected;
            pbx2mA.Enabled = Detected;
            labCurrent.Enabled = Detected;
        }

        private void MoistureDataReceived(object myObject, EventArgs myEventArgs)
        {
            // Each poll reply triggers a current read of the selected output; the value is read
            // back from Sensor.Analogs in UpdateScreenDel.
            CommsUnit.GetOutputCurrent(1, CommsUnit.SelectedAnalogOutput, this, UpdateScreenDel, 1, false);
        }

        /// <summary>
        /// Callback for GetOutputCurrent; the reading is shown with one decimal in the unit's
        /// culture, so 12.34 becomes 12.3.
        /// </summary>
        private void UpdateScreenDel(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
            if (OnSameThread(() => UpdateScreenDel(intCount, ErrCode, Response)))
            {
                labCurrent.Text = Sensor.Analogs[CommsUnit.SelectedAnalogOutput].OutputCurrent.ToString("F1", CommsUnit.curCulture);
            }
        }

        /// <summary>
        /// Handler for StoredSettingsChanged: while the counter is above zero, each event only
        /// counts it down by one; otherwise the screen is reloaded.
        /// </summary>
        private void SettingsChangedRefresh()
        {
            if (ChangesMadeCounter > 0)
            {
                ChangesMadeCounter--;
            }
            else
            {
                ChangesMadeCounter = 0;
                LoadScreenValues();
            }
        }
        
        /// <summary>
        /// Shows the pressed image while the button is held; the selection changes only on release.
        /// </summary>
        private void pbxAnalogSelect_MouseDown(object sender, MouseEventArgs e)
        {
            pbxAnalogSelect.Image = Properties.Resources.b2_40px_btn_U_arrow_Down_11_;
        }

        private void pbxAnalogSelect_MouseUp(object sender, MouseEventArgs e)
        {
            pbxAnalogSelect.Image = Properties.Resources.a9_40px_btn_U_arrow_Up_9_;
            // Cycles through output indices 0, 1 and 2.
            if (CommsUnit.SelectedAnalogOutput == 2)
            {
                CommsUnit.SelectedAnalogOutput = 0;
            }
            else
            {
                CommsUnit.SelectedAnalogOutput++;
            }
            bytFixedCurrentValue = 0;   // none set on the new output yet
            // Reloading redraws the title, and with the fixed point cleared it disables labAdjust
            // until a new point is confirmed.
            LoadScreenValues();
        }

        private void pbx2mA_MouseDown(object sender, MouseEventArgs e)
        {
            pbx2mA.Image = Properties.Resources.a5_54px_btn_Down_5_;
        }

        private void pbx2mA_MouseUp(object sender, MouseEventArgs e)
        {
            pbx2mA.Image = Properties.Resources.a4_54px_btn_Up__4_;
            // The step tag 2 or 18 tells ReturnSetFixedCurrent which fixed point was set.
            CommsUnit.SetOutputCurrent(1, 2.0f, CommsUnit.SelectedAnalogOutput, this, ReturnSetFixedCurrent, 2, true);
        }

        private void pbx18mA_MouseDown(object sender, MouseEventArgs e)
        {
            pbx18mA.Image = Properties.Resources.a5_54px_btn_Down_5_;
        }

        private void pbx18mA_MouseUp(object sender, MouseEventArgs e)
        {
            pbx18mA.Image = Properties.Resources.a4_54px_btn_Up__4_;
            CommsUnit.SetOutputCurrent(1, 18.0f, CommsUnit.SelectedAnalogOutput, this, ReturnSetFixedCurrent, 18, true);
        }

        /// <summary>
        /// Callback for SetOutputCurrent; on a non-zero ErrCode nothing changes, so any earlier
        /// fixed point and its limits stay in place.
        /// </summary>
        private void ReturnSetFixedCurrent(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
            // The label goes through a thread-safe helper because this callback is not brought
            // onto the UI thread here, unlike UpdateScreen.
            if (ErrCode == 0)
            {
                // Encourage the user to calibrate
                UIupdate.SetControlPropertyThreadSafe(labAdjust, "Enabled", true);

                // Any tag other than 2 is treated as 18 mA. Limits are the fixed point ±1, for
                // example 17 to 19 mA for 18.
                if (intCount == 2)
                {
                    bytFixedCurrentValue = 2;
                    fltCurrentMax = 3.0f;
                    fltCurrentMin = 1.0f;
                }
                else
                {
                    bytFixedCurrentValue = 18;
                    fltCurrentMax = 19.0f;
                    fltCurrentMin = 17.0f;
                }
            }
        }

        private void labAdjust_Click(object sender, EventArgs e)
        {
            // Text that cannot be parsed, such as the initial label text, starts the keypad at 0.
            if (!float.TryParse(labAdjust.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out fltCurAdjust)) fltCurAdjust = 0.0f;
            // The keypad gets the range set by the last confirmed fixed point, shows three
            // decimals and returns its value through ReturnCalCurrent.
            frmKeyPad frmKeys = new frmKeyPad(
                mn, sb, 15, 10,
                fltCurrentMin, fltCurrentMax, "F3",
                ReturnCalCurrent, fltCurAdjust, "", "");
            // The keypad is shown as the next page of the sub container, so its value arrives
            // later through the callback rather than from this call.
            sb.ShowNextForm(frmKeys, false);
        }

        private void ReturnCalCurrent(float fltVal, string strVal)
        {
            // The label keeps the entered value to three decimals, so the next click reopens the
            // keypad at that value.
            labAdjust.Text = fltVal.ToString("F3", CommsUnit.curCulture);
            // Sends the entered reading against the fixed point last confirmed by the unit on the
            // selected output (the keypad opens only once one is set).
            CommsUnit.CalibrateOutputCurrent(1, bytFixedCurrentValue, CommsUnit.SelectedAnalogOutput, fltVal, null, null, 0, true);
        }

        /// <summary>
        /// Sets a control's text and reposts itself with BeginInvoke when called off the UI thread;
        /// while the page is hidden it does nothing.
        /// </summary>
        private void UpdateControls(Control Ctrl, string strText)
        {
            MethodInvoker action = null;

            if (this.Visible)
            {
                if (this.InvokeRequired)
                {
                    if (action == null)
                        action = delegate ()
                        {
                            UpdateControls(Ctrl, strText);
                        };

                    this.BeginInvoke(action);
                }
                else
                {
                    Ctrl.Text = strText;
                }
            }
        }

        /// <summary>
        /// Used by labAdjust to show a hand cursor over the clickable label; the check avoids
        /// reassigning the cursor on every move.
        /// </summary>
        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control ctrl = (Control)sender;
            if (ctrl.Cursor != Cursors.Hand) ctrl.Cursor = Cursors.Hand;
        }

        private void Gen_MouseLeave(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            ctrl.Cursor = Cursors.Default;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and texts come from the form's resources; the code sets only images, colours
        /// and the event wiring.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAnalogSensorOut2));
            this.labTitle = new Label();
            this.labEnterSetupTitle = new Label();
            this.pbxAnalogSelect = new PictureBox();
            this.labCurrent = new Label();
            this.labAnalogTitle = new Label();
            this.label8 = new Label();
            this.labAdjust = new Label();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.labDetected = new Label();
            this.pbx2mA = new PictureBox();
            this.pbx18mA = new PictureBox();
            ((ISupportInitialize)(this.pbxAnalogSelect)).BeginInit();
            ((ISupportInitialize)(this.pbx2mA)).BeginInit();
            ((ISupportInitialize)(this.pbx18mA)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            resources.ApplyResources(this.labTitle, "labTitle");
            this.labTitle.Name = "labTitle";
            // 
            // labEnterSetupTitle
            // 
            resources.ApplyResources(this.labEnterSetupTitle, "labEnterSetupTitle");
            this.labEnterSetupTitle.Name = "labEnterSetupTitle";
            // 
            // pbxAnalogSelect
            // 
            resources.ApplyResources(this.pbxAnalogSelect, "pbxAnalogSelect");
            this.pbxAnalogSelect.Image = Properties.Resources.a9_40px_btn_U_arrow_Up_9_;
            this.pbxAnalogSelect.Name = "pbxAnalogSelect";
            this.pbxAnalogSelect.TabStop = false;
            this.pbxAnalogSelect.MouseDown += new MouseEventHandler(this.pbxAnalogSelect_MouseDown);
            this.pbxAnalogSelect.MouseUp += new MouseEventHandler(this.pbxAnalogSelect_MouseUp);
            // 
            // labCurrent
            // 
            resources.ApplyResources(this.labCurrent, "labCurrent");
            this.labCurrent.ForeColor = Color.Red;
            this.labCurrent.Name = "labCurrent";
            // 
            // labAnalogTitle
            // 
            resources.ApplyResources(this.labAnalogTitle, "labAnalogTitle");
            this.labAnalogTitle.Name = "labAnalogTitle";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // labAdjust
            // 
            resources.ApplyResources(this.labAdjust, "labAdjust");
            this.labAdjust.ForeColor = Color.DodgerBlue;
            this.labAdjust.Name = "labAdjust";
            this.labAdjust.Click += new EventHandler(this.labAdjust_Click);
            this.labAdjust.MouseLeave += new EventHandler(this.Gen_MouseLeave);
            this.labAdjust.MouseMove += new MouseEventHandler(this.Gen_MouseMove);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labDetected
            // 
            resources.ApplyResources(this.labDetected, "labDetected");
            this.labDetected.Name = "labDetected";
            // 
            // pbx2mA
            // 
            resources.ApplyResources(this.pbx2mA, "pbx2mA");
            this.pbx2mA.Image = Properties.Resources.a4_54px_btn_Up__4_;
            this.pbx2mA.Name = "pbx2mA";
            this.pbx2mA.TabStop = false;
            this.pbx2mA.MouseDown += new MouseEventHandler(this.pbx2mA_MouseDown);
            this.pbx2mA.MouseUp += new MouseEventHandler(this.pbx2mA_MouseUp);
            // 
            // pbx18mA
            // 
            resources.ApplyResources(this.pbx18mA, "pbx18mA");
            this.pbx18mA.Image = Properties.Resources.a4_54px_btn_Up__4_;
            this.pbx18mA.Name = "pbx18mA";
            this.pbx18mA.TabStop = false;
            this.pbx18mA.MouseDown += new MouseEventHandler(this.pbx18mA_MouseDown);
            this.pbx18mA.MouseUp += new MouseEventHandler(this.pbx18mA_MouseUp);
            // 
            // frmAnalogSensorOut2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this.pbx18mA);
            this.Controls.Add(this.pbx2mA);
            this.Controls.Add(this.labDetected);
            this.Controls.Add(this.pbxAnalogSelect);
            this.Controls.Add(this.labCurrent);
            this.Controls.Add(this.labAnalogTitle);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labAdjust);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labEnterSetupTitle);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmAnalogSensorOut2";
            this.Activated += new EventHandler(this.frmAnalogSensorOut2_Activated);
            this.FormClosing += new FormClosingEventHandler(this.frmAnalogSensorOut2_FormClosing);
            this.VisibleChanged += new EventHandler(this.frmAnalogSensorOut2_VisibleChanged);
            ((ISupportInitialize)(this.pbxAnalogSelect)).EndInit();
            ((ISupportInitialize)(this.pbx2mA)).EndInit();
            ((ISupportInitialize)(this.pbx18mA)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
