/*
 * Shows the C1–C6 and K1–K6 constants of one constituent and lets a user with enough rights edit a
 * value on a keypad. Checking a radio button sets SelectedConstituentIndex and calls
 * LoadScreenValues. That method asks CommsUnit for the constants, with UpdateScreen as the
 * callback, and fetches the limits on the first load only. While the form is visible it listens to
 * StoredSettingsChanged so that stored changes reload the values. Clicking a value label opens
 * frmKeyPad, and ReturnSetConstant sends the result back to the unit.
 */
using System;
using System.Windows.Forms;
using weldaRix;
using DraroRio.UnitStructures;
using DraroRio.Properties;

namespace DraroRio
{
    public partial class frmConstants : ThreadSafeForm
    {
        frmContainer mn;
        frmSubContainer sb;
        CommsInterface CommsUnit;
        SensorClass Sensor;
        /// <summary>
        /// Each count held here absorbs one StoredSettingsChanged notification in place of a
        /// reload.
        /// </summary>
        private byte ChangesMadeCounter;
        /// <summary>
        /// Ranges over 0–2, matching the radConst suffix and the Sensor.Constituent index.
        /// </summary>
        private sbyte SelectedConstituentIndex;
        private bool blLimitsLoaded;
        /// <summary>
        /// Starts true so that a hide before the first show does not unsubscribe a handler that was
        /// never added.
        /// </summary>
        private bool blHidden = true;

        //To store the constant and constituent values for the control being clicked on
        byte bytClickConstType;
        /// <summary>
        /// Set in labConst_Click and read in ReturnSetConstant, so they describe the keypad edit in
        /// progress.
        /// </summary>
        byte bytClickConstNo;
        string strClickConstName;
        /// <summary>
        /// Blocks a second keypad while one edit is pending; only ReturnSetConstant clears it.
        /// </summary>
        private bool blUpdatingConstant;

        public frmConstants(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            MdiParent = parent;
            mn = Grandparent;
            // The unit is picked once, at construction, from the active index, and the form stays
            // bound to it.
            CommsUnit = ConnectedUnits.Items.Index(CommsCommonSettings.ActiveIndex);
            Sensor = CommsUnit.Sensor;
            this.sb = parent;
            Dock = DockStyle.Fill;
        }

        private void frmConstants_Activated(object sender, EventArgs e)
        {
            // On each activation the page title is reset and both navigation arrows are hidden.
            sb.ResetPageTitle();
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(false);
        }

        private void frmConstants_Load(object sender, EventArgs e)
        {
            // Label enabling is settled before the first values are requested.
            SetPermissions(mn.vClient.SelectedUser.PasswordPriv);
            InitialiseScreen();
        }

        private void LoadLimits()
        {
            CommsUnit.GetConstantLimits();
            // The flag is set as soon as the request is made, so limits are not requested again on
            // later loads.
            blLimitsLoaded = true;
        }

        /// <summary>
        /// initialise constituent select buttons
        /// </summary>
        private void InitialiseScreen()
        {
            try
            {
                //Only continue when running on the UI thread
                if (!this.OnSameThread(InitialiseScreen)) return;

                //Select fist available constituent/radio button 
                // (assumes Checked_Changed activates the screen, or load values otherwise)
                SelectedConstituentIndex = CommsUnit.EnabledConstituents.Index[0];
                // Setting Checked on a button that is already checked raises no CheckedChanged, so
                // values are loaded directly. For example, with index 0 and radConst0 already
                // checked, LoadScreenValues runs here.
                if (!((RadioButton)(Controls["radConst" + SelectedConstituentIndex])).Checked)
                {
                    ((RadioButton)(Controls["radConst" + SelectedConstituentIndex])).Checked = true;
                }
                else
                {
                    LoadScreenValues() ;
                }

                //Init buttons
                for (byte i = 0; i < 3; i++)
                {
                     // Each of the three buttons mirrors its constituent's Enabled flag and Name.
                     Controls["radConst" + i].Enabled = Sensor.Constituent[i].Enabled;
                     Controls["radConst" + i].Text = Sensor.Constituent[i].Name;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported in the status bar, not rethrown.
                mn.UpdateStatusMsg("InitialiseScreen:" + ex.Message, MsgLevel.Error);
            }
        }

        //Register/un-register for settings changes whenever form displays
        private void frmConstants_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                blHidden = false;
                // The subscription lasts only while the form is visible.
                CommsUnit.StoredSettingsChanged += SettingsChangedRefresh;
            }
            else if (!blHidden)
            {
                // Unsubscribes only if a subscription was made, so each += is paired with one -=.
                blHidden = true;
                CommsUnit.StoredSettingsChanged -= SettingsChangedRefresh;
            }
        }

        /// <summary>
        /// toggle access to spans based on permission level
        /// </summary>
        /// <param name="PermLevel"></param>
        private void SetPermissions(int PermLevel)
        {
            // Needs PermLevel of at least 4 and a positive ProductCode. At level 3, all twelve
            // value labels are disabled.
            bool blPermission = (PermLevel >= 4 && GeneralSettings.ProductCode > 0);

            C1.Enabled = blPermission;
            C2.Enabled = blPermission;
            C3.Enabled = blPermission;
            C4.Enabled = blPermission;
            C5.Enabled = blPermission;
            C6.Enabled = blPermission;
            
            K1.Enabled = blPermission;
            K2.Enabled = blPermission;
            K3.Enabled = blPermission;
            K4.Enabled = blPermission;
            K5.Enabled = blPermission;
            K6.Enabled = blPermission;
}

        /// <summary>
        /// LoadScreenValues() - Grab and send new values
        /// </summary>
        private void LoadScreenValues(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            //Load Active Constituent Name 
            labConstName.Text = Sensor.Constituent[SelectedConstituentIndex].Name;
            //Load Generals
            CommsUnit.GetConstants(SelectedConstituentIndex, this, UpdateScreen);

            if (!blLimitsLoaded) LoadLimits();
        }

        private void UpdateScreen(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // The callback may arrive off the UI thread. In that case it re-invokes itself there
            // and returns.
            if (!this.OnSameThread(() => UpdateScreen(intCount, ErrCode, Response))) return;
            // Rows 1–6 of Constants are shown. Column 0 fills the C labels and column 1 the K
            // labels, at two decimals in the unit's culture, so 1.5 shows as 1.50 with that
            // culture's separator.
            for (byte i = 1; i < 7; i++)
            {
                Controls["C" + i].Text = Sensor.Constituent[SelectedConstituentIndex].Constants[i,0].ToString("F2",CommsUnit.curCulture);
                Controls["K" + i].Text = Sensor.Constituent[SelectedConstituentIndex].Constants[i, 1].ToString("F2", CommsUnit.curCulture);
            }
        }

        /// <summary>
        /// SettingsChangedRefresh() -  this is called if appropriate responses are received
        /// controls the refreshing of the screen values when they have changed for whatever reason. It
        /// will ignore changes if requested to do so (ie. changed them itself)
        /// </summary>
        private void SettingsChangedRefresh()
        {
            // While the counter is above zero, each notification just decrements it; at zero the
            // screen reloads.
            if (ChangesMadeCounter > 0)
                ChangesMadeCounter--;
            else
            {
                //Don't let this number get too high!
                ChangesMadeCounter = 0;
                LoadScreenValues() ;
            }
        }

        //Radio buttons for constituent select
        private void radConst0_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for both the button losing and the one gaining the check; only
            // the gaining one reloads.
            if (radConst0.Checked)
            {
                SelectedConstituentIndex = 0;
                LoadScreenValues();
            }
        }

        private void radConst1_CheckedChanged(object sender, EventArgs e)
        {
            if (radConst1.Checked)
            {
                SelectedConstituentIndex = 1;
                LoadScreenValues();
            }
        }

        private void radConst2_CheckedChanged(object sender, EventArgs e)
        {
            if (radConst2.Checked)
            {
                SelectedConstituentIndex = 2;
                LoadScreenValues();
            }
        }

        /// <summary>
        /// labConst_Click - labels for constants on click
        /// </summary>
        private void labConst_Click(object sender, EventArgs e)
        {
            if (!blUpdatingConstant)
            {
                blUpdatingConstant = true;
                strClickConstName = ((Label)sender).Name;
                // The label name encodes the cell. "K3" gives type 1 and number 3, and "C1" gives
                // type 0 and number 1, so names must be one letter followed by digits.
                bytClickConstType = (byte)(strClickConstName[0] == 'C' ? 0 : 1);
                bytClickConstNo = byte.Parse(strClickConstName.Substring(1));
                // The keypad gets the sensor's constant limits, the "F2" format, the current value
                // and ReturnSetConstant as its callback.
                frmKeyPad frmKeypad = new frmKeyPad(mn, sb, 15, 10, Sensor.ConstantLimits.Min, Sensor.ConstantLimits.Max, "F2",
                    ReturnSetConstant, Sensor.Constituent[SelectedConstituentIndex].Constants[bytClickConstNo, bytClickConstType], 
                    strClickConstName, "");
                sb.ShowNextForm(frmKeypad, false);
            }
        }

        /// <summary>
        /// ReturnSetConstant - if value has been updated on keypad, set it
        /// </summary>
        private void ReturnSetConstant(float fltVal, string strVal)
        {
            // A value is sent only if it differs from the stored one. Editing K3 on constituent 1
            // sends the text "K3=1 ". The flag is cleared either way.
            if (Sensor.Constituent[SelectedConstituentIndex].Constants[bytClickConstNo, bytClickConstType] != fltVal)
                CommsUnit.SetConstant(fltVal, strClickConstName + "=" + SelectedConstituentIndex + " ", null, null, 0, true);
            blUpdatingConstant = false;
        }

        //Change cursor on clickable controls
        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control c = (Control)sender;
            // The cursor is assigned only when it differs, avoiding a repeat set on every mouse
            // move.
            if (c.Cursor != Cursors.Hand)
                c.Cursor = Cursors.Hand;
        }
        private void Gen_MouseLeave(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            // Leaving any clickable label restores the default cursor.
            c.Cursor = Cursors.Default;
        }
    }
}
