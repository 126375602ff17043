/*
 * Collects either a string whose length must fall within a range or a float within a range, and
 * passes the accepted value to a caller-supplied delegate before closing. The constructor used
 * sets blIsNumber. On Load, SetFormType shows the limits and binds EnterKey to CheckString or
 * CheckNum, so pressing Return in the text box or clicking Enter runs the matching check. Input
 * that fails the check leaves the form open with no message, while exceptions during checking are
 * reported through the parent's UpdateStatusMsg.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace DraroRio
{
    public partial class frmVSKeyBoard : Form
    {
        const byte PASSWORD = 1;
        const byte SETTINGS = 2;

        frmContainer mn;
		/// <summary>
		/// EnterKey stays null until Load runs SetFormType, and btnEnter_Click checks it for null
		/// before calling it.
		/// </summary>
		KeyDel EnterKey;
        ReturnStringDel ReturnStringResponse;
        ReturnNumDel ReturnNumResponse;
        public float Response { get; private set; }

        /// <summary>
        /// With the string constructor these hold character counts, and with the numeric
        /// constructor they hold value limits; both bounds are inclusive.
        /// </summary>
        float fltMinVal, fltMaxVal;
        string strCurrentVal;
        float numCurrentVal;
        string strTitle;
		bool blIsNumber;

        public delegate void ReturnStringDel(string Val);
        public delegate void ReturnNumDel(float Val);
        delegate void KeyDel();

        public frmVSKeyBoard(frmContainer Parent, int MaxChars = 10, int MinChars = 0, ReturnStringDel ReturnMethod = null, string CurrentVal = "", string Title = "")
        {
            InitializeComponent();
            mn = Parent;
            fltMinVal = MinChars;
            fltMaxVal = MaxChars;
            strCurrentVal = CurrentVal;
            ReturnStringResponse = ReturnMethod;
            strTitle = Title;
			blIsNumber = false;
        }

        /// <summary>
        /// MaxVal comes before MinVal, so passing 100f then 0f allows 0 to 100; passing int
        /// arguments selects the string overload instead.
        /// </summary>
        public frmVSKeyBoard(frmContainer Parent, float MaxVal, float MinVal, ReturnNumDel ReturnMethod = null, float CurrentVal = 00, string Title = "")
        {
            InitializeComponent();
            mn = Parent;
            fltMinVal = MinVal;
            fltMaxVal = MaxVal;
            numCurrentVal = CurrentVal;
            ReturnNumResponse = ReturnMethod;
            strTitle = Title;
			blIsNumber = true;
        }

        private void frmVSKeyBoard_Load(object sender, EventArgs e)
        {
            SetFormType();
        }

        private void SetFormType()
        {  
            labMaxTitle.Visible = true;
            labMinTitle.Visible = true;
            labMax.Visible = true;
            labMin.Visible = true;

			if (blIsNumber)
			{
				// Numeric limits show two decimals, so 2.5 appears as "2.50", while string limits
				// show whole character counts.
				labMax.Text = fltMaxVal.ToString("F2");
				labMin.Text = fltMinVal.ToString("F2");
				EnterKey = new KeyDel(CheckNum);
                // Formatting with invariant culture matches the invariant parsing in CheckNum, so
                // a prefilled value within range is accepted unchanged when Enter is pressed.
                txtValue.Text = numCurrentVal.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				labMax.Text = fltMaxVal.ToString("F0");
				labMin.Text = fltMinVal.ToString("F0");
                EnterKey = new KeyDel(CheckString);
                txtValue.Text = strCurrentVal;
            }
        }

        private void ClearChars()
        {
            txtValue.Text = String.Empty;
        }

        private void RemoveChar()
        {
            int txtLength = txtValue.TextLength;
            if (txtLength > 0)
            {
                txtValue.Text = txtValue.Text.Substring(0, txtLength - 1);
            }
            // Moves the caret to the end so that further typing appends after the shortened text.
            txtValue.Select(txtValue.Text.Length, 0);
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Suppressing the key press stops the text box from also handling the Return as
                // input.
                e.SuppressKeyPress = true;
                EnterKey();
            }
        }

        private void CheckString()
        {
            try
            {
                string strResult = txtValue.Text;
                int resultLength = strResult.Length;
                // With MinChars 0 and MaxChars 10, a 10-character entry is accepted and an
                // 11-character one leaves the form open.
                if (resultLength >= fltMinVal && resultLength <= fltMaxVal)
                {
                    if (ReturnStringResponse != null) //Check if there is a method registered to catch the response
                    {
                        ReturnStringResponse(strResult);
                    }
                    // Close runs after the callback, so the callback executes while the form is
                    // still open.
                    this.Close();
                }
            }
            catch (Exception err)
            {
                mn.UpdateStatusMsg("CheckString:" + err.Message, MsgLevel.Error);
            }
        }

        private void CheckNum()
        {
            try
            {
                string strResult = txtValue.Text;
				float fltResult = 0;
				// Empty, unparsable or out-of-range input leaves the form open. The value is parsed with
				// invariant culture, so the decimal separator is always '.'.
				if (strResult.Length > 0 && float.TryParse(strResult, NumberStyles.Number, CultureInfo.InvariantCulture, out fltResult) && fltResult >= fltMinVal && fltResult <= fltMaxVal)
				{
					if (ReturnNumResponse != null) //Check if there is a method registered to catch the response
					{
						ReturnNumResponse(fltResult);
					}
					this.Close();
				}
            }
            catch (Exception err)
            {
                mn.UpdateStatusMsg("CheckString:" + err.Message, MsgLevel.Error);
            }
        }

		private void btnEnter_Click(object sender, EventArgs e)
		{
            if (EnterKey != null)
			    EnterKey();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

    }
}
