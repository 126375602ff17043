/*
 * Keeps the thread cultures and the culture names stored in GeneralSettings in step.
 * SetInitialCulture runs at start. A culture name passed to it overrides everything and is saved
 * as both native and selected. Otherwise an empty saved selection records the current thread
 * cultures, and a saved selection is applied without a prompt. The toggle methods switch the
 * selection between native and one fixed language, save it, apply it and ask whether to restart.
 * The two list methods return (name, display name) pairs sorted by display name, either for every
 * specific culture or for the supported list only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace DraroRio {
    //------------------------------------------------------
    public static class SetCulture {
        //------------------------------------------------------
        // Fields
        public const String ENG = "en";

        /// <summary>
        /// Passed as-is to ask about a restart, or negated (false) to apply a culture silently.
        /// </summary>
        private const bool RESTART = true;

        /// <summary>
        /// Indexed by the Languages enum values, so the order must match: ENGLISH 0 gives "en-US",
        /// CHINESE 1 gives "zh-CHS". "en-GB" at index 5 has no enum member.
        /// </summary>
        private static readonly string[] SupportedLanguageList = 
            { "en-US", "zh-CHS", "pt-PT", "pl-PL", "de-DE", "en-GB"};

        enum Languages {
            ENGLISH,
            CHINESE,
            PORTUGUESE,
            POLISH,
            GERMAN
        }       // end Enum


        //------------------------------------------------------
        public static void SetInitialCulture(string strCulture = "") {
            // The empty default means no override. Any non-empty name is applied and stored as the
            // native culture.
            if (strCulture.Length > 0) {
                SetTestCulture(strCulture);
            } else if (GeneralSettings.SelectedCulture.Length < 1) {
                GeneralSettings.NativeCulture = Thread.CurrentThread.CurrentCulture.Name;
                GeneralSettings.NativeUICulture = Thread.CurrentThread.CurrentUICulture.Name;
                GeneralSettings.SelectedCulture = GeneralSettings.NativeCulture;
                GeneralSettings.SelectedUICulture = GeneralSettings.NativeUICulture;
            } else {
                // !RESTART is false, so the saved selection is applied without the restart prompt.
                ChangeToSelectedCulture(!RESTART);
            }
        }       // end SetInitialCulture


        //------------------------------------------------------
        private static void SetTestCulture(string strCulture) {
            // An unknown culture name makes the CultureInfo constructor throw, and nothing here
            // catches it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(strCulture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(strCulture);

            // The names are read back from the thread so that the stored form is the one
            // CultureInfo reports.
            GeneralSettings.NativeCulture = Thread.CurrentThread.CurrentCulture.Name;
            GeneralSettings.NativeUICulture = Thread.CurrentThread.CurrentUICulture.Name;
            GeneralSettings.SelectedCulture = GeneralSettings.NativeCulture;
            GeneralSettings.SelectedUICulture = GeneralSettings.NativeUICulture;
            GeneralSettings.Save(!GeneralSettings.DO_LOG_IMMEDIATELY,!GeneralSettings.DO_BROADCAST);
        }       // end SetTestCulture


        //------------------------------------------------------
        public static void ToggleCulture() {
            // Example with native "de-DE": if the selection is also "de-DE", it becomes "en-US".
            // The next call finds "en-US" differs from "de-DE" and switches back. Any non-native
            // selection, English or not, returns to native.
            if (GeneralSettings.NativeCulture != GeneralSettings.SelectedCulture) {
                GeneralSettings.SelectedCulture = GeneralSettings.NativeCulture;
                GeneralSettings.SelectedUICulture = GeneralSettings.NativeUICulture;
            } else {
                GeneralSettings.SelectedCulture = SupportedLanguageList[(int)Languages.ENGLISH];
                GeneralSettings.SelectedUICulture = SupportedLanguageList[(int)Languages.ENGLISH];
            }
            GeneralSettings.Save(!GeneralSettings.DO_LOG_IMMEDIATELY, !GeneralSettings.DO_BROADCAST);
            ChangeToSelectedCulture(RESTART);
        }       // end ToggleCulture


        //------------------------------------------------------
        public static void ToggleCultureChinese() {
            // Same switch as ToggleCulture, but the non-native choice is "zh-CHS".
            if (GeneralSettings.NativeCulture != GeneralSettings.SelectedCulture) {
                GeneralSettings.SelectedCulture = GeneralSettings.NativeCulture;
                GeneralSettings.SelectedUICulture = GeneralSettings.NativeUICulture;
            } else {
                GeneralSettings.SelectedCulture = SupportedLanguageList[(int)Languages.CHINESE];
                GeneralSettings.SelectedUICulture = SupportedLanguageList[(int)Languages.CHINESE];
            }
            GeneralSettings.Save(!GeneralSettings.DO_LOG_IMMEDIATELY, !GeneralSettings.DO_BROADCAST);
            ChangeToSelectedCulture(RESTART);
        }       // end ToggleCultureChinese


        //------------------------------------------------------
        public static void RestartApp() {
            // Starts a new instance, then kills this process. Any exception is swallowed, so on
            // failure the app keeps running as before.
            try {
                GeneralSettings.Save(!GeneralSettings.DO_LOG_IMMEDIATELY, !GeneralSettings.DO_BROADCAST);
                // Depends on the process name matching the executable's file name in the startup
                // folder.
                Process.Start(System.IO.Path.Combine(Application.StartupPath, GetAppName() + ".exe"));
                Process.GetCurrentProcess().Kill();
            } catch { }
        }       // end RestartApp


        //------------------------------------------------------
        public static string GetAppName() {
            return Process.GetCurrentProcess().ProcessName;
        }       // end GetAppName


        //------------------------------------------------------
        public static bool IsNonEnglish() {
            // Only the prefix is tested: "en-GB" counts as English, "de-DE" does not.
            return !GeneralSettings.NativeCulture.StartsWith(ENG);
        }       // end IsNonEnglish


        //------------------------------------------------------
        public static bool IsNotNative() {
            return GeneralSettings.NativeCulture != GeneralSettings.SelectedCulture;
        }       // end IsNotNative


        //------------------------------------------------------
        public static void ChangeToSelectedCulture(bool Restart = false) {
            // Hold records the step in progress, so the error message says which assignment or
            // action failed.
            string Hold = String.Empty;
            try {
                Hold = "Current " + Thread.CurrentThread.CurrentCulture + " to " + GeneralSettings.SelectedCulture;
                // The UI culture is set from SelectedUICulture, but the message text above names
                // SelectedCulture.
                // A specific culture (zh-CHS gives zh-CN): Mono builds RegionInfo.CurrentRegion, which
                // Distance reads, from it, and a neutral culture has no region.
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(GeneralSettings.SelectedCulture);
                Hold = "Current UI " + Thread.CurrentThread.CurrentUICulture + " to " + GeneralSettings.SelectedCulture;
                // UICulture uses new CultureInfo, not CreateSpecificCulture, so a neutral name
                // stays neutral here.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(GeneralSettings.SelectedUICulture);
                if (Restart) {
                    Hold = "Restart";
                    DialogResult Response = MessageBox.Show(Language.Translate(@"This application needs to restart for new language to take effect. Restart now Y/N?"), 
                                                            Language.Translate(@"Change Language"), MessageBoxButtons.YesNo);
                    if (Response == DialogResult.Yes) {
                        Hold = "Yes";
                        RestartApp();
                    }
                }
            } catch (Exception e) {
                MessageBox.Show(Hold + " " + e.Message);
                // Only the UI culture falls back to native here. CurrentCulture keeps whatever it
                // held when the exception was thrown.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(GeneralSettings.NativeCulture);
            }
        }       // end ChangeToSelectedCulture


        //------------------------------------------------------
        public static List<KeyValuePair<string, string>> NativeLanguages() {
            List<KeyValuePair<string, string>> Languages = new List<KeyValuePair<string, string>>();
            // Specific cultures only, such as "de-DE", not the neutral "de".
            CultureInfo[] CulturesList = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            foreach (CultureInfo Culture in CulturesList) {
                Languages.Add(new KeyValuePair<string, string>(Culture.Name, Culture.DisplayName));
            }
            // Sorted by display name with string.CompareTo, which compares under the current
            // culture, so the order can differ between cultures.
            Languages.Sort(delegate(KeyValuePair<string, string> a, KeyValuePair<string, string> b) {
                return a.Value.CompareTo(b.Value);
            }
            );
            return Languages;
        }       // end NativeLanguages


        //------------------------------------------------------
        private static int CompareNames(KeyValuePair<string, string> a, KeyValuePair<string, string> b) {
            return a.Value.CompareTo(b.Value);
        }       // end CompareNames


        //------------------------------------------------------
        public static List<KeyValuePair<string, string>> SupportedLanguages() {
            List<KeyValuePair<string, string>> Languages = new List<KeyValuePair<string, string>>();
            CultureInfo[] CulturesList = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            CultureInfo CI;
            // One pair per entry of SupportedLanguageList, six in all, with display names in the
            // current UI language.
            foreach (string CultureName in SupportedLanguageList) {
                    CI = new CultureInfo(CultureName);
                    Languages.Add(new KeyValuePair<string, string>(CI.Name, CI.DisplayName));
            }
            // Uses the same display-name ordering as NativeLanguages.
            Languages.Sort(delegate(KeyValuePair<string, string> a, KeyValuePair<string, string> b) {
                return a.Value.CompareTo(b.Value);});
            return Languages;
        }       // end SupportedLanguages

    }	// end class

}	// end namespace
