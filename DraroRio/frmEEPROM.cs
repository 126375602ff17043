/*
 * Offers two password-guarded actions on the active unit: resetting product calibrations and
 * restoring sensor defaults. Each action is a label paired with a picture box. Pressing the label
 * shifts it and shows the pressed image; releasing restores both and opens a keypad form in
 * password mode. The keypad later calls ReturnReset or ReturnRestore, which send the command to
 * the unit only when the returned value is 1. Both navigation arrows of the sub-container are
 * hidden while this form is active.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SettingsHandler;
using weldaRix;
using CustomGridView;

namespace DraroRio
{
    public partial class frmEEPROM : System.Windows.Forms.Form
    {
        private frmContainer mn;
        private frmSubContainer sb;
        private CommsInterface CommsUnit;

        public frmEEPROM(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            this.MdiParent = parent;
            mn = Grandparent;
            CommsUnit = ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex);
            sb = parent;

            // The mouse handlers cast labReset.Parent and labRestore.Parent to PictureBox, so an
            // InvalidCastException follows if, after this call, either label's parent is anything
            // else.
            SetMasters();

            this.Dock = DockStyle.Fill;
        }

        private void SetMasters()
        {
            GenTypes.MakeParent(labReset, pbxReset,
                                GenTypes.MAKE_TRANSPARENT,
                                GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(labRestore, pbxRestore,
                                GenTypes.MAKE_TRANSPARENT,
                                GenTypes.MAKE_FONT_WHITE);
        }

        private void frmSelectMenu1_Activated(object sender, EventArgs e)
        {
            // Hides both navigation arrows and resets the page title each time this form is
            // activated.
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(false);
            sb.ResetPageTitle();
        }

        private void labReset_MouseDown(object sender, MouseEventArgs e)
        {
            // Moves the label by 2 and swaps in the pressed image; MouseUp passes -2 to undo the
            // same shift.
            labReset.Location = GenTypes.ShiftLocation(labReset.Location, 2);
            PictureBox myPbx = (PictureBox)labReset.Parent;
            myPbx.Image = Properties.Resources.a5_54px_btn_Down_5_;
        }

        private void labReset_MouseUp(object sender, MouseEventArgs e)
        {
            // The press offset and image are undone before the keypad opens, so the button is back
            // in its released state.
            labReset.Location = GenTypes.ShiftLocation(labReset.Location, -2);
            PictureBox myPbx = (PictureBox)labReset.Parent;
            myPbx.Image = Properties.Resources.a4_54px_btn_Up__4_;

            // The keypad is opened with the named password mode, a 10-character limit and
            // translated prompt and confirmation texts. Its answer arrives later through
            // ReturnReset, not through this method.
            const int PASSWORD_FORM = 13;
            const int MAX_CHARS = 10;
            float fltMin = 0;
            float fltMax = 0;
            string strPrecision = "F1";
            frmKeyPad.ReturnDel myReturn = new frmKeyPad.ReturnDel(ReturnReset);
            string strConfirm = Language.Translate("Are you sure?");
            string label = Language.Translate("Enter Password");
            frmKeyPad myForm = new frmKeyPad(mn, sb,
                                         PASSWORD_FORM, MAX_CHARS,
                                         fltMin, fltMax, strPrecision, myReturn,
                                         0f, label, strConfirm);
            sb.ShowNextForm(myForm, false);
        }

        private void ReturnReset(float fltVal, string strVal)
        {
            // Acts only when the keypad returns exactly 1; any other value does nothing, and
            // strVal is not read.
            if (fltVal == 1)
            {
                CommsUnit.ResetProductCalibrations(null, null, 0, true);
            }
        }

        private void labRestore_MouseDown(object sender, MouseEventArgs e)
        {
            labRestore.Location = GenTypes.ShiftLocation(labRestore.Location, 2);
            PictureBox myPbx = (PictureBox)labRestore.Parent;
            myPbx.Image = Properties.Resources.a5_54px_btn_Down_5_;
        }

        private void labRestore_MouseUp(object sender, MouseEventArgs e)
        {
            labRestore.Location = GenTypes.ShiftLocation(labRestore.Location, -2);
            PictureBox myPbx = (PictureBox)labRestore.Parent;
            myPbx.Image = Properties.Resources.a4_54px_btn_Up__4_;

            // Same keypad setup as for reset, but the answer is routed to ReturnRestore.
            const int PASSWORD_FORM = 13;
            const int MAX_CHARS = 10;
            float fltMin = 0;
            float fltMax = 0;
            string strPrecision = "F1";
            frmKeyPad.ReturnDel myReturn = new frmKeyPad.ReturnDel(ReturnRestore);
            string strConfirm = Language.Translate("Are you sure?");
            string label = Language.Translate("Enter Password");
            frmKeyPad myForm = new frmKeyPad(mn, sb,
                                         PASSWORD_FORM, MAX_CHARS,
                                         fltMin, fltMax, strPrecision, myReturn,
                                         0f, label, strConfirm);
            sb.ShowNextForm(myForm, false);
        }

        private void ReturnRestore(float fltVal, string strVal)
        {
            // Same rule as ReturnReset: only a returned 1 sends the restore-defaults command to
            // the unit.
            if (fltVal == 1)
            {
                CommsUnit.ResetSensorDefaults(null, null, 0, true);
            }
        }
    }
}
