/*
 * A dialog for changing a password through a ValidateClient. When confirmation is on, the original
 * password must match before the new password and its confirmation go to SavePasswords. The form
 * closes only if that save reports success.
 */
using System;
using System.Windows.Forms;
using Language = DraroRio.Language;

namespace garroLio {
    public partial class frmEditPassword : Form {
        ValidateClient Client;
        bool blConfirmOld;

        /// <summary>
        /// prmConfirmOld defaults to true, so the original password is asked for unless the caller
        /// turns this off.
        /// </summary>
        public frmEditPassword(ValidateClient prmClient, bool prmConfirmOld = true) {
            InitializeComponent();
            this.Client = prmClient;
            blConfirmOld = prmConfirmOld;
        }

        private void btnCancel_Click(object sender, EventArgs e) { this.Close(); }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (blConfirmOld)
            {
                if (Client.UserPasswordMatch(this.txtOrg.Text))
                  { if (Client.SavePasswords(this.txtNew.Text, this.txtNewConf.Text, true)) this.Close(); }
                else
                  { MessageBox.Show(Language.Translate("Incorrect original password!")); }
            }
            else
            {
                if (Client.SavePasswords(this.txtNew.Text, this.txtNewConf.Text, true)) this.Close(); 
            }
        }

        private void tabUsers_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Return) {
                e.SuppressKeyPress = true;
            }
        }

        private void frmEditPassword_Load(object sender, EventArgs e)
        {
            // Hiding the original-password controls matches btnSave_Click, which skips the match
            // check when confirmation is off.
            txtOrg.Visible = blConfirmOld;
            labOrg.Visible = blConfirmOld;
        }

    }
}
