/*
 * Routes keyboard shortcuts to actions that other code registers. AddMethod stores one action per
 * HotKeyMethod in a shared static dictionary. Test, used as a KeyDown handler, matches the pressed
 * combination and invokes the matching action with the sender, and does nothing until at least one
 * action has been added. One combination, Ctrl+Shift+T, flips a GeneralSettings flag directly
 * instead of going through the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DraroRio.Classes
{
    public static class HotKeys
    {

        /// <summary>
        /// Shared by every form that wires Test; stays null until the first AddMethod call.
        /// </summary>
        public static Dictionary<HotKeyMethod, Action<object>> HotKeyMethods;

        public static void AddMethod(HotKeyMethod hkKey, Action<object> hkAction)
        {
            if (HotKeyMethods == null )
            {
                HotKeyMethods = new Dictionary<HotKeyMethod, Action<object>>();
            }

            // Indexer assignment replaces any earlier action for the same key rather than throwing
            // on a duplicate.
            HotKeyMethods[hkKey] = hkAction;
        }

        public static void Test(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (HotKeyMethods != null )
            {


                // KeyData holds the key plus all modifiers, so each case needs an exact match:
                // Ctrl+P fires ShowPeeker but Ctrl+Shift+P falls to default. A combination whose
                // action was never registered throws KeyNotFoundException from the dictionary
                // indexer.
                switch (e.KeyData)
                {


                    case Keys.Return:


                        // Setting SuppressKeyPress also marks the event handled, so the focused
                        // control doesn't process Enter itself.
                        e.SuppressKeyPress = true;

                        HotKeyMethods[HotKeyMethod.SelectNextControl].Invoke(sender);
                        break;

                    case Keys.P | Keys.Control:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ShowPeeker].Invoke(sender);
                        break;


                    case Keys.L | Keys.Control | Keys.Alt:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ShowLicenseReport].Invoke(sender);
                        break;

                    case Keys.M | Keys.Control | Keys.Alt:
                    // F2 is a single-key alternative to Ctrl+Alt+M for the same action.
                    case Keys.F2:



                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ToggleUnitMenu].Invoke(sender);
                        break;

                    case Keys.A | Keys.Control | Keys.Alt:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ShowAssembliesList].Invoke(sender);
                        break;

                    case Keys.R | Keys.Control | Keys.Alt:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ToggleRollReport].Invoke(sender);
                        break;

                    case Keys.X | Keys.Control | Keys.Alt:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.CloseAllConnections].Invoke(sender);
                        break;

                    case Keys.C | Keys.Control | Keys.Alt:
                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ToggleChinesemode].Invoke(sender);
                        break;

                    // Needs all three modifiers with Space; Ctrl+Alt+Space alone does nothing
                    // here.
                    case Keys.Control | Keys.Alt | Keys.Shift | Keys.Space:
                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ChangeToLite].Invoke(sender);
                        break;


                    case Keys.Control | Keys.Alt | Keys.D1:

                        // Here the action runs before suppression is set, so if it throws, the key
                        // press is not suppressed.
                        HotKeyMethods[HotKeyMethod.ToggleTimeDisplay].Invoke(sender);
                        e.SuppressKeyPress = true;

                        break;

                    case Keys.Back | Keys.Control | Keys.Alt:
                    

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ToggleToolsMenu].Invoke(sender);
                        break;


                    case Keys.D | Keys.Control | Keys.Alt:
                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ToggleDemoMode].Invoke(sender);
                        break;


                    case Keys.W | Keys.Control | Keys.Alt:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.DemoWebBreak].Invoke(sender);
                        break;

                    case Keys.S | Keys.Control | Keys.Alt:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.DemoWebSplice].Invoke(sender);
                        break;

                    case Keys.V | Keys.Control | Keys.Alt:

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ToggleVerboseMode].Invoke(sender);
                        break;

                    case Keys.T | Keys.Control :

                        e.SuppressKeyPress = true;
                        HotKeyMethods[HotKeyMethod.ShowCommsTrace].Invoke(sender);
                        break;
                    case Keys.T | Keys.Shift | Keys.Control:

                        e.SuppressKeyPress = true;
                        // Toggles the flag and saves settings immediately, so the change persists
                        // without a registered action.
                        GeneralSettings.CustomReportAvailable = !GeneralSettings.CustomReportAvailable;
                        GeneralSettings.Save(false, false);

                        break;


                    default:
                        break;
                }
            }



        }

    }
}
