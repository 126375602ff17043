/*
 * Shows a set of status panels for the active sensor, each turning red or green from bits in the
 * sensor's status word. While the form is visible it subscribes to the unit's PollResponse event
 * and asks for status on every poll. Hiding the form unsubscribes and returns the unit to interval
 * polling. Each poll response runs UpdateScreen, which compares the current status with the last
 * value it handled, repaints only the panels whose masked bits changed, and then stores the new
 * value.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using weldaRix;
using SettingsHandler;

namespace DraroRio
{
    public partial class frmDiagnostics2 : ThreadSafeForm
    {
        private frmContainer mn;
        private frmSubContainer sb;
        private CommsInterface CommsUnit;
        private UnitStructures.SensorClass Sensor;
        private bool blHidden;
        /// <summary>
        /// Last status word that UpdateScreen acted on. It starts at 0, so on the first differing
        /// poll only panels whose bits are set change from their initial look.
        /// </summary>
        private ushort SavedSensorStatus;

        public frmDiagnostics2(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            MdiParent = parent;
            mn = Grandparent;
            // The unit is picked once, at construction, from the active index, so this form keeps
            // talking to that same unit for its whole life.
            CommsUnit = ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex);
            Sensor = CommsUnit.Sensor;
            sb = parent;

            Dock = DockStyle.Fill;
        }

        private void NextScreen()
        {
            frmDiagnostics3 myScreen = new frmDiagnostics3(mn, sb);
            sb.ShowNextForm(myScreen, sb.PASS_STORED_RETURN_INDEX);
        }

        private void frmDiagnostics2_Activated(object sender, EventArgs e)
        {
            sb.ShowRightArrow(true, new frmSubContainer.RightArrowMethodDel(NextScreen));
            sb.ShowLeftArrow(true);
        }

        private void frmDiagnostics2_Load(object sender, EventArgs e)
        {
            // Clearing the designer's solid label colours lets each panel's background image, set
            // by SetIdBox, show behind the white text.
            labLoSig.BackColor = Color.Transparent;
            labMotor.BackColor = Color.Transparent;
            labDetector.BackColor = Color.Transparent;
            labIntTemp.BackColor = Color.Transparent;
            labHiSig.BackColor = Color.Transparent;
            labDirtyWin.BackColor = Color.Transparent;
            labVCCfault.BackColor = Color.Transparent;
            labVPfault.BackColor = Color.Transparent;
            labVNfault.BackColor = Color.Transparent;
        }

        private void frmDiagnostics2_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // While visible, status is requested on every poll and each response is routed to
                // MoistureDataReceived.
                blHidden = false;
                CommsUnit.GetStatusEveryPoll();
                CommsUnit.PollResponse += MoistureDataReceived;
                return;
            }
            // blHidden makes the unsubscribe and the switch back to interval polling run once per
            // hide, even if VisibleChanged fires again while the form is hidden.
            if (!blHidden)
            {
                blHidden = true;
                CommsUnit.PollResponse -= MoistureDataReceived;
                CommsUnit.GetStatusByInterval();
            }
        }


        private void MoistureDataReceived(object myObject, EventArgs myEventArgs)
        {
            UpdateScreen();
        }

        private void UpdateScreen()
        {
            // This delegate re-enters this method and is handed to OnSameThread; the panels are
            // touched only when that call returns true.
            Action lmh_Action = delegate
            {
                UpdateScreen();
            };

            try
            {
                // All work is skipped when the status word equals the last one handled, so
                // repeated identical polls change nothing.
                if (OnSameThread(lmh_Action) && Sensor.Status != SavedSensorStatus)
                {
                    // The motor panel combines two bits (1 | 2 = 3), so either bit being set makes
                    // it red.
                    CheckStatus(Sensor.Status, SavedSensorStatus, panMotor, 1, 2);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panDetector, 8, 32);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panIntTemp, 4096);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panLoSig, 64);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panHiSig, 128);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panDirtyWin, 8192);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panVCC, 512);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panVP, 1024);
                    CheckStatus(Sensor.Status, SavedSensorStatus, panVN, 2048);
                    // The new value is saved only after every panel is checked, so each
                    // CheckStatus call compares against the same previous value.
                    SavedSensorStatus = Sensor.Status;
                }
            }
            catch (ObjectDisposedException)
            {
                //probbably closed. ignore
            }
            catch (Exception e)
            {
                // Other failures are reported through the container's status message instead of
                // propagating into the poll event.
                mn.UpdateStatusMsg("UpdateSensorStatus:" + e.Message, MsgLevel.Error);
            }
        }

        /// <summary>
        /// The masks are ORed into one, for example 8 | 32 = 40, and both the new and saved words
        /// are masked with it. With new 0x0020 and saved 0 the results are 32 and 0, so the panel
        /// goes red. A later new value of 0 gives 0 against 32 and turns it green. Equal masked
        /// values leave the panel untouched.
        /// </summary>
        private void CheckStatus(ushort SourceInt, ushort SavedInt, Control IdBox, params ushort[] maskArgs)
        {
            ushort ushMaskInit = 0;
            for (int ii = 0; ii < maskArgs.Length; ii++)
            {
                ushMaskInit |= maskArgs[ii];
            }
            ushort ushNewStatus = (ushort)(SourceInt & ushMaskInit);
            ushort ushOldStatus = (ushort)(SavedInt & ushMaskInit);

            if (ushNewStatus != ushOldStatus)
            {
                SetIdBox(IdBox, ushNewStatus > 0);
            }
        }

        /// <summary>
        /// Shows the red image when any masked bit is set and the green one otherwise; only the
        /// background image changes.
        /// </summary>
        private void SetIdBox(Control IdBox, bool blRed)
        {
            if (blRed)
            {
                IdBox.BackgroundImage = Properties.Resources.j8_Red_Idiot_Box_88_;
            }
            else
            {
                IdBox.BackgroundImage = Properties.Resources.j7_Green_Idiot_Box_87_;
            }
        }
    }
}
