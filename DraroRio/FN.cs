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

        /// <summary>A value as text with the given number of decimals (current culture).</summary>
        public static string FormatFloat2String(float Value, int Decimals)
        {
            return Value.ToString("F" + Decimals, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>The number at the end of a control's name (radConst2 gives 2).</summary>
        public static int NumberFromControlName(Control Ctrl)
        {
            string strName = Ctrl.Name;
            int i = strName.Length;
            while (i > 0 && char.IsDigit(strName[i - 1])) i--;
            return int.Parse(strName.Substring(i));
        }
    }
}
