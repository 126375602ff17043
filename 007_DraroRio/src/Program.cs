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
            Classes.VersionChanges.Check();

            Splash splash = new Splash();
            splash.Show();
            Application.DoEvents();

            frmContainer main = new frmContainer();
            main.Shown += (s, e) => splash.Close();
            Application.Run(main);
        }
    }
}
