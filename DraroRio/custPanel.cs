using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DraroRio
{
    /// <summary>
    /// Fills the background and draws a border into an off-screen buffer, which is copied to the
    /// screen in OnPaint.
    /// </summary>
    public class custPanel : Panel
    {
        private IContainer components;
        private bool initializationComplete;
        private bool isDisposing;
        private BufferedGraphicsContext backbufferContext;
        private BufferedGraphics backbufferGraphics;
        private Graphics drawingGraphics;

        public custPanel()
        {
            // Paint the control ourselves, double-buffered.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            backbufferContext = BufferedGraphicsManager.Current;

            // Must be set before RecreateBuffers, which returns early until it is true.
            initializationComplete = true;

            // Recreate the back and drawing buffer objects for the current dimension state.
            RecreateBuffers();

            // Cause an initial drawing.
            Redraw();
        }

        #region designer
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Render Code

        private Color colorBorder = Color.Transparent;
        /// <summary>
        /// Setting this does not redraw. The buffer is repainted only in the constructor and on
        /// resize.
        /// </summary>
        public Color BorderColor
        {
            get { return colorBorder; }
            set { colorBorder = value; }
        }

        /// <summary>
        /// Pen width in pixels. Like BorderColor, a change appears only after the next resize.
        /// </summary>
        private int _BorderWidth = 2;
        public int BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; }
        }

        // Recreate the internal back and drawing buffers.
        private void RecreateBuffers()
        {
            // Don't do anything if we are still initializing.
            if (!initializationComplete || isDisposing)
            {
                return;
            }

            // We recreate the primary buffer with 1 additional pixel, for the border.
            this.backbufferContext.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);

            // Allocate a graphics buffer for the drawing routine.
            if (this.backbufferGraphics != null)
            {
                this.backbufferGraphics.Dispose();
            }
            // At least 1 x 1 so a zero-sized panel still gets a buffer.
            this.backbufferGraphics = this.backbufferContext.Allocate(this.CreateGraphics(),
                new Rectangle(0, 0, Math.Max(this.Width, 1), Math.Max(this.Height, 1)));

            this.drawingGraphics = this.backbufferGraphics.Graphics;

            // Refresh our display.
            this.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Recreate our buffers if we are resized.
            RecreateBuffers();
            Redraw();
        }

        protected override void Dispose(bool disposing)
        {
            // Prevents reaccessing disposed objects
            isDisposing = true;

            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                if (this.backbufferGraphics != null)
                {
                    this.backbufferGraphics.Dispose();
                }

                if (this.backbufferContext != null)
                {
                    this.backbufferContext.Dispose();
                }

            }

            base.Dispose(disposing);
        }

        private void Redraw()
        {
            if (drawingGraphics == null)
            {
                return;
            }

            //Draw to background buffer
            SolidBrush brushCaption = new SolidBrush(this.BackColor);
            Rectangle rectangleCaption = new Rectangle(0, 0, this.Width, this.Height);

            drawingGraphics.FillRectangle(brushCaption, rectangleCaption);
            // The rectangle is shrunk by the pen width. For a 100 px wide panel with width 2 it
            // spans 0 to 98. With the default Transparent colour the border does not show.
            drawingGraphics.DrawRectangle(new Pen(new SolidBrush(colorBorder), _BorderWidth), 0, 0, this.Width - _BorderWidth, this.Height - _BorderWidth);
            // Forces an immediate repaint so OnPaint copies the updated buffer.
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Render the primary back-buffer into the surface.
            if (!isDisposing && this.backbufferGraphics != null)
            {
                this.backbufferGraphics.Render(e.Graphics);
            }
            else
            {
                base.OnPaint(e);
            }
        }
        #endregion
    }
}
