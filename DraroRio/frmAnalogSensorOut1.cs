#region AssemblyInformation
///*****************
///
/// CLASS: frmAnalogSensorOut1
/// 
/// DATE: 12/7/15
/// 
///*****************
#endregion AssemblyInformation
#region UsingDirectives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DraroRio.UnitStructures;

#endregion UsingDirectives
namespace DraroRio
{
    public partial class frmAnalogSensorOut1 : ThreadSafeForm
    {
        #region class fields

        /// <summary>
        /// The outer container, passed on to the next page and to the keypads; its vClient user
        /// privilege decides whether the right arrow is shown.
        /// </summary>
        private readonly frmContainer mn;
        private readonly frmSubContainer sb;
        private readonly CommsInterface CommsUnit;
        private readonly SensorClass Sensor;

        /// <summary>
        /// Counts this form's own writes whose settings-changed echoes should be ignored. For
        /// example, two source clicks raise it to 2; the next two notifications are absorbed and
        /// the third reloads the screen.
        /// </summary>
        private byte ChangesMadeCounter;
        /// <summary>
        /// True once the handlers have been removed on hiding, so a second hide does not remove
        /// them again.
        /// </summary>
        bool blHidden;
        /// <summary>
        /// The source index sent to the unit and not yet confirmed. ReturnSetSource commits it to
        /// the sensor model, or restores the label if the write fails.
        /// </summary>
        private sbyte OutputSourceImage;

        #endregion class fields
        /// ***************************
        /// 
        /// Method: Constructor
        /// 
        /// Parameters: 
        /// Paramater1 -  frmContainer - Grandparent
        /// Paramater2 -  frmSubContainer - parent
        /// 
        /// Returns: 
        /// void: 
        /// 
        /// Description: This is the constructor method for the form
        /// 
        /// 
        /// ***************************
        #region constructor and form code

        public frmAnalogSensorOut1(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            MdiParent = parent;
            mn = Grandparent;
            CommsUnit = ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex);
            Sensor = CommsUnit.Sensor;
            sb = parent;

            Dock = DockStyle.Fill; //Maximised size

        }

        private void frmAnalogSensorOut1_Load(object sender, EventArgs e)
        {
            // Every load starts on the first output (index 0), whichever output was selected
            // before.
            CommsUnit.SelectedAnalogOutput = 0;
            // Reads the hi and lo limit ranges that the keypads use as their minimum and maximum.
            LoadLimits();
        }

        private void NextScreen()
        {
            frmAnalogSensorOut2 NextForm = new frmAnalogSensorOut2(mn, sb);
            // Passes the sub-container's stored return index so the next page can return as it
            // defines.
            sb.ShowNextForm(NextForm, sb.PASS_STORED_RETURN_INDEX);
        }


        private void frmAnalogSensorOut1_Activated(object sender, EventArgs e)
        {
            //config the bottom buttons
            sb.SetPageTitle(Language.Translate("Analog"));
            // The right arrow, which opens the second output page, is offered only to users with
            // privilege level 3 or higher.
            if (mn.vClient.SelectedUser.PasswordPriv>=3)
            {
                sb.ShowRightArrow(true, NextScreen);
            }
            else
            {
                sb.ShowRightArrow(false, null);
            }
            sb.ShowLeftArrow(false);
        }

        #endregion constructor and form code
        /// <summary>
        /// Handlers are attached only while visible, so poll data and settings changes do not
        /// update a hidden page. Each time the page is shown, the values are read again.
        /// </summary>
        private void frmAnalogSensorOut1_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                blHidden = false;
                CommsUnit.PollResponse += MoistureDataReceived;
                CommsUnit.StoredSettingsChanged += SettingsChangedRefresh;
                LoadScreenValues();
            }
            else if (blHidden == false)
            {
                blHidden = true;
                CommsUnit.PollResponse -= MoistureDataReceived;
                CommsUnit.StoredSettingsChanged -= SettingsChangedRefresh;
            }
        }

        private void LoadLimits()
        {
            CommsUnit.GetAnalogHiLimits(1);
            CommsUnit.GetAnalogLoLimits(1);
        }
        /// <summary>
        /// Queues reads for the enabled mask, source, hi and lo of the selected output. Only the
        /// last request, for the output mode, carries this form and UpdateScreen, so the redraw is
        /// tied to that reply.
        /// </summary>
        private void LoadScreenValues(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CommsUnit.GetSensorAnalogsEnabled();
            CommsUnit.GetSourceConstituent(1, CommsUnit.SelectedAnalogOutput);
            CommsUnit.GetAnalogHi(1, CommsUnit.SelectedAnalogOutput);
            CommsUnit.GetAnalogLo(1, CommsUnit.SelectedAnalogOutput);
            CommsUnit.GetOutputMode(1, this, UpdateScreen);
        }
        void UpdateScreen(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // The body runs only when OnSameThread returns true; the lambda calls this method
            // again with the same arguments.
            if (OnSameThread(() => UpdateScreen(intCount, ErrCode, Response)))
            {
                CommsUnit.LoadSensorAnalogSourceList();
                CheckEnabled();
                // The title is 1-based: output 0 shows as "Analog 1".
                labAnalogTitle.Text = Language.Translate("Analog") + " " + (CommsUnit.SelectedAnalogOutput + 1).ToString();
                // The stored source index selects the display text from the source list loaded
                // just above.
                sbyte index = Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Source;
                labSource.Text = Sensor.AnalogSourceList[index].Value;
                labMode.Text = CommsUnit.GetOutputModeName(CommsUnit.SelectedAnalogOutput);
                // Hi and lo are shown with two decimals in the unit's culture, while the keypads
                // use "F1".
                labAnalogHi.Text = Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Hi.ToString("F2", CommsUnit.curCulture);
                labAnalogLo.Text = Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Lo.ToString("F2", CommsUnit.curCulture);
            }
        }
        private void CheckEnabled()
        {
            // Output n is enabled when bit n is set in AnalogsEnabled. For example, output
            // 0 tests 1, output 1 tests 2 and output 2 tests 4, so each output has its own
            // bit.
            bool enabled = (Sensor.AnalogsEnabled & (1 << CommsUnit.SelectedAnalogOutput)) == (1 << CommsUnit.SelectedAnalogOutput);
            labDetected.Text = enabled ? Language.Translate("Detected") : Language.Translate("Not Detected");
            labSource.Enabled = enabled;
            labAnalogHi.Enabled = enabled;
            labAnalogLo.Enabled = enabled;
            labMode.Enabled = enabled;
            labCurrent.Enabled = enabled;
        }
        /// <summary>
        /// Each poll response asks for the output current of the selected output only; the reply
        /// goes to UpdateScreenDel.
        /// </summary>
        private void MoistureDataReceived(object myObject, EventArgs myEventArgs)
        {
            //get output current list
            CommsUnit.GetOutputCurrent(1, CommsUnit.SelectedAnalogOutput, this, UpdateScreenDel, 1);
        }
        void UpdateScreenDel(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            if (OnSameThread(() => UpdateScreenDel(intCount, ErrCode, Response)))
            {
                // Updates only the current label, with one decimal, and leaves the rest of the
                // screen as it is.
                labCurrent.Text = Sensor.Analogs[CommsUnit.SelectedAnalogOutput].OutputCurrent.ToString("F1", CommsUnit.curCulture);
            }
        }

        /// <summary>
        /// Handles settings-change notifications, skipping those counted as this form's own writes.
        /// </summary>
        private void SettingsChangedRefresh()
        {
            if(ChangesMadeCounter>0)
            {
                ChangesMadeCounter--;
                return; //only decrement the counter if it is > 0
            }
            ChangesMadeCounter = 0;
            LoadScreenValues();
        }

        private void pbxAnalogSelect_MouseDown(object sender, MouseEventArgs e)
        {
            pbxAnalogSelect.Image = DraroRio.Properties.Resources.b2_40px_btn_U_arrow_Down_11_;
        }

        private void pbxAnalogSelect_MouseUp(object sender, MouseEventArgs e)
        {
            pbxAnalogSelect.Image = DraroRio.Properties.Resources.a9_40px_btn_U_arrow_Up_9_;
            // Cycles the selected output 0, 1, 2 and back to 0, then reloads every value for the
            // new output.
            if (CommsUnit.SelectedAnalogOutput == 2)
            {
                CommsUnit.SelectedAnalogOutput = 0;
            }
            else
            {
                CommsUnit.SelectedAnalogOutput++;
            }
            LoadScreenValues();
        }

        #region mode
        /// <summary>
        /// The unit toggles the mode; UpdateModeName then shows the new mode name for the selected
        /// output.
        /// </summary>
        private void labMode_Click(object sender, EventArgs e)
        {
            //toggle the analog output mode
            CommsUnit.ToggleAnalogOutputMode(1, this, UpdateModeName);
        }
        private void UpdateModeName(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            UpdateControls(labMode, CommsUnit.GetOutputModeName(CommsUnit.SelectedAnalogOutput));
        }

        #endregion mode

        #region source
        private void labSource_Click(object sender, EventArgs e)
        {
            // Starts from the stored source and steps to the next one. For example, 6 becomes 7,
            // which wraps to 0, so the indices run from 0 to 6.
            OutputSourceImage = Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Source;
            OutputSourceImage++;
            if (OutputSourceImage >= 7) OutputSourceImage = 0;
            // Counted so that the settings-change echo of this write does not reload the screen
            // over the label updated below.
            ChangesMadeCounter++;
            //updateimage
            UpdateControls(labSource, Sensor.AnalogSourceList[OutputSourceImage].Value);
            CommsUnit.SetSourceConstituent(1, CommsUnit.SelectedAnalogOutput, OutputSourceImage, this, ReturnSetSource);

        }
        private void ReturnSetSource(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // On success (ErrCode 0), the pending index becomes the stored source. On failure, the
            // label reverts to the stored source.
            if (ErrCode == 0)
            {
                Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Source = OutputSourceImage;
            }
            else
            {
                //refresh the image
                sbyte index = Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Source;
                UpdateControls(labSource, Sensor.AnalogSourceList[index].Value);
            }

        }
        #endregion source

        #region analog hi
        private void labAnalogHi_Click(object sender, EventArgs e)
        {
            float max, min;
            max = CommsUnit.AnalogLimit.Hi.Max;
            min = CommsUnit.AnalogLimit.Hi.Min;
            // The keypad range is the hi limit read in LoadLimits, and the keypad starts at the
            // current hi value.
            frmKeyPad MyKeyPad = new frmKeyPad(mn, sb, 15, 10, min, max, "F1", ReturnSetAnalogHi, Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Hi, Language.Translate("Analog Hi"), "");

            sb.ShowNextForm(MyKeyPad, false);
        }

        private void ReturnSetAnalogHi(float fltVal, string strVal)
        {
            // A write is sent only when the entered value differs from the stored one. No callback
            // is passed and ChangesMadeCounter is not raised, so the next settings-change
            // notification reloads the screen.
            if (Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Hi != fltVal)
            {
                CommsUnit.SetAnalogHi(1, CommsUnit.SelectedAnalogOutput, fltVal, null, null, 0, true);
            }
        }

        #endregion analog hi


        #region analog lo

        private void labAnalogLo_Click(object sender, EventArgs e)
        {
            float max, min;
            max = CommsUnit.AnalogLimit.Lo.Max;
            min = CommsUnit.AnalogLimit.Lo.Min;
            // Mirrors the hi keypad, using the lo limit range and the current lo value.
            frmKeyPad MyKeyPad = new frmKeyPad(mn, sb, 15, 10, min, max, "F1", ReturnSetAnalogLo, Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Lo, Language.Translate("Analog Lo"), "");

            sb.ShowNextForm(MyKeyPad, false);
        }

        private void ReturnSetAnalogLo(float fltVal, string strVal)
        {
            // As with hi, an unchanged value sends nothing.
            if (Sensor.Analogs[CommsUnit.SelectedAnalogOutput].Lo != fltVal)
            {
                CommsUnit.SetAnalogLo(1, CommsUnit.SelectedAnalogOutput, fltVal, null, null, 0, true);
            }
        }

        #endregion analog lo


        #region display methods
        /// <summary>
        /// Does nothing while the page is hidden. When called off the UI thread, it posts itself
        /// with BeginInvoke and sets the text there.
        /// </summary>
        void UpdateControls(Control Ctrl, string strText)
        {
            if (Visible)
            {
                MethodInvoker action = null;
                if (InvokeRequired)
                {
                    if (action == null)
                    {
                        action = () => UpdateControls(Ctrl, strText);
                    }
                    BeginInvoke(action);
                }
                else
                {
                    Ctrl.Text = strText;
                }
            }
        }

        #endregion display methods
        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control senderb = (Control)sender;
            if (senderb.Cursor != Cursors.Hand)
            {
                senderb.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Restores the default cursor that Gen_MouseMove replaced with the hand.
        /// </summary>
        private void Gen_MouseLeave(object sender, EventArgs e)
        {
            Control senderb = (Control)sender;
            senderb.Cursor = Cursors.Default;
        }


    }
}
