/*
 * Looks up the translation of an English string in the assembly's embedded resources and marks
 * each kind of fallback differently, so an untranslated string shows why no translation was found.
 */
using System;
using System.Resources;
using System.Reflection;


namespace SettingsHandler
{
    static class Language
    {
        public static string strTranslationFileName = "SettingsHandler.SettingsHandlerTranslations";

        public static string Translate(string strEnglish)
        {
            string strTranslated = String.Empty;

            try
            {
                var rm = new ResourceManager(strTranslationFileName, Assembly.GetExecutingAssembly());

                strTranslated = rm.GetString(strEnglish);

                // Null means the key has no entry, so Translate("Save") gives "(Save)", while an
                // entry with empty text gives "<Save>".
                if (strTranslated != null)
                {
                    if (strTranslated.Length > 0)
                        return strTranslated;
                    else
                        return "<" + strEnglish + ">"; 
                }
                else
                    return "(" + strEnglish + ")";
            }
            catch (Exception)
            {
                // Reached when the lookup throws, for example when the named resource set can't be
                // loaded.
                return "[" + strEnglish + "]";
            }
        }
    }
}
