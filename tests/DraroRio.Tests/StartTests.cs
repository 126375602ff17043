using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DraroRio.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindow_OpensASetupScreenInItsSetupWindow()
        {
            var main = new frmContainer();
            main.Show();
            try
            {
                frmSubContainer sb = main.ShowSetupScreen((m, s) => new frmClocksAndResets(m, s));
                Application.DoEvents();

                Assert.Same(main, sb.Owner);
                Form page = Assert.Single(sb.MdiChildren);
                Assert.IsType<frmClocksAndResets>(page);
                Assert.True(page.Visible);
                Assert.Equal("Clocks and Resets", page.Controls["labTitle"].Text);

                page.Close();
                Application.DoEvents();
                Assert.True(sb.IsDisposed);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void SetupWindow_UpMenuReturnsPastASeriesToWhereItStarted()
        {
            var main = new frmContainer();
            main.Show();
            try
            {
                frmSubContainer sb = main.ShowSetupScreen((m, s) => new frmClocksAndResets(m, s));
                Form menu = sb.MdiChildren[0];
                var first = new frmClocksAndResets(main, sb);
                sb.ShowNextForm(first, false);
                var next = new frmClocksAndResets(main, sb);
                sb.ShowNextForm(next, sb.PASS_STORED_RETURN_INDEX);
                Application.DoEvents();

                sb.UpMenuMethod();
                Application.DoEvents();

                Assert.True(first.IsDisposed);
                Assert.True(next.IsDisposed);
                Assert.Same(menu, Assert.Single(sb.MdiChildren));

                sb.UpMenuMethod();
                Application.DoEvents();
                Assert.True(sb.IsDisposed);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void StatusMessageFromAnotherThread_ReachesTheStatusLine()
        {
            var main = new frmContainer();
            main.Show();
            try
            {
                var status = main.Controls.OfType<StatusStrip>().Single();
                int setOnThread = 0;
                status.Items[0].TextChanged += (s, e) => setOnThread = Thread.CurrentThread.ManagedThreadId;

                var worker = new Thread(() => main.UpdateStatusMsg("~Log file saved", 0));
                worker.Start();
                worker.Join();
                Application.DoEvents();

                Assert.Equal("Log file saved", status.Items[0].Text);
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, setOnThread);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void VersionCheck_UpgradeFromAnOldVersionSetsRetentionAndRecordsVersions()
        {
            GeneralSettings.CurrentVersion = "1.016.0.0";
            GeneralSettings.CommsRetentionDays = 90;

            Classes.VersionChanges.Check();

            Assert.Equal(30, GeneralSettings.CommsRetentionDays);
            Assert.Equal("1.016.0.0", GeneralSettings.LastVersion);
            Assert.Equal(Program.ApplicationVersion.Value, GeneralSettings.CurrentVersion);
        }
    }
}
