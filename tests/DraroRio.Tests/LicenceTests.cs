using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DraroRio.Classes;
using garroLio;
using Microsoft.Win32;
using Xunit;

namespace DraroRio.Tests
{
    public class LicenceTests
    {
        private const string SUITE = "DraroRio";

        private static string NewDir()
        {
            return TestFolders.New("draro-licence");
        }

        [Fact]
        public void EditPassword_NewPasswordWorksAfterARestart()
        {
            string dir = NewDir();
            var client = new ValidateClient(SUITE, dir);
            Assert.True(client.ValidatePassword("3333"));

            using (var frm = new frmEditPassword(client))
            {
                SetText(frm, "txtOrg", "3333");
                SetText(frm, "txtNew", "2468");
                SetText(frm, "txtNewConf", "2468");
                typeof(frmEditPassword).GetMethod("btnSave_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(frm, new object[] { null, EventArgs.Empty });
            }

            var restarted = new ValidateClient(SUITE, dir);
            Assert.False(restarted.ValidatePassword("3333"));
            Assert.True(restarted.ValidatePassword("2468"));
            Assert.Equal(LicenseDefs.PERM_DIAG, restarted.SelectedUser.PasswordPriv);
        }

        [Fact]
        public void Evaluation_IsRefusedWhenTheClockIsSetBack()
        {
            string dir = NewDir();
            Assert.True(new ValidateClient(SUITE, dir, DateTime.Today).Valid);

            var earlier = new ValidateClient(SUITE, dir, DateTime.Today.AddDays(-1));
            Assert.NotEqual(0, earlier.ErrCode & ErrorCodes.TAMPER_SYSTEM_DATE.Key);
        }

        [Fact]
        public void CorruptLicenceFile_IsRefusedNotRestarted()
        {
            string dir = NewDir();
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, SUITE + ".lic"), "0123");

            var client = new ValidateClient(SUITE, dir);
            Assert.NotEqual(0, client.ErrCode & ErrorCodes.CORRUPT_LICENSE_FILE.Key);
        }

        [Fact]
        public void Start_StopsWithTheLicenceMessage_OnceTheEvaluationHasExpired()
        {
            string dir = NewDir();
            Assert.True(new ValidateClient(SUITE, dir, DateTime.Today).Valid);

            frmContainer main = null;
            string msg = MessageBoxTexts(() => main = Program.Start(new ValidateClient(SUITE, dir, DateTime.Today.AddDays(ValidateClient.EVAL_DAYS + 1))));
            Assert.Null(main);
            Assert.Contains(ErrorCodes.DAYS_LEFT_EXPIRED.Value, msg);
        }

        [Fact]
        public void Start_IsRefused_NotANewEvaluation_WhenTheLicenceFileIsDeleted()
        {
            string dir = NewDir();
            string file = Path.Combine(dir, SUITE + ".lic");
            Assert.True(new ValidateClient(SUITE, dir, DateTime.Today).Valid);
            File.Delete(file);

            frmContainer main = null;
            var client = new ValidateClient(SUITE, dir, DateTime.Today.AddDays(ValidateClient.EVAL_DAYS + 1));
            string msg = MessageBoxTexts(() => main = Program.Start(client));
            Assert.Null(main);
            Assert.NotEqual(0, client.ErrCode & ErrorCodes.LICENSE_FILE_NOT_FOUND.Key);
            Assert.Contains(ErrorCodes.LICENSE_FILE_NOT_FOUND.Value, msg);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void OldCopyOfTheLicenceFile_DisagreesWithTheRecord()
        {
            string dir = NewDir();
            string file = Path.Combine(dir, SUITE + ".lic");
            Assert.True(new ValidateClient(SUITE, dir, DateTime.Today).Valid);
            byte[] copy = File.ReadAllBytes(file);
            Assert.True(new ValidateClient(SUITE, dir, DateTime.Today.AddDays(1)).Valid);
            File.WriteAllBytes(file, copy);

            var client = new ValidateClient(SUITE, dir, DateTime.Today.AddDays(1));
            Assert.NotEqual(0, client.ErrCode & ErrorCodes.REG_DATE_TAMPER.Key);
        }

        [Fact]
        public void CorruptRecord_IsRefused()
        {
            string dir = NewDir();
            Assert.True(new ValidateClient(SUITE, dir).Valid);
            using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(RecordKey(dir) + @"\" + SUITE, true))
                reg.SetValue("RegDate", "0123");

            Assert.NotEqual(0, new ValidateClient(SUITE, dir).ErrCode & ErrorCodes.CORRUPT_REG_DATE.Key);
        }

        [Fact]
        public void RemovedRecord_IsRefused()
        {
            string dir = NewDir();
            Assert.True(new ValidateClient(SUITE, dir).Valid);
            Registry.CurrentUser.DeleteSubKeyTree(RecordKey(dir));

            Assert.NotEqual(0, new ValidateClient(SUITE, dir).ErrCode & ErrorCodes.NO_REG_DATE.Key);
        }

        [Fact]
        public void CtrlAltL_ShowsTheEvaluationAndItsExpiry()
        {
            var main = new frmContainer { vClient = new ValidateClient(SUITE, NewDir()) };
            main.Show();
            try
            {
                string msg = MessageBoxTexts(() => HotKeys.Test(main, new KeyEventArgs(Keys.L | Keys.Control | Keys.Alt)));
                Assert.Contains("Evaluation", msg);
                Assert.Contains(main.vClient.License.Key.ExpiryDateString, msg);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void PasswordKeypad_RefusesAWrongPassword_TheRightOneOpensThePrivilegeGate()
        {
            var main = new frmContainer { vClient = new ValidateClient(SUITE, NewDir()) };
            main.Show();
            try
            {
                main.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "[Password]").PerformClick();
                Application.DoEvents();
                var keypad = Application.OpenForms.OfType<frmKeyPad>().Last();

                Press(keypad, "9", "9", "9", "9", "ENT");
                Assert.False(keypad.IsDisposed);
                Assert.False(main.Privilege >= 4);   // frmScanReports' gate

                Press(keypad, "C", "4", "4", "4", "4", "ENT");
                Application.DoEvents();
                Assert.True(keypad.IsDisposed);
                Assert.True(main.Privilege >= 4);
            }
            finally
            {
                main.Close();
            }
        }

        /// <summary>
        /// The key above a licence folder's record (ValidateClient names it after the folder).
        /// </summary>
        private static string RecordKey(string dir)
        {
            return @"SOFTWARE\" + Path.GetFileName(dir);
        }

        /// <summary>
        /// Touches the keypad's keys (the labels named "lab" + key) through its mouse handlers.
        /// </summary>
        internal static void Press(frmKeyPad keypad, params string[] keys)
        {
            foreach (string key in keys)
            {
                Control lab = keypad.Controls.Find("lab" + key, true).Single();
                foreach (string handler in new[] { "lab_MouseDown", "lab_MouseUp" })
                    typeof(frmKeyPad).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(keypad, new object[] { lab, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            }
        }

        /// <summary>
        /// Runs action, closing each message box it shows; returns their texts.
        /// </summary>
        private static string MessageBoxTexts(Action action)
        {
            string texts = string.Empty;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts += f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        private static void SetText(Form frm, string strField, string strText)
        {
            var box = (TextBox)frm.GetType().GetField(strField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
            box.Text = strText;
        }
    }
}
