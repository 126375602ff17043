/*
 * Shows and edits one analog input of the active connected unit, using constituent index 3 for its
 * damp, units and output value. Showing the form subscribes to the unit's poll and
 * settings-changed events and requests the stored settings, and the last of those requests is
 * given UpdateScreen as its callback. Hiding the form unsubscribes from both events. Each poll
 * response starts a two-step chain in GetFrequentValues that reads the input, then fills the input
 * and output labels. Clicking a blue label either cycles the input type or opens a bounded keypad
 * or keyboard, whose callback sends the value only when it differs.
 */
using System.Windows.Forms;
using weldaRix;
using DraroRio.UnitStructures;

namespace DraroRio
{
    public partial class frmAnalogSensorIn1 : ThreadSafeForm
    {
        // Class constructor-----------------------------------------
        public frmAnalogSensorIn1(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            // Set the cf as the parent form
            this.MdiParent = parent;
            
            // Set the communications unit reference in the calling form...
            mn = Grandparent;
            // The unit is looked up once here, so later changes to the active index do not
            // retarget this form.
            CommsUnit = ConnectedUnits.Items.Index(CommsCommonSettings.ActiveIndex);

            // Copy the sensor values
            this.Sensor = CommsUnit.Sensor;

            // Hook all the controls...
            this.sb = parent;
            this.Dock = DockStyle.Fill;
        }
        // Class constructor-----------------------------------------

        // ------------------------------ Declarations ------------------------------

        private frmContainer mn;
        private frmSubContainer sb;
        private CommsInterface CommsUnit;
        private SensorClass Sensor;
        /// <summary>
        /// Number of settings-changed notifications to skip before the screen reloads, as used in
        /// SettingsChangedRefresh.
        /// </summary>
        byte ChangesMadeCounter = 0;
        /// <summary>
        /// Starts false, so the first hide unsubscribes; once true, further hidden notifications do
        /// not unsubscribe a second time.
        /// </summary>
        private bool blHidden;
        
        
        // ------------------------------ Declarations ------------------------------

        // ------------------------------ Events ------------------------------

        private void frmAnalogSensorIn1_Activated(object sender, System.EventArgs e)
        {
            // Give the form a title
            sb.SetPageTitle(Language.Translate("Analog"));

            // Hide the arrow buttons
            sb.ShowRightArrow(false);
            sb.ShowLeftArrow(false);
        }
        
        private void frmAnalogSensorIn1_VisibleChanged(object sender, System.EventArgs e)
        {
            if (this.Visible)
            {
                blHidden = false;
                // Configure interaction with logger communications...
                CommsUnit.PollResponse += MoistureDataReceived;
                // Both handlers are added every time the form becomes visible, and the blHidden
                // guard limits removal to one per hide.
                CommsUnit.StoredSettingsChanged += SettingsChangedRefresh;

                // Populate the screen with data from the logger
                LoadScreenValues(1);
            }
            else
            {
                // Remove interaction with logger communications...
                if (!blHidden)
                {
                    blHidden = true;
                    CommsUnit.PollResponse -= MoistureDataReceived;
                    CommsUnit.StoredSettingsChanged -= SettingsChangedRefresh;
                }

            }
        }

        // Load all parameter extreme values...
        private void LoadLimits()
        {
            // These limit requests run once, from the form's Load handler.
            CommsUnit.GetConstituentUnitsLimits(3);
            CommsUnit.GetDampLimits(3);
            CommsUnit.GetZeroLimits(3);
            CommsUnit.GetSpanLimits(3);
        }

        // Load the data readings and populate the screen...
        private void LoadScreenValues(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CommsUnit.GetAnalogInputType();
            CommsUnit.GetDamp(3);
            CommsUnit.GetConstituentUnits(3);
            CommsUnit.CalSrc.GetSpan(3, 1);
            // Only this last request carries a callback, so UpdateScreen is the single screen
            // refresh for the whole batch.
            CommsUnit.CalSrc.GetZero(3, 1, this, UpdateScreen);
        }

        // Update the input screen parameters...
        private void UpdateScreen(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // When OnSameThread returns false, the lambda carries the same arguments, so the label
            // updates run only on the path where it returns true.
            if (OnSameThread(() => UpdateScreen(intCount, ErrCode, Response)))
            {
                this.labInputTypeTitle.Text = this.Sensor.AnalogInputTitle;
                this.labInputType.Text = this.Sensor.AnalogInputName;
                this.labUnits.Text = this.Sensor.Constituent[3].Units;
                // Damp is shown with no decimals and zero and span with one, in the unit's
                // culture; for example, a span of 20 shows as "20.0" with a point separator.
                this.labDamp.Text = this.Sensor.Constituent[3].Damp.ToString("F0",CommsUnit.curCulture);
                this.labZero.Text = this.Sensor.AnalogInputZero.ToString("F1", CommsUnit.curCulture);
                this.labSpan.Text = this.Sensor.AnalogInputSpan.ToString("F1", CommsUnit.curCulture);
            }
        }

        private void SettingsChangedRefresh()
        {
            // A settings file has re-populated the logger memory so just update the screen with new parameters
            if (ChangesMadeCounter > 0)
            {
                // A positive count swallows this notification; for example, a count of 2 skips two
                // notifications and the third one reloads the screen.
                ChangesMadeCounter--;
            }
            else
            {
                ChangesMadeCounter = 0;
                // With the count at zero, the screen is reloaded from the unit.
                LoadScreenValues(1);
            }
        }

        private void frmAnalogSensorIn1_Load(object sender, System.EventArgs e)
        {
            // Load all parameter extreme values...
            LoadLimits();
        }

        #region Data Input

        private void MoistureDataReceived(object myObject, System.EventArgs myEventArgs)
        {
            // now we get all close values 5 readings at the same time...
            GetFrequentValues(1);
        }

        private void GetFrequentValues(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            switch (intCount)
            {
                // Step 1 reads the raw input and requests the scaled output, passing this method
                // back as the callback with step 3; any other step value does nothing.
                case 1:
                    // now we get all close values 5 readings at the same time...
                    CommsUnit.GetAnalogInput();

                    CommsUnit.GetAnalogScaledOut(this, GetFrequentValues, 3);
                    break;
                case 3: // This value is taken at the last step and updates the screen with all values together...
                    // Both labels are written together, and only after the scaled-output step.
                    UpdateFrequentValues();
                    break;
            }
        }

        private void UpdateFrequentValues()
        {
            if (OnSameThread(() => UpdateFrequentValues()))
            {
                string labVal = "mA";
                // Input types 0 and 1 show volts, and 2 and 3 show milliamps; for example,
                // AnalogIn 12.34 with type 2 shows "12.3mA".
                if (Sensor.AnalogInputType < 2)
                {
                    labVal = "v";
                }
                this.labInput.Text = Sensor.AnalogIn.ToString("F1", CommsUnit.curCulture) + labVal;
                this.labOutput.Text = Sensor.Constituent[3].Single.ToString("F1", CommsUnit.curCulture);
            }
        }
        #endregion

        #region Screen Events
        private byte AnalogInputTypeImage;
        private void labInputType_Click(object sender, System.EventArgs e)
        {
            // The previous type is kept so that ReturnSetInputType can put it back if the unit
            // reports an error.
            AnalogInputTypeImage = Sensor.AnalogInputType;

            Sensor.AnalogInputType++;
            // Cycles through 0, 1, 2, 3 and back to 0; for example, type 3 becomes 4 and wraps to
            // 0.
            if (Sensor.AnalogInputType >= 4) Sensor.AnalogInputType = 0;
            
            // Send the value to the logger
            CommsUnit.SetAnalogInputType(Sensor.AnalogInputType, this, ReturnSetInputType);

            // The label shows the new name at once, before the unit answers.
            UpdateControls(labInputType, Sensor.AnalogInputName);
        }
        private void ReturnSetInputType(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (ErrCode != 0)
            {
                // Any nonzero error code restores the type saved in labInputType_Click.
                Sensor.AnalogInputType = AnalogInputTypeImage;
            }
        }
        private void labDamp_Click(object sender, System.EventArgs e)
        {
            // Set up the screen parameters
            float mx = CommsUnit.TDampLimits.Max;
            // This local mn holds the lower limit and hides the field of the same name, so the
            // container form is passed as this.mn.
            float mn = CommsUnit.TDampLimits.Min;
            frmKeyPad.ReturnDel callBackFunction = ReturnSetDamp;
            float curVal = Sensor.Constituent[3].Damp;
            string fmt = "F0";
            string ttl = Language.Translate("An In Damp");

            frmKeyPad gp = new frmKeyPad(this.mn, sb, 15, 10, mn, mx, fmt, callBackFunction, curVal, ttl);
            sb.ShowNextForm(gp, false);
        }
        
        private void ReturnSetDamp(float fltVal, string strVal)
        {
            // Validate data
            if (Sensor.Constituent[3].Damp == fltVal) return;

            // An exact float match with the current damp returns early above, so entering the same
            // value again sends nothing.
            CommsUnit.SetDamp(fltVal, 3, null, null, 0, true);
        }
        
        private void labZero_Click(object sender, System.EventArgs e)
        {
            // Set up the screen parameters
            float mx = Sensor.TZeroLimit.Max;
            float mn = Sensor.TZeroLimit.Min;
            frmKeyPad.ReturnDel callBackFunction = ReturnSetZero;
            float curVal = Sensor.AnalogInputZero;
            string fmt = "F1";
            string ttl = Language.Translate("An In Zero");

            frmKeyPad gp = new frmKeyPad(this.mn, sb, 15, 10, mn, mx, fmt, callBackFunction, curVal, ttl);
            sb.ShowNextForm(gp, false);
        }

        private void ReturnSetZero(float fltVal, string strVal)
        {
            // Validate data
            if (this.Sensor.AnalogInputZero == fltVal) return;

            // As with damp, only a value that differs from the current zero is sent, here through
            // CalSrc.
            CommsUnit.CalSrc.SetZero(fltVal, 3, 1, null, null, 0, true);
        }

        
        private void labSpan_Click(object sender, System.EventArgs e)
        {
            // Set up the screen parameters
            float mx = Sensor.TSpanLimit.Max;
            float mn = Sensor.TSpanLimit.Min;
            frmKeyPad.ReturnDel callBackFunction = ReturnSetSpan;
            float curVal = Sensor.AnalogInputSpan;
            string fmt = "F1";
            string ttl = Language.Translate("An In Span");

            frmKeyPad gp = new frmKeyPad(this.mn, sb, 15, 10, mn, mx, fmt, callBackFunction, curVal, ttl);
            sb.ShowNextForm(gp, false);
        }

        private void ReturnSetSpan(float fltVal, string strVal)
        {
            // Validate data
            if (this.Sensor.AnalogInputSpan == fltVal) return;

            // Only a span that differs from the current one reaches CalSrc.
            CommsUnit.CalSrc.SetSpan(fltVal, 3, 1, null, null, 0, true);
        }

        private void labUnits_Click(object sender, System.EventArgs e)
        {
            //New KeyBoad Form call
            int unitMax = CommsUnit.TemperatureUnitMax;
            //Set up the screen parameters
            int unitMIn = 1;
            // Passes 1 and TemperatureUnitMax to the keyboard as its bounds.
            frmVSKeyBoard.ReturnStringDel callBackFunction = ReturnSetUnits;
            string currVal = Sensor.Constituent[3].Units; 
            string ttl = Language.Translate("An Input Units");

            frmVSKeyBoard gp = new frmVSKeyBoard(this.mn, unitMax, unitMIn, callBackFunction, currVal, ttl);
            sb.ShowNextForm(gp, false);
        }

        private void ReturnSetUnits(string strVal)
        {
            if (Sensor.Constituent[3].Units == strVal) return;

            // Unchanged text returns early above, so only a different string is sent.
            CommsUnit.SetConstituentUnits(3, strVal, null, null, 0, true);
        }

        #region General Control Code
        // Update individual text controls from off the main thread
        private void UpdateControls(Control Ctrl, string strText)
        {
            if (this.Visible)
            {
                // Off the UI thread, the call queues itself again with BeginInvoke and returns at
                // once; while the form is hidden, nothing is written.
                if (this.InvokeRequired)
                    this.BeginInvoke((MethodInvoker)delegate { UpdateControls(Ctrl, strText); });
                else
                    Ctrl.Text = strText;
            }
        }

        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control ctrl = (Control)sender;
            // The check comes first, so repeated mouse moves do not reassign the cursor each time.
            if (ctrl.Cursor != Cursors.Hand) ctrl.Cursor = Cursors.Hand;
        }

        private void Gen_MouseLeave(object sender, System.EventArgs e)
        {
            Control ctrl = (Control)sender;
            // The sender is cast to Control, and every hookup shown here comes from a Label.
            ctrl.Cursor = Cursors.Default;
        }
        #endregion

        #endregion

    }
}
