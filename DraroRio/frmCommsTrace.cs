using System;
using System.Drawing;
using System.Windows.Forms;
using weldaRix;

namespace DraroRio
{
    /// <summary>
    /// The comms trace (Ctrl+T): each line the connections trace (CommsCommonSettings.CollectCommsTrace:
    /// requests, replies, status) as it comes. Tracing is on while the window is open.
    /// </summary>
    public class frmCommsTrace : ThreadSafeForm
    {
        /// <summary>Lines kept; the oldest go first.</summary>
        private const int MAX_LINES = 2000;

        private readonly ListBox lstTrace;

        public frmCommsTrace(frmContainer main)
        {
            MdiParent = main;
            Text = Language.Translate("Comms Trace");
            ClientSize = new Size(700, 400);
            lstTrace = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true, IntegralHeight = false, Name = "lstTrace" };
            Controls.Add(lstTrace);
            Load += (s, e) =>
            {
                CommsCommonSettings.CommsTraceEvent += AddTrace;
                CommsCommonSettings.DebugWindowShown = true;
                CommsCommonSettings.DebugTrace.Enabled = true;
            };
            FormClosed += (s, e) =>
            {
                CommsCommonSettings.CommsTraceEvent -= AddTrace;
                CommsCommonSettings.DebugWindowShown = false;
                CommsCommonSettings.DebugTrace.Enabled = false;
            };
        }

        /// <summary>
        /// Runs on the comms threads: each non-empty line of the text is added on the window's thread.
        /// </summary>
        private void AddTrace(string strText, int intColour)
        {
            if (IsDisposed || !IsHandleCreated) return;
            if (!OnSameThread(() => AddTrace(strText, intColour))) return;
            lstTrace.BeginUpdate();
            foreach (string Line in strText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                lstTrace.Items.Add(Line);
            while (lstTrace.Items.Count > MAX_LINES) lstTrace.Items.RemoveAt(0);
            lstTrace.EndUpdate();
            lstTrace.TopIndex = lstTrace.Items.Count - 1;
        }
    }
}
