/*
 * Moves the chart's control out of its parent into a borderless, maximized form and back again,
 * following the tool's Active setting. ActivateFullScreen stores the control, its parent and its
 * dock style in fields. RemoveFullScreen uses those fields to put everything back, then closes the
 * form and raises Reset. A KeyDown handler attached to the control calls RemoveFullScreen when
 * ReleaseKey is pressed.
 */
using System;

namespace Steema.TeeChart.Tools
{
    public class FullScreenTool : Tool
    {
        private System.Windows.Forms.Form newForm;
        private System.Windows.Forms.Control control;
        private System.Windows.Forms.Control parent;
        private System.Windows.Forms.DockStyle oldDockStyle;

        public FullScreenTool(Chart c)
            : base(c)
        {
        }

        public FullScreenTool()
            : this(null)
        {
        }

        protected override void SetActive(bool value)
        {
            base.SetActive(value);

            // The control is moved only at run time with a chart parent present; in design mode
            // only the active flag changes.
            if (Chart.Parent != null && !Chart.Parent.IsDesignMode)
            {
               if (value)
                    ActivateFullScreen();
                else
                    RemoveFullScreen();
        	}
        }

        [System.ComponentModel.Description("Gets descriptive text.")]
        public override string Description
        {
            get
            {
                return Texts.FullScreenTool;
            }
        }

        [System.ComponentModel.Description("Gets detailed descriptive text.")]
        public override string Summary
        {
            get
            {
                return Texts.FullScreenSummary;
            }
        }

        private void RemoveFullScreen()
        {
            // Returns when no full-screen form exists, so deactivating without an earlier
            // activation does nothing.
            if (newForm == null)
                return;
            control.Dock = oldDockStyle;
            control.KeyDown -= new System.Windows.Forms.KeyEventHandler(newForm_KeyDown);
            newForm.Controls.Remove(control);
            // The control is added back at the end of the parent's control collection, not at its
            // former index.
            parent.Controls.Add(control);
            newForm.Close();
            // Clearing the form reference turns full-screen mode off as far as the guard above is
            // concerned.
            newForm = null;
            OnReset(EventArgs.Empty);
        }

        private void ActivateFullScreen()
        {
            control = Chart.Parent.GetControl();
            parent = control.Parent;
            parent.Controls.Remove(control);
            // The dock style is saved before it is set to Fill, so RemoveFullScreen can restore
            // it.
            oldDockStyle = control.Dock;

            newForm = new System.Windows.Forms.Form();
            newForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            newForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            control.Dock = System.Windows.Forms.DockStyle.Fill;
            newForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            newForm.Controls.Add(control);
            // The handler sits on the chart control, not on the form, so it only sees keys the
            // control receives.
            control.KeyDown += new System.Windows.Forms.KeyEventHandler(newForm_KeyDown);

            newForm.Show();
        }

        private void newForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        { 
            // ReleaseKey defaults to Escape.
            if (e.KeyCode.Equals(ReleaseKey))
                RemoveFullScreen();
        }
    
        private System.Windows.Forms.Keys releaseKey = System.Windows.Forms.Keys.Escape;
        
        [System.ComponentModel.Description("Defines the key to reset the mode.")]
        public System.Windows.Forms.Keys ReleaseKey
        {
            get
            {
                return releaseKey;
            }
            set
            {
                releaseKey = value;
            }
        }

        [System.ComponentModel.Description("Event called when the user resets the FullScreenTool by pressing Esc or also the release key defined by the ReleaseKey property.")]
        public event System.EventHandler Reset; 

        /// <summary>
        /// Raised only from RemoveFullScreen, after the control is back in its parent.
        /// </summary>
        protected virtual void OnReset(System.EventArgs e)
        {
            if (Reset != null)
                Reset(this, e);
        }
    }
}
