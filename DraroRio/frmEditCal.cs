using System;
using System.Windows.Forms;

namespace DraroRio
{
    public partial class frmEditCal : ThreadSafeForm
    {
        #region Fields (21) 

        private frmContainer mn;
        private frmSubContainer sb;
        private CommsInterface CommsUnit;
        private DraroRio.UnitStructures.SensorClass Sensor;
        //will need this counter to be increased with every command sent to the sensor and decreased with every "Settings Changed" event.
        //only when the counter reaches zero we will do an actual screen update.
        private byte ChangesMadeCounter;
        /// <summary>
        /// -1 until InitialiseScreen picks the first enabled constituent. It is sbyte because the
        /// comms calls take it in that form.
        /// </summary>
        private sbyte SelectedConstituentIndex = -1;
        int EditIndex = -1;
        bool blHidden = false;
        bool blLimitsLoaded = false;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// The unit is taken from the active index when the page is created. Changing the active
        /// unit later does not retarget this page.
        /// </summary>
        public frmEditCal(frmContainer Grandparent, frmSubContainer parent, int prmEditIndex)
        {
            InitializeComponent();
            MdiParent = parent;
            mn = Grandparent;
            sb = parent;
            EditIndex = prmEditIndex;
            CommsUnit = ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex);
            Sensor = CommsUnit.Sensor;
            Dock = DockStyle.Fill;
        } //constructor 

        #endregion Constructors 

        #region Methods (21) 

        // Private Methods (19) 

        private void frmEditCal_Activated(object sender, EventArgs e)
        {
            sb.SetPageTitle(Language.Translate("Cal Parameters"));
            sb.ShowRightArrow(false);
            sb.ShowLeftArrow(true);
        } //frmEditCal_Activated

        private void frmEditCal_Load(object sender, EventArgs e)
        {
            InitialiseScreen();
        } //frmEditCal_Load

        private void InitialiseScreen()
        {
            try
            {

                // OnSameThread re-posts this method to the UI thread when called from elsewhere
                // and returns false. The body only runs when it returns true.
                if (OnSameThread(new Action(() => { InitialiseScreen(); }))) // if this is true, we have been on the same thread and need to do the rest.
                {
                    //first, find out for which constituent we need to edit the stuff here.
                    //this is the first constituent in the list of enabled constituents (the list is recreated interactively)
                    SelectedConstituentIndex = CommsUnit.EnabledConstituents.Index[0];
                    //check if it's checked.
                    if (((RadioButton)Controls["radConst" + SelectedConstituentIndex]).Checked == false)
                    {
                        //if not, set it. This will call this sub again.
                        ((RadioButton)Controls["radConst" + SelectedConstituentIndex]).Checked = true;
                    }
                    else
                    {
                        //if it was checked, InitialiseScreen was either called by user changing constituent or initially.
                        //either way, this is the only time we can run the start-up sequence.
                        LoadScreenValues(0);
                    }
                    SetUpRadioButtons();
                } //if OnSameThread
            } //try
            catch (Exception e)
            {
                mn.UpdateStatusMsg("InitialiseScreen:" + e.Message, MsgLevel.Error);
            }
        } //InitialiseScreen

        //setup the parameter selection buttons.
        private void SetUpRadioButtons()
        {
            //disable everything in case not all constituents are enabled.
            for (sbyte i = 0; i < 4; i++)
            {
                // Every button starts disabled, and only the ones listed in EnabledConstituents
                // are switched back on. This leaves a disabled constituent unselectable.
                Controls["radConst" + i].Enabled = false; ;
            }

            for (sbyte count = 0; count < 4; count++)
            {
                if (count < CommsUnit.EnabledConstituents.Count)
                {
                    sbyte constituentIndex = CommsUnit.EnabledConstituents.Index[count];
                    // The enabled list holds constituent indexes, not positions, so the button is
                    // looked up by that index. Captions are still set for all four buttons.
                    Controls["radConst" + constituentIndex].Enabled = true;
                }
                Controls["radConst" + count].Text = Sensor.Constituent[count].Name;
            }
        } //SetUpRadioButtons

        //screen values are loaded step by step. This way we know when we have them all and can set the arrows accordingly.
        private void LoadScreenValues(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // Steps chain through callbacks: 0 requests the constituent config and continues at 1,
            // and 1 continues at 4 once the zero reply arrives. Step numbers 2 and 3 are unused,
            // so any other value does nothing.
            switch (intCount)
            {
                case 0:
                    //disable the infinite poll during the time we communicate with the device
                    CommsUnit.DisableSD();
                    CommsUnit.GetCalConstituentConfig(EditIndex, this, LoadScreenValues, 1);
                    break;
                //slightly different order to guarantee for best speed.
                case 1:
                    // These requests carry no callback. Only the last one, GetZero, resumes the
                    // sequence, so it has to stay the final request in this step.
                    CommsUnit.CalSrc.GetCalName(EditIndex);
                    CommsUnit.CalSrc.GetSpan(SelectedConstituentIndex, EditIndex);
                    CommsUnit.CalSrc.GetSensorAlarm(1, EditIndex, SelectedConstituentIndex);
                    CommsUnit.CalSrc.GetSensorAlarm(0, EditIndex, SelectedConstituentIndex);
                    CommsUnit.CalSrc.GetZero(SelectedConstituentIndex, EditIndex, this, LoadScreenValues, 4);
                    break;
                case 4:
                    UpdateScreen();
                    // Limits are fetched once per page instance. On the first pass the poll stays
                    // off until LimitsLoaded turns it back on; later passes re-enable it here.
                    if (!blLimitsLoaded)
                    {
                        LoadLimits();
                    }
                    else
                    {
                        CommsUnit.EnableSD();
                    }
                    break;
                default:
                    break;
            }
        } //LoadScreenValues

        public void LoadLimits()
        {
            CommsUnit.GetCalNameMaxLength();
            CommsUnit.GetSpanLimits(0);
            CommsUnit.GetZeroLimits(0);
            CommsUnit.GetAlarmLimits(this, LimitsLoaded);
            // The flag is set as soon as the requests are queued, not when they complete, so a
            // reload before LimitsLoaded runs will not request them again.
            blLimitsLoaded = true;
        }

        private void LimitsLoaded(int intCount = -1, int ErrCode = 0, object Reponse = null)
        {
            //re-enable the infinie poll
            CommsUnit.EnableSD();
        }

        private void frmEditCal_VisibleChanged(object sender, EventArgs e)
        {
            // The handler is attached every time the page becomes visible. It is detached only
            // once per hide, guarded by blHidden, so that repeated hide notifications do not
            // remove it twice or re-enable the poll twice.
            if (Visible)
            {
                blHidden = false;
                CommsUnit.StoredSettingsChanged += SettingsChangedRefresh;
            }
            else
            {
                if (!blHidden)
                {
                    blHidden = true;
                    CommsUnit.StoredSettingsChanged -= SettingsChangedRefresh;
                    // The poll is restored on hide as well, in case the page closes while a load
                    // sequence has it disabled.
                    CommsUnit.EnableSD();
                }
            }
        } //frmEditCal_VisibleChanged

        //refresh data to screen, usually after loading the limits
        private void UpdateScreen()
        {
            if (OnSameThread(new Action(() => { UpdateScreen(); })))
            {
                labCalName.Text = Sensor.CAL[EditIndex].Name;
                labSpan.Text = FN.FormatFloat2String(Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Span, 2);
                labZero.Text = FN.FormatFloat2String(Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Zero, 2);
                labAlarmHi.Text = FN.FormatFloat2String(Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmHi, 2);
                labAlarmLo.Text = FN.FormatFloat2String(Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmLo, 2);
                bool blEnabled = Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Enabled;
                SetCEFEnable(blEnabled);
            }
        } //UpdateScreen

        private void SetCEFEnable(bool blEnable)
        {
            // The label shows the action a tap will perform, so its text is the opposite of the
            // current state.
            labCEFchange.Text = blEnable ? Language.Translate("Disable") : Language.Translate("Enable"); //reversed function.
        }

        //data were not accepted by the device. Reload the screen.
        private void UndoChange(int counter = -1, int ErrCode = 0, object Response = null)
        {
            // Only a non-zero error code triggers the reload. A success leaves the optimistic
            // value on screen.
            if (ErrCode != 0)
            {
                LoadScreenValues(0);
            }
        }

        //we assume at this point in time the screen is fully loaded.
        private void SettingsChangedRefresh()
        {
            if (ChangesMadeCounter > 0)
            {
                // The counter is consumed here, not when the send completes, so each
                // StoredSettingsChanged raised by one of this page's own commands cancels exactly
                // one increment. Only an event with no outstanding change of ours reaches the
                // reload below.
                ChangesMadeCounter--; //this must only happen once every settings_changed event, therefore it's here.
            }
            else
            {
                // Reaching this branch means the change came from outside this page, so all values
                // are reloaded from the device.
                ChangesMadeCounter = 0;
                //reload now
                LoadScreenValues(0);
            }
        } //SettingsChangedRefresh

        //function to call with all data already available. No value calling actions necessary.
        #region KeyboarForms

        private void labCalName_Click(object sender, EventArgs e)
        {
            // Comes from GetCalNameMaxLength in LoadLimits. It is read when the label is tapped,
            // so a tap before the limits arrive uses whatever value the sensor object held before.
            int intMaxLength = Sensor.CalNameMax;
            int intMinLength = 1;
            frmVSKeyBoard.ReturnStringDel fn = new frmVSKeyBoard.ReturnStringDel(ReturnSetCalName);
            string strName = Sensor.CAL[EditIndex].Name;
            string strRefText = Sensor.CAL[EditIndex].Name;
            frmVSKeyBoard frmKeyB = new frmVSKeyBoard(mn, intMaxLength, intMinLength, fn, strName, strRefText);
            sb.ShowNextForm(frmKeyB, false);
        } //labCalName_Click

        /// <summary>
        /// IMPLIES THAT THE INPUT VALUE IS ACCEPTED!
        /// </summary>
        /// <param name="strVal"></param>
        private void ReturnSetCalName(string strVal)
        {
            if (Sensor.CAL[EditIndex].Name != strVal)
            {
                // The cached value is written and shown before the device answers. If the device
                // rejects it, UndoChange reloads all values from the device.
                Sensor.CAL[EditIndex].Name = strVal;
                UpdateScreen();
                // Raise the counter before sending, so that the StoredSettingsChanged event caused
                // by this command is absorbed instead of reloading the screen. The counter is a
                // byte; more than 255 unanswered changes would wrap it to zero.
                ChangesMadeCounter++;
                CommsUnit.CalSrc.SetCalName(strVal, EditIndex, this, UndoChange, 0, true);
            }
        } //ReturnSetCalName

        private void labSpan_Click(object sender, EventArgs e)
        {
            float fltMaxVal = Sensor.SpanLimit.Max;
            float fltMinVal = Sensor.SpanLimit.Min;
            frmKeyPad.ReturnDel fn = new frmKeyPad.ReturnDel(ReturnSetSpan);
            float fltDefaultValue = Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Span;
            string strOptions = "F1";
            string strParameter = Language.Translate("Span");
            string strDefaultValue = "";
            // The keypad receives the limits read by LoadLimits. The setter below assumes the
            // keypad enforced them and sends the value unchecked.
            frmKeyPad frmKP = new frmKeyPad(mn, sb, 15, 10, fltMinVal, fltMaxVal, strOptions, fn, fltDefaultValue, strParameter, strDefaultValue);
            sb.ShowNextForm(frmKP, false);
        } //labSpan_Click

        /// <summary>
        /// IMPLIES THAT THE INPUT VALUE IS ALREADY CHECKED FOR ITS BOUNDARIES!
        /// </summary>
        /// <param name="fltVal"></param>
        private void ReturnSetSpan(float fltVal, string strVal)
        {
            if (Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Span != fltVal)
            {
                Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Span = fltVal;
                UpdateScreen();
                ChangesMadeCounter++;
                CommsUnit.CalSrc.SetSpan(fltVal, SelectedConstituentIndex, EditIndex, this, UndoChange, 0, true);
            }
        } //ReturnSetSpan

        private void labZero_Click(object sender, EventArgs e)
        {
            float fltMaxVal = Sensor.ZeroLimit.Max;
            float fltMinVal = Sensor.ZeroLimit.Min;
            frmKeyPad.ReturnDel fn = new frmKeyPad.ReturnDel(ReturnSetZero);
            float fltDefaultValue = Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Zero;
            string strOptions = "F1";
            string strParameter = Language.Translate("Zero");
            string strDefaultValue = "";
            frmKeyPad frmKP = new frmKeyPad(mn, sb, 15, 10, fltMinVal, fltMaxVal, strOptions, fn, fltDefaultValue, strParameter, strDefaultValue);
            sb.ShowNextForm(frmKP, false);
        } //labZero_Click

        /// <summary>
        /// IMPLIES THAT THE INPUT VALUE IS ALREADY CHECKED FOR ITS BOUNDARIES!
        /// </summary>
        /// <param name="fltVal"></param>
        private void ReturnSetZero(float fltVal, string strVal)
        {
            if (Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Zero != fltVal)
            {
                Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Zero = fltVal;
                UpdateScreen();
                ChangesMadeCounter++;
                CommsUnit.CalSrc.SetZero(fltVal, SelectedConstituentIndex, EditIndex, this, UndoChange, 0, true);
            }
        } //ReturnSetZero

        private void labAlarmHi_Click(object sender, EventArgs e)
        {
            float fltMaxVal = CommsUnit.SensorAlarm.Hi.Max;
            float fltMinVal = CommsUnit.SensorAlarm.Hi.Min;
            frmKeyPad.ReturnDel fn = new frmKeyPad.ReturnDel(ReturnSetAlarmHi);
            float fltDefaultValue = Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmHi;
            string strOptions = "F1";
            string strParameter = Language.Translate("Alarm Hi");
            string strDefaultValue = "";
            frmKeyPad frmKP = new frmKeyPad(mn, sb, 15, 10, fltMinVal, fltMaxVal, strOptions, fn, fltDefaultValue, strParameter, strDefaultValue);
            sb.ShowNextForm(frmKP, false);
        } //labAlarmHi_Click

        /// <summary>
        /// IMPLIES THAT THE INPUT VALUE IS ALREADY CHECKED FOR ITS BOUNDARIES!
        /// </summary>
        /// <param name="fltVal"></param>
        private void ReturnSetAlarmHi(float fltVal, string strVal)
        {
            if (Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmHi != fltVal)
            {
                Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmHi = fltVal;
                UpdateScreen();
                ChangesMadeCounter++;
                CommsUnit.CalSrc.SetSensorAlarm(1, fltVal, EditIndex, SelectedConstituentIndex, this, UndoChange, 0, true);
            }
        } //ReturnSetAlarmHi

        private void labAlarmLo_Click(object sender, EventArgs e)
        {
            float fltMaxVal = CommsUnit.SensorAlarm.Lo.Max;
            float fltMinVal = CommsUnit.SensorAlarm.Lo.Min;
            frmKeyPad.ReturnDel fn = new frmKeyPad.ReturnDel(ReturnSetAlarmLo);
            float fltDefaultValue = Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmLo;
            string strOptions = "F1";
            string strParameter = Language.Translate("Alarm Lo");
            string strDefaultValue = "";
            frmKeyPad frmKP = new frmKeyPad(mn, sb, 15, 10, fltMinVal, fltMaxVal, strOptions, fn, fltDefaultValue, strParameter, strDefaultValue);
            sb.ShowNextForm(frmKP, false);
        } //labAlarmLo_Click

        /// <summary>
        /// IMPLIES THAT THE INPUT VALUE IS ALREADY CHECKED FOR ITS BOUNDARIES!
        /// </summary>
        /// <param name="fltVal"></param>
        private void ReturnSetAlarmLo(float fltVal, string strVal)
        {
            if (Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmLo != fltVal)
            {
                Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].AlarmLo = fltVal;
                UpdateScreen();
                ChangesMadeCounter++;
                CommsUnit.CalSrc.SetSensorAlarm(0, fltVal, EditIndex, SelectedConstituentIndex, this, UndoChange, 0, true);
            }
        } //ReturnSetAlarmLo
        #endregion
        private void radConst_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rad = (RadioButton)sender;
            if (rad.Checked)
            {
                // The button number is the constituent index, matching the radConst + index
                // lookups used elsewhere.
                SelectedConstituentIndex = (sbyte)FN.NumberFromControlName(rad); //the Rad buttons are aligned by constituent already.
                LoadScreenValues(0);
            }
        } //radConst_CheckedChanged

        private void labCEFchange_Click(object sender, EventArgs e)
        {
            bool blProposedValue = !Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Enabled;
            Sensor.CAL[EditIndex].Constituent[SelectedConstituentIndex].Enabled = blProposedValue;
            // The counter is raised here as in the other setters, but no completion callback is
            // passed, so a rejected enable change is not undone through UndoChange. The label
            // shows the proposed state straight away.
            ChangesMadeCounter++;
            CommsUnit.CalSrc.SetCEF(EditIndex, SelectedConstituentIndex, blProposedValue, null, null, 0, true);
            SetCEFEnable(blProposedValue);
        } //labCEFchange_Click

        //general form functions
        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control ctSender = (Control)sender;
            if (ctSender.Cursor != Cursors.Hand)
            {
                ctSender.Cursor = Cursors.Hand;
            }
        } //Gen_MouseMove

        private void Gen_MouseLeave(object sender, EventArgs e)
        {
            Control ctSender = (Control)sender;
            ctSender.Cursor = Cursors.Default;
        } //Gen_MouseLeave
        #endregion Methods 

    } //frmEditCal
}
