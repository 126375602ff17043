using System.Drawing;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// Helpers for the image buttons of the touch screens: a caption label laid on its picture box.
    /// </summary>
    public static class GenTypes
    {
        public const bool MAKE_TRANSPARENT = true;
        public const bool MAKE_FONT_WHITE = true;

        /// <summary>
        /// Makes the label a child of the picture box at the same place on the screen, so its
        /// caption lies on the button image.
        /// </summary>
        public static void MakeParent(Label lab, PictureBox pbx, bool blTransparent, bool blFontWhite)
        {
            lab.Location = new Point(lab.Left - pbx.Left, lab.Top - pbx.Top);
            lab.Parent = pbx;
            if (blTransparent) lab.BackColor = Color.Transparent;
            if (blFontWhite) lab.ForeColor = Color.White;
        }

        /// <summary>
        /// The location moved by intShift pixels right and down (negative: back).
        /// </summary>
        public static Point ShiftLocation(Point ptLocation, int intShift)
        {
            return new Point(ptLocation.X + intShift, ptLocation.Y + intShift);
        }
    }
}
