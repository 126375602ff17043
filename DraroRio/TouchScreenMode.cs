using System;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// Sets a screen up for a touch screen (GeneralSettings.TouchScreenMode): the mouse pointer is
    /// hidden while the screen is shown.
    /// </summary>
    public class TouchScreenMode
    {
        public TouchScreenMode(Form Screen)
        {
            Screen.Shown += (s, e) => Cursor.Hide();
            Screen.FormClosed += (s, e) => Cursor.Show();
        }
    }
}
