/*
 * Lets the user pick one of the supplied product names, which are bound to the combo box on load.
 * The chosen index is written to the client's ProdChange before the form closes. Cancel closes
 * without changing it.
 */
using System;
using System.Windows.Forms;

namespace garroLio
{
    public partial class frmProdChange : Form
    {
        ValidateClient Client;
        string[] Products;

        public frmProdChange(ValidateClient prmClient, string[] prmProducts)
        {
            InitializeComponent();
            this.Products = prmProducts;
            this.Client = prmClient;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            int index = cmbProduct.SelectedIndex;
            if (index > -1)
            {
                // Entries equal to "-" cannot be chosen, so picking one, or nothing, keeps the
                // form open. The stored index counts every array entry, including "-" ones.
                if ((string)cmbProduct.SelectedItem != "-")
                {
                    Client.ProdChange = index;
                    this.Close();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e) { this.Close(); }

        private void frmProdChange_Load(object sender, EventArgs e)
        {
            cmbProduct.DataSource = Products;
        }
    }
}
