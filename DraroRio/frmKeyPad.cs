using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Media;
using System.Windows.Forms;

namespace DraroRio
{
    public partial class frmKeyPad : Form
    {
        const byte PASSWORD = 1;
        const byte SETTINGS = 2;
        byte bytFormType;
        byte MaxNoOfCharacters;
        string strTitle;
        KeyDel EnterKey;
        public ReturnDel ReturnResponse;
        float fltMinVal;
        float fltMaxVal;
        string strPrec;
        float fltCurrentVal;
        string strConfirmMessage;

        private delegate void KeyDel();

        public float Response
        {
            get;
            private set;
        }
        public delegate void ReturnDel(float fltVal, string strVal);
        private frmContainer mn;
        private frmSubContainer sb;
        private bool blFirstKeyPressed = true;


        /// <summary>
        /// creation of a numberic keyPad widh password input .
        /// Based on the FormType parameter, the keyPad will deal with a password or a float entry input
        /// from the MinVal and MaxVal paramters (Float) it will decide if the form ENT button can be operated or not, limiting the values between the Minvalue and Max value
        /// </summary>
        /// <param name="Grandparent">This is the mn container (frmContainer) Parent -or the Grand parent of the form</param>
        /// <param name="parent">This is the sb container Parent -or the parent of the form</param>
        /// <param name="FormType">Form type parameter (13 = password, any other value = float entry)</param>
        /// <param name="MaxChars">Max number of characters.</param>
        /// <param name="MinVal">Minimum Value, used with the float entry type only.</param>
        /// <param name="MaxVal">Maximum Value, used with the float entry type only.</param>
        /// <param name="Precision">Used for calculations and presentation (F0,F1,F2,F3..F8) eg. "F2", or "F6"</param>
        /// <param name="ReturnMethod">Method called with the confirmed value</param>
        /// <param name="CurrentVal">Value initially shown for the float entry type</param>
        /// <param name="Title">The title to show in PageTitle window</param>
        /// <param name="ConfirmMessage">A message that is shown on the right and above PageTitle window</param>
        public frmKeyPad( frmContainer Grandparent ,frmSubContainer parent, byte FormType = 13, byte MaxChars = 10, float MinVal = 00, float MaxVal = 00, string Precision = "F1", ReturnDel ReturnMethod = null,Single CurrentVal = 00.0F, string Title = "", string ConfirmMessage = "")
        {
            InitializeComponent();
            this.MdiParent = parent;
            mn = Grandparent;
            sb = parent;
            // This runs after InitializeComponent because it needs the label and picture box
            // controls to exist.
            SetMasters();
            MaxNoOfCharacters = MaxChars;  // max number of characters from keypad
            bytFormType = FormType;
            fltMinVal = MinVal;
            fltMaxVal = MaxVal;
            strPrec = Precision;
            ReturnResponse = ReturnMethod;
            fltCurrentVal = CurrentVal;
            strTitle = Title;
            strConfirmMessage = ConfirmMessage;
            this.Dock = DockStyle.Fill;
            
        }
        private void frmKeyPad_Load(object sender, EventArgs e)
        {
            // This runs in Load, after the constructor has stored the mode, limits and messages it
            // depends on.
            SetFormType();
        }

        private void SetMasters()
        {
            // Make Icons backgrounds  Transparent
            GenTypes.MakeParent(lab0, pbx0, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(lab1, pbx1, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(lab2, pbx2, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(lab3, pbx3, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);

            GenTypes.MakeParent(lab4, pbx4, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(lab5, pbx5, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(lab6, pbx6, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(lab7, pbx7, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);

            GenTypes.MakeParent(lab8, pbx8, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(lab9, pbx9, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(labC, pbxC, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(labMinus, pbxMinus, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);

            GenTypes.MakeParent(labDot, pbxDot, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(labLess, pbxLess, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
            GenTypes.MakeParent(labENT, pbxENT, GenTypes.MAKE_TRANSPARENT, GenTypes.MAKE_FONT_WHITE);
        }

        private void SetFormType()
        {
            //  Form types can be form as follows
            //  Type = 0x0D  password type
            //  Any other type: output is a user defined float type which ranges between min and max.
            switch (bytFormType)
            {
                // 13 selects password mode; any other value gives float entry. The PASSWORD and
                // SETTINGS constants are not used for this choice.
                case 13:
                    EnterKey = new KeyDel(TryPassword);
                    labMaxTitle.Visible = true;
                    labMaxTitle.Text = strConfirmMessage;           // Display a comfirmation message
                    break;
                default:
                    labMaxTitle.Visible = true;
                    labMinTitle.Visible = true;
                    labMax.Visible = true;
                    labMin.Visible = true;
                    labMax.Text = fltMaxVal.ToString(strPrec, CultureInfo.CurrentCulture);
                    labMin.Text = fltMinVal.ToString(strPrec, CultureInfo.CurrentCulture);
                    EnterKey = new KeyDel(CheckFloat);              //  Returns a real value
                    // Clearing PasswordChar shows the digits in clear text in float mode. Password
                    // mode keeps the designer's masking.
                    txtPassword.PasswordChar = '\0';
                    // The preset value is formatted with the same precision and culture used later
                    // for parsing, so it can be confirmed unchanged.
                    txtPassword.Text = fltCurrentVal.ToString(strPrec, CultureInfo.CurrentCulture);
                    break;
            }
        }

        private void frmKeyPad_Activated(object sender, EventArgs e)
        {
            // The page title is replaced only when a title was given; otherwise the parent's
            // current title stays.
            if (strTitle.Length > 0) sb.SetPageTitle(strTitle);
            // The navigation arrows are hidden each time the form is activated, so the keypad can
            // only be left through ENT or through the parent.
            sb.ShowRightArrow(false, null); sb.ShowLeftArrow(false);
        }

        private void ButtonAction(object objAction)
        {
            string strInput = objAction.ToString();
            switch (strInput)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                    AddChar(strInput);
                    break;
                case "-":
                    // Minus is accepted only as the first character and only when the minimum is
                    // below zero. A range such as 0..100 can therefore never be keyed as negative.
                    if (fltMinVal < 00 && txtPassword.TextLength == 00) AddChar(strInput);
                    break;
                case ".":
                    // No separator is allowed for "F0" precision, and only one is allowed per
                    // entry. Dot and comma are each checked on their own.
                    if (strPrec != "F0" && !txtPassword.Text.Contains(".")) AddChar(strInput);
                    break;
                case ",":
                    if (strPrec != "F0" && !txtPassword.Text.Contains(",")) AddChar(strInput);
                    break;

                case "C":		// clear chars
                    ClearChars();
                    break;
                case "<":		// remove one character at a time , (backspace key)
                    RemoveChar();
                    break;
                case "ENT":
                    if (EnterKey != null) EnterKey();
                    break;
            }
        }

        private void AddChar(string strChar)
        {
            // The box starts with the preset value (or is empty for a password). The first key
            // clears it, so typing replaces the shown value instead of appending to it. ClearChars
            // resets the flag, so later keys append.
            if (blFirstKeyPressed) ClearChars();
            // The limit counts every character, including the sign and the separator. With a limit
            // of 4, "-1.5" fills it.
            if (txtPassword.TextLength < MaxNoOfCharacters) { txtPassword.Text += strChar; }// write characters usefull
            txtPassword.Select(txtPassword.Text.Length, 0); // move the caret to the end of the text
        }
        private void ClearChars()
        {
            blFirstKeyPressed = false; // clear entire text box content on first key touched or
            txtPassword.Text = string.Empty;
        }
        private void RemoveChar()
        {
            int iLen = txtPassword.TextLength;
            if (iLen > 0) txtPassword.Text = txtPassword.Text.Substring(0, iLen - 1); // remove a character from the password string
            txtPassword.Select(txtPassword.Text.Length, 0);
        }

        /// <summary>
        /// Trap ENTER key pressed within txtPassword box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // pressing the enter key here also performs the ENT operation 
            if (e.KeyCode == Keys.Return)
            {
                // This stops the Enter key from also reaching the text box, which would beep.
                e.SuppressKeyPress = true;
                EnterKey();
            }
        }


        private void TryPassword()
        {
            // Check if attempted password is correct
            // if no password is entered but the ENT button is pressed, the default user is tried.
            string strKey = txtPassword.TextLength > 0 ? txtPassword.Text : mn.vClient.License.DefaultUser;
            if (mn.vClient.ValidatePassword(strKey) == true)
            {
                sb.UpMenuMethod();
                // On success the caller receives PASSWORD (1) as the value and "OK" as the text,
                // not the keyed password.
                if (ReturnResponse != null) ReturnResponse(PASSWORD, "OK");
            }
            else { SystemSounds.Asterisk.Play();  }
        }

        private void CheckFloat()
        {
            // Convert keyed value to float and see if it is within the range set and send the confirmed value back to the parent.
            try
            {
                float fltRetursVal = 0.0F;
                // The current culture's grouping separator is read as its decimal separator, so
                // "1.5" keyed on a locale that groups with '.' gives 1.5, not 15.
                string strReturn = txtPassword.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                bool blRes = float.TryParse(strReturn, NumberStyles.Number, CultureInfo.CurrentCulture, out fltRetursVal);
                // Both range ends are inclusive. With min 0 and max 10, "10" is returned, while
                // "10.5" or an empty box is ignored and the keypad stays open.
                if (blRes && fltRetursVal >= fltMinVal && fltRetursVal <= fltMaxVal)
                {
                    // The menu is moved up before the caller is notified. This matches the
                    // password path.
                    sb.UpMenuMethod();
                    if (ReturnResponse != null) ReturnResponse(fltRetursVal, strReturn);
                }
            }
            catch (Exception ex)
            {
                string strErr = "CheckFloat:" + ex.Message;
                // Errors are reported on the main status line instead of being raised from the key
                // handler.
                mn.UpdateStatusMsg(strErr, MsgLevel.Error);
            }
        }

        //==============================================================================================
        //  General Handler for Key Pad Form
        //==============================================================================================
        private void lab_MouseDown(object sender, MouseEventArgs e)
        {
            Label lab = (Label)sender;
            // The label moves 2 pixels on press and back by 2 on release, so the two shifts must
            // stay equal or the caption drifts with each touch.
            lab.Location = GenTypes.ShiftLocation(lab.Location, 2);
            // The cast works only because SetMasters made each key label a child of its picture
            // box. A label placed anywhere else would throw here.
            PictureBox pbx = (PictureBox)lab.Parent;
            pbx.Image = global::DraroRio.Properties.Resources.a5_54px_btn_Down_5_;
        }

        private void lab_MouseUp(object sender, MouseEventArgs e)
        {
            Label lab = (Label)sender;
            lab.Location = GenTypes.ShiftLocation(lab.Location, -2);
            PictureBox pbx = (PictureBox)lab.Parent;
            pbx.Image = global::DraroRio.Properties.Resources.a4_54px_btn_Up__4_;
            // The key acts on release, not on press, after the up image is restored.
            ButtonAction(lab.Tag);
        }

    }
}
