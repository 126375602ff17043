/*
 * Borderless splash form that shows the app logo as its background. The parameterised constructor
 * also fills the version, license type and expiry labels with translated captions and makes them
 * and the close button visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DraroRio.Properties;

namespace DraroRio
{
    public class Splash : Form
    {



        private Button btnClose;
        private Label labProductVersion;
        private Label labExpiryDate;
        private Label labLicenseType;
        private Label labApp;
        private IContainer components;

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then defers to the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
            this.btnClose = new System.Windows.Forms.Button();
            this.labProductVersion = new System.Windows.Forms.Label();
            this.labExpiryDate = new System.Windows.Forms.Label();
            this.labLicenseType = new System.Windows.Forms.Label();
            this.labApp = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // labProductVersion
            // 
            resources.ApplyResources(this.labProductVersion, "labProductVersion");
            this.labProductVersion.BackColor = System.Drawing.Color.Transparent;
            this.labProductVersion.Name = "labProductVersion";
            // 
            // labExpiryDate
            // 
            resources.ApplyResources(this.labExpiryDate, "labExpiryDate");
            this.labExpiryDate.BackColor = System.Drawing.Color.Transparent;
            this.labExpiryDate.Name = "labExpiryDate";
            // 
            // labLicenseType
            // 
            resources.ApplyResources(this.labLicenseType, "labLicenseType");
            this.labLicenseType.BackColor = System.Drawing.Color.Transparent;
            this.labLicenseType.Name = "labLicenseType";
            // 
            // labApp
            // 
            resources.ApplyResources(this.labApp, "labApp");
            this.labApp.BackColor = System.Drawing.Color.Transparent;
            this.labApp.Name = "labApp";
            // 
            // Splash
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::DraroRio.Properties.Resources.Splash_screen_460;
            this.Controls.Add(this.labApp);
            this.Controls.Add(this.labExpiryDate);
            this.Controls.Add(this.labLicenseType);
            this.Controls.Add(this.labProductVersion);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }



        public Splash()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it replaces the designer's resource image.
            this.BackgroundImage = Logo.GetImage();
        }

        public Splash(string strApp, string strVersion, string LicenseType, string ExpiryDate)
        {
            InitializeComponent();
           this.BackgroundImage = Logo.GetImage();
            // Unlike the other two labels, no space follows the colon here.
            labProductVersion.Text =  Language.Translate("Version") + ":" + strVersion;
            labLicenseType.Text =  Language.Translate("License type") + ": "  + LicenseType;
            labExpiryDate.Text = Language.Translate("Expiry date") + ": " + ExpiryDate;
            labApp.Text = strApp;
            labApp.Visible = true;
            labProductVersion.Visible = true;
            labLicenseType.Visible = true;
            labExpiryDate.Visible = true;
            btnClose.Visible = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

    }
}
