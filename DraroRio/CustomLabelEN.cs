/*
 * A Label that, when disabled, paints its own text in DisabledColor (black unless set) instead of
 * the standard disabled look. OnPaint hands enabled labels to the base painting. Otherwise it maps
 * the nine ContentAlignment values of TextAlign onto a StringFormat's horizontal and vertical
 * alignment, then draws Text across the client area.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DraroRio
{
    public class CustomLabelEN : Label  //New label with the option to show text in another colour when text disabled
    {
        private Color _DisabledColor = Color.Black;

        /// <summary>
        /// Hides Control.Enabled with new and simply forwards to it, so both paths reach the same
        /// state. The attribute tells the designer that false is the default.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public new bool Enabled {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }
    
        public System.Drawing.Color DisabledColor
        {
            get { return _DisabledColor; }
            set { _DisabledColor = value; }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            if (Enabled)
            {
                base.OnPaint(e);
                return;
            }
            
            // A new StringFormat starts at Near/Near, so any TextAlign outside the cases below
            // draws top-left.
            StringFormat StrFormat = new StringFormat();

            // Alignment picks the horizontal position and LineAlignment the vertical one: Left/Top
            // map to Near, Center to Center, Right/Bottom to Far.
            switch(TextAlign)
            {
                case ContentAlignment.TopCenter:
                    StrFormat.Alignment = StringAlignment.Center;
                    StrFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    StrFormat.Alignment = StringAlignment.Near;
                    StrFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    StrFormat.Alignment = StringAlignment.Far;
                    StrFormat.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleCenter:
                    StrFormat.Alignment = StringAlignment.Center;
                    StrFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    StrFormat.Alignment = StringAlignment.Near;
                    StrFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    StrFormat.Alignment = StringAlignment.Far;
                    StrFormat.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomCenter:
                    StrFormat.Alignment = StringAlignment.Center;
                    StrFormat.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomLeft:
                    StrFormat.Alignment = StringAlignment.Near;
                    StrFormat.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomRight:
                    StrFormat.Alignment = StringAlignment.Far;
                    StrFormat.LineAlignment = StringAlignment.Far;
                    break;
            }
            // Drawing into ClientRectangle lets long text wrap inside the label's bounds. The
            // brush is disposed once the text is drawn.
            using (Brush b = new SolidBrush(_DisabledColor))
            { e.Graphics.DrawString(this.Text, this.Font, b, this.ClientRectangle, StrFormat); }
        }
        

    }
}
