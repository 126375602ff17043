/*
 * Factory menu screen that fills its parent sub-container as an MDI child. Picture boxes act as
 * buttons: each swaps to a pressed image on mouse down and back to the released image on mouse up.
 * Only the AGC and TEC buttons open another screen, on release, through the sub-container's
 * ShowNextForm. Each activation resets the shared page title and hides both navigation arrows. All
 * six buttons share the hover handlers that switch to a hand cursor.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

namespace DraroRio
{
    public partial class frmFactory : Form
    {
        /// <summary>
        /// Both references are kept only to pass them unchanged to the screens this form opens.
        /// </summary>
        frmContainer mn;
        frmSubContainer sb;
        public frmFactory(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            // The parent becomes the MDI container, and Dock Fill then stretches this form over
            // the parent's client area.
            MdiParent = parent;
            mn = Grandparent;
            sb = parent;
            Dock = DockStyle.Fill;
        }
        void NextScreen()
        {
            frmEngineering2 f = new frmEngineering2(mn, sb);
            sb.ShowNextForm(f, sb.PASS_STORED_RETURN_INDEX);

        }
        private void frmFactory_Activated(object sender, EventArgs e)
        {
            // Activated fires again when this form regains focus, so the title and arrows are
            // restored after a child screen changes them.
            sb.SetPageTitle(Language.Translate("Factory"));
            sb.ShowRightArrow(false, null);
            sb.ShowLeftArrow(false);
        }

        private void pbxErrorMask_MouseDown(object sender, MouseEventArgs e)
        {
            pbxErrorMask.Image = DraroRio.Properties.Resources.c3_70px_Diag_Down_21_;
        }

        private void pbxErrorMask_MouseUp(object sender, MouseEventArgs e)
        {
            pbxErrorMask.Image = DraroRio.Properties.Resources.c2_70px_Diag_Up_20_;
        }

        private void pbxAGC_MouseDown(object sender, MouseEventArgs e)
        {
            pbxAGC.Image = DraroRio.Properties.Resources.c3_70px_Diag_Down_21_;

        }

        private void pbxAGC_MouseUp(object sender, MouseEventArgs e)
        {
            pbxAGC.Image = DraroRio.Properties.Resources.c2_70px_Diag_Up_20_;
            // Opening happens on release, after the released image is put back, so the button is
            // not left looking pressed.
            frmAGC f = new frmAGC(mn, sb);
            sb.ShowNextForm(f, false);
        }

        private void pbxTEC_MouseDown(object sender, MouseEventArgs e)
        {
            pbxTEC.Image = DraroRio.Properties.Resources.c3_70px_Diag_Down_21_;

        }

        private void pbxTEC_MouseUp(object sender, MouseEventArgs e)
        {
            pbxTEC.Image = DraroRio.Properties.Resources.c2_70px_Diag_Up_20_;
            frmTEC f = new frmTEC(mn, sb);
            sb.ShowNextForm(f, false);
        }

        private void pbxFilters_MouseDown(object sender, MouseEventArgs e)
        {
            pbxFilters.Image = DraroRio.Properties.Resources.l4_Filter_Btn_down__102_;
        }

        private void pbxFilters_MouseUp(object sender, MouseEventArgs e)
        {
            pbxFilters.Image = DraroRio.Properties.Resources.l3_Filter_Btn_Up__101_;
        }

        private void pbxHistory_MouseDown(object sender, MouseEventArgs e)
        {
            pbxHistory.Image = DraroRio.Properties.Resources.c3_70px_Diag_Down_21_;
        }

        private void pbxHistory_MouseUp(object sender, MouseEventArgs e)
        {
            pbxHistory.Image = DraroRio.Properties.Resources.c2_70px_Diag_Up_20_;

        }

        private void pbxGeneral_MouseDown(object sender, MouseEventArgs e)
        {
            pbxGeneral.Image = DraroRio.Properties.Resources.c3_70px_Diag_Down_21_;

        }

        private void pbxGeneral_MouseUp(object sender, MouseEventArgs e)
        {
            pbxGeneral.Image = DraroRio.Properties.Resources.c2_70px_Diag_Up_20_;
        }

        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control c = (Control)sender;
            // Assigning only on a change avoids setting the cursor again on every mouse move.
            if (c.Cursor != Cursors.Hand)
            {
                c.Cursor = Cursors.Hand;
            }
        }

        private void Gen_MouseLeave(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            // The cursor goes back to the default once the pointer leaves any of the six buttons.
            c.Cursor = Cursors.Default;

        }
    }

}
