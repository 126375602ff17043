using System.Globalization;
using System.Windows.Forms;
using DraroRio.Classes;

namespace DraroRio
{
    /// <summary>
    /// Checks shared by the screens.
    /// </summary>
    public static class AppCommon
    {
        /// <summary>
        /// Reads the control's text as a number in the given culture. A number within the limits
        /// is valid; anything else is not, and the control shows the current value again.
        /// </summary>
        public static ValidLimitsArgs ValidateLimits(Control Ctrl, float Current, ClassDef.MinMax Limits, CultureInfo Culture)
        {
            float Value;
            if (float.TryParse(Ctrl.Text, NumberStyles.Float, Culture, out Value) && Value >= Limits.Min && Value <= Limits.Max)
            {
                return new ValidLimitsArgs(true, Value);
            }
            Ctrl.Text = Current.ToString(Culture);
            return new ValidLimitsArgs(false, Current);
        }
    }
}
