/*
 * Offers a topmost choice of products as radio buttons whose Tag holds their index from 0 to 7,
 * and stores the checked one in SelectedProduct. On load each button is labelled from
 * DEFS.AppList, and Next only hides the form.
 */
using System;

namespace DraroRio
{
    public partial class frmInstallProduct_OLD : System.Windows.Forms.Form
    {
        public frmInstallProduct_OLD()
        {
            InitializeComponent();
        }
        public byte SelectedProduct;

        /// <summary>
        /// Maps an option to a product code: for example 2 gives 5 and 6 gives 7, while any value
        /// outside 1 to 6, including 0, gives 0.
        /// </summary>
        private byte CalculateProduct(byte bytOption)
        {
            try
            {
                switch(bytOption)
                {
                    case 1: { return 1; }
                    case 2: { return 5; }
                    case 3: { return 2; }
                    case 4: { return 6; }
                    case 5: { return 3; }
                    case 6: { return 7; }
                }
                return 0;
            }
            catch (Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("CalculateProduct: " + ex1.Message);
                return 0;
            }
		}
        private void rad_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.RadioButton rad=(System.Windows.Forms.RadioButton)sender;
                byte B;
                B = 0;
                // An unchecked sender leaves B at 0, so its event writes 0 into SelectedProduct.
                if (rad.Checked == true)
                    byte.TryParse(rad.Tag.ToString(), out B);
                SelectedProduct = B;
            }
            catch (Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("rad_CheckedChanged: " + ex1.Message);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Hiding rather than closing keeps the form, so SelectedProduct stays readable.
            this.Hide();
        }

        private void frmInstallProduct_Load(object sender, EventArgs e)
        {
            this.BringToFront();
            try
            {
                string TrialText = "(" + Language.Translate("Free") + ")";
                for(var i=0; i<DEFS.AppList.Length; i++)
                {
                    Controls["rad" + i].Text = DEFS.AppList[i]+ TrialText;
                    // Only index 0 gets the Free suffix; every later entry gets the trial suffix.
                    TrialText = "(" + Language.Translate("30 day trial") + ")";
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
