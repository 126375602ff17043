/*
 * Keeps at most one jog frame dialog alive at a time. Either Show overload creates it lazily under
 * a lock, hooks FormClosed, then opens it modally. When the dialog closes, the handler disposes it
 * and clears the shared field, so the next Show builds a fresh instance with new arguments.
 */
using System.Windows.Forms;
using DraroRio;


namespace DraroRio.Classes
{
    public static class FrameJogger
    {
        private static readonly object FormLock = new object();
        static frmJogFrame frmJogFrameInstance;

        public static void Show(int ConIndex, DataGridView prmDgv, int prmRecipe, string strMessage = "")
        {

            lock (FormLock)
            {
                // If an instance already exists, this call's grid, recipe and message are ignored
                // and the existing form is shown.
                if (frmJogFrameInstance == null)
                {
                    frmJogFrameInstance = new frmJogFrame(ConIndex, prmDgv, prmRecipe, strMessage);
                    frmJogFrameInstance.FormClosed += new FormClosedEventHandler(frmJogFrameInstance_FormClosed);
                }

            }

            ShowForm();
     
        }

        public static void Show(int ConIndex, string strMessage = "")
        {

            lock (FormLock)
            {
                if (frmJogFrameInstance == null)
                {
                    frmJogFrameInstance = new frmJogFrame(ConIndex, strMessage);
                    frmJogFrameInstance.FormClosed += new FormClosedEventHandler(frmJogFrameInstance_FormClosed);
                }
            }

            ShowForm();
        }

        /// <summary>
        /// Runs outside the lock. ShowDialog blocks until the form closes, and the FormShown check
        /// keeps it from being opened a second time while it reports as shown.
        /// </summary>
        private static void ShowForm()
        {

            if (!frmJogFrameInstance.FormShown )
            {
                frmJogFrameInstance.ShowDialog();
      
            }
        
        }


        static void frmJogFrameInstance_FormClosed(object sender, FormClosedEventArgs e)
        {
            lock (FormLock)
            {
                if (frmJogFrameInstance != null)
                {
                    frmJogFrameInstance.Dispose();
                    frmJogFrameInstance = null;
                }
            }
        }
    }
}
