#region AssemblyInformation

///*****************
///
/// CLASS: frmAnalog
/// 
/// FUNCTION: Lets the user select analog
/// 
/// DATE: 11/3/15
/// 
///*****************
#endregion AssemblyInformation
#region UsingDirectives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DraroRio.UnitStructures;

#endregion UsingDirectives
namespace DraroRio
{
    public partial class frmAnalog : Form
    {
        #region class fields

        /// <summary>
        /// The outer container, kept only so it can be passed on to the next forms this page opens.
        /// </summary>
        private readonly frmContainer mn;
        private readonly frmSubContainer sb;
        /// <summary>
        /// The unit selected in the connection list when this form was built. It is fixed for the
        /// form's lifetime, even if the active index changes later.
        /// </summary>
        private readonly CommsInterface CommsUnit;
        private readonly SensorClass Sensor;

        #endregion class fields
        /// ***************************
        /// 
        /// Method: Constructor
        /// 
        /// Parameters: 
        /// Paramater1 -  frmContainer - Grandparent
        /// Paramater2 -  frmSubContainer - parent
        /// 
        /// Returns: 
        /// void: 
        /// 
        /// Description: This is the constructor method for the form
        /// 
        /// 
        /// ***************************
        #region constructor and form code

        public frmAnalog(frmContainer Grandparent, frmSubContainer parent)
        {
            InitializeComponent();
            MdiParent = parent;
            mn = Grandparent;
            // This must run after InitializeComponent and before Sensor is read on the next line,
            // because Sensor comes from this unit.
            CommsUnit = ConnectedUnits.Items.Index(weldaRix.CommsCommonSettings.ActiveIndex);
            Sensor = CommsUnit.Sensor;
            sb = parent;

            // Fill the parent so the page takes the whole child area of the sub-container.
            Dock = DockStyle.Fill; //Maximised size

        }

        /// <summary>
        /// Runs each time the page gains focus, including on return from a child page, so the
        /// shared title and arrow buttons are reset to this page's needs.
        /// </summary>
        private void frmAnalog_Activated(object sender, EventArgs e)
        {
            //config the bottom buttons
            sb.ResetPageTitle();
            sb.ShowRightArrow(false);
            sb.ShowLeftArrow(false);
        }



        #endregion constructor and form code

        #region output button events
        /// <summary>
        /// Shows the pressed image while the button is held; MouseUp restores it.
        /// </summary>
        private void pbxSensorOut_MouseDown(object sender, MouseEventArgs e)
        {
            pbxSensorOut.Image = DraroRio.Properties.Resources.c9_70px_Analogue_Down_27_;
        }

        private void pbxSensorOut_MouseUp(object sender, MouseEventArgs e)
        {
            pbxSensorOut.Image = DraroRio.Properties.Resources.c8_70px_Analogue_Up_26_;
            // The output pages open only when the sensor's output mode is not Manual. In Manual
            // mode the release only restores the image.
            if (Sensor.OutputMode != (int)CommsMethods.OutputMode.Manual)
            {
                frmAnalogSensorOut1 NextForm = new frmAnalogSensorOut1(mn, sb);
                sb.ShowNextForm(NextForm, false);
            }
        }

        #endregion output button events

        #region interface button events

        /// <summary>
        /// This button only swaps its pressed and released images; it opens no page.
        /// </summary>
        private void pbxInterfaceOut_MouseDown(object sender, MouseEventArgs e)
        {
            pbxInterfaceOut.Image = DraroRio.Properties.Resources.c9_70px_Analogue_Down_27_;
        }

        private void pbxInterfaceOut_MouseUp(object sender, MouseEventArgs e)
        {
            pbxInterfaceOut.Image = DraroRio.Properties.Resources.c8_70px_Analogue_Up_26_;
        }


        #endregion interface button events

        #region input button events

        private void pbxSensorIn_MouseDown(object sender, MouseEventArgs e)
        {
            pbxSensorIn.Image = DraroRio.Properties.Resources.c9_70px_Analogue_Down_27_;
        }

        private void pbxSensorIn_MouseUp(object sender, MouseEventArgs e)
        {
            pbxSensorIn.Image = DraroRio.Properties.Resources.c8_70px_Analogue_Up_26_;
            // The input page opens on every release, with no mode check, unlike the output button.
            frmAnalogSensorIn1 NextForm = new frmAnalogSensorIn1(mn, sb);
            sb.ShowNextForm(NextForm, false);
        }

        #endregion input button events

        /// <summary>
        /// Shared by all three buttons. The cursor is set only when it differs, so repeated moves
        /// do not reassign it.
        /// </summary>
        private void Gen_MouseMove(object sender, MouseEventArgs e)
        {
            Control senderb = (Control)sender;
            if (senderb.Cursor != Cursors.Hand)
            {
                senderb.Cursor = Cursors.Hand;
            }
        }

        private void Gen_MouseLeave(object sender, EventArgs e)
        {
            Control senderb = (Control)sender;
            senderb.Cursor = Cursors.Default;
        }


    }
}
