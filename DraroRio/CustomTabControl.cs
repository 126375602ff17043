/*
 * Tab control that skips the default display-area adjustment at run time and ignores the bare Left
 * and Right arrow keys.
 */
using System;
using System.Windows.Forms;

namespace DraroRio
{
 public class CustomTabControl : TabControl
 {
 	private const int TCM_ADJUSTRECT = 0x1328;

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == TCM_ADJUSTRECT && !this.DesignMode)
        {
            m.Result = (IntPtr)1;
            return;
        }
        base.WndProc(ref m);
    }
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {

        if (keyData == Keys.Right)
        {
            // Returning true marks the key handled, so the base tab navigation never sees it and
            // the selected tab doesn't change.
            return true;

        }

        if (keyData == Keys.Left)
        {
            return true;

        }

        return base.ProcessCmdKey(ref msg, keyData);
    }
 }
}
