using System;
using System.Reflection;
using System.Windows.Forms;

namespace DraroRio
{
    /// <summary>
    /// Base of the screens that are updated from comms threads.
    /// </summary>
    public class ThreadSafeForm : Form
    {
        /// <summary>
        /// True on the form's own thread; from any other thread, posts a to the form's thread and
        /// returns false, so the caller stops and a runs again there.
        /// </summary>
        protected bool OnSameThread(Action a)
        {
            if (InvokeRequired)
            {
                BeginInvoke(a);
                return false;
            }
            return true;
        }
    }

    public static class UIupdate
    {
        /// <summary>
        /// Sets a control's property by name on the control's own thread.
        /// </summary>
        public static void SetControlPropertyThreadSafe(Control control, string propertyName, object propertyValue)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new Action<Control, string, object>(SetControlPropertyThreadSafe), control, propertyName, propertyValue);
            }
            else
            {
                control.GetType().InvokeMember(propertyName, BindingFlags.SetProperty, null, control, new object[] { propertyValue });
            }
        }
    }
}
