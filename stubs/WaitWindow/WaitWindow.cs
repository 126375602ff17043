// Stand-in for the WaitWindow library (no package registry serves it): shows a small window
// with a message while a worker method runs on another thread, and returns the worker's result.
// Only the members that the program calls.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace WaitWindow
{
    public class WaitWindowEventArgs : EventArgs
    {
        public WaitWindowEventArgs(WaitWindow window)
        {
            Window = window;
        }

        public WaitWindow Window { get; private set; }
        public object Result { get; set; }
    }

    public class WaitWindow
    {
        private readonly Label label;

        private WaitWindow(Label label)
        {
            this.label = label;
        }

        /// <summary>
        /// The text shown in the window; may be set from the worker thread.
        /// </summary>
        public string Message
        {
            set
            {
                if (label.IsHandleCreated)
                    label.BeginInvoke((MethodInvoker)(() => label.Text = value));
                else
                    label.Text = value;
            }
        }

        /// <summary>
        /// Runs workerMethod on another thread while the window shows message; returns e.Result.
        /// An exception of the worker is thrown here.
        /// </summary>
        public static object Show(EventHandler<WaitWindowEventArgs> workerMethod, string message)
        {
            Exception error = null;
            using (var form = new Form())
            using (var label = new Label())
            {
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.ControlBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Size(360, 80);
                label.Dock = DockStyle.Fill;
                label.TextAlign = ContentAlignment.MiddleCenter;
                label.Text = message;
                form.Controls.Add(label);

                var args = new WaitWindowEventArgs(new WaitWindow(label));
                form.Shown += (s, e) => new Thread(() =>
                {
                    try { workerMethod(args.Window, args); }
                    catch (Exception ex) { error = ex; }
                    form.BeginInvoke((MethodInvoker)form.Close);
                }) { IsBackground = true }.Start();
                form.ShowDialog();

                if (error != null)
                    throw error;
                return args.Result;
            }
        }
    }
}
