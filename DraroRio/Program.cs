using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DraroRio
{
    public static class Program
    {
        /// <summary>
        /// The running version: Key is its row in the database's version table (0 until that
        /// is looked up), Value the product version.
        /// </summary>
        public static KeyValuePair<int, string> ApplicationVersion = new KeyValuePair<int, string>(0, Application.ProductVersion);

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SetCulture.SetInitialCulture();
            frmContainer main = Start(new garroLio.ValidateClient(Application.ProductName));
            if (main != null) Application.Run(main);
        }

        /// <summary>
        /// The start with this licence: stops (null) with the licence's own message when it is not
        /// valid; else records the version, shows the splash with the licence, creates or upgrades
        /// the database and returns the main window.
        /// </summary>
        public static frmContainer Start(garroLio.ValidateClient vClient)
        {
            if (!vClient.Valid)
            {
                MessageBox.Show(garroLio.ErrorCodes.ErrorReport(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            Classes.VersionChanges.Check();
            weldaRix.CommsCommonSettings.CommsFilePath = GeneralSettings.CommsLogPath;

            Splash splash = new Splash(Application.ProductName, ApplicationVersion.Value, vClient.License.LicenseType, vClient.License.Key.ExpiryDateString);
            splash.Show();
            Application.DoEvents();
            new DraroRio.Database.DatabaseLite(Application.CompanyName, "Program", DraroRio.Database.DbSchema.UpdateSchema);

            frmContainer main = new frmContainer { vClient = vClient };
            main.Shown += (s, e) => splash.Close();
            return main;
        }
    }
}
