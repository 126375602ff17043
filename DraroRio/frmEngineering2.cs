/*
 * Shows the Engineering menu as a full-size child of the sub-container, with two picture-box
 * buttons that each open another screen. Pressing a button swaps in a pressed image, and releasing
 * restores the raised image and asks the sub-container to show the chosen screen. Hovering over
 * either button shows a hand cursor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using weldaRix;

namespace DraroRio {
	public partial class frmEngineering2 : Form {
		frmContainer mn;
		frmSubContainer sb;
		/// <summary>
		/// Both containers are kept because every screen opened from here is built with the same
		/// pair.
		/// </summary>
		public frmEngineering2(frmContainer Grandparent, frmSubContainer parent) {
			InitializeComponent();
			this.MdiParent = parent;
			mn = Grandparent;
			sb = parent;
			
			this.Dock = DockStyle.Fill;
		}

		void NextScreen()
		{
			frmSelectMenu2 form = new frmSelectMenu2(mn, sb);
			sb.ShowNextForm(form, true);
		
		}


		/// <summary>
		/// Runs each time the form is activated, so the title and arrows are set again whenever it
		/// comes back into view.
		/// </summary>
		private void frmEngineering2_Activated(object sender, EventArgs e)
		{
            sb.SetPageTitle(Language.Translate("Engineering"));
			sb.ShowRightArrow(false, null);
			sb.ShowLeftArrow(true);  
		}

		private void pbxClocksAndResets_MouseDown(object sender, MouseEventArgs e)
		{
			pbxClocksAndResets.Image = Properties.Resources.c3_70px_Diag_Down_21_;
		}

		private void pbxClocksAndResets_MouseUp(object sender, MouseEventArgs e)
		{
			pbxClocksAndResets.Image = Properties.Resources.c2_70px_Diag_Up_20_;
			frmClocksAndResets form = new frmClocksAndResets(mn, sb);
			sb.ShowNextForm(form, false);

		}

		private void pbxEEPROM_MouseDown(object sender, MouseEventArgs e)
		{
			pbxEEPROM.Image = Properties.Resources.c3_70px_Diag_Down_21_;
		}

		private void pbxEEPROM_MouseUp(object sender, MouseEventArgs e)
		{
			pbxEEPROM.Image = Properties.Resources.c2_70px_Diag_Up_20_;
			frmEEPROM form = new frmEEPROM(mn, sb);
			sb.ShowNextForm(form, false);
		}

        /// <summary>
        /// Both picture boxes share this handler; the cursor is only assigned when it differs,
        /// since MouseMove fires repeatedly.
        /// </summary>
        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control ctrl = (Control)sender;
            if (ctrl.Cursor != System.Windows.Forms.Cursors.Hand)
            {
                ctrl.Cursor = System.Windows.Forms.Cursors.Hand;
            }
        }

        private void Gen_MouseLeave(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            ctrl.Cursor = System.Windows.Forms.Cursors.Default;
        }
	}
}
