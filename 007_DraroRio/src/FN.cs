using System.Collections.Generic;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// Shared helper functions of the screens.
    /// </summary>
    public static partial class FN
    {
        /// <summary>Tab pages taken off their tab control while hidden.</summary>
        private static readonly List<TabPage> HiddenTabPages = new List<TabPage>();

        /// <summary>Disposes and forgets the hidden tab pages, when the screen that held them closes.</summary>
        public static void ClearHiddenTabPages()
        {
            foreach (TabPage Page in HiddenTabPages)
            {
                Page.Dispose();
            }
            HiddenTabPages.Clear();
        }
    }
}
