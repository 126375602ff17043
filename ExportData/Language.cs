using System;
using System.Reflection;
using System.Resources;
namespace ExportData
{
    /// <summary>
    /// Missing translations are marked rather than thrown: "(text)" for an empty entry, "{text}"
    /// for no entry, "[text]" when the lookup itself fails, e.g. the resource is not found.
    /// </summary>
    internal static class Language
    {
        /// <summary>
        /// Must match the embedded resource base name. Lookups use the current UI culture and fall
        /// back to the neutral resources.
        /// </summary>
        public static string strTranslationFileName = "ExportData.ExportDataTranslations";  // singular dot for subdirectories... dont want this to create a resource compiled class || subclass

        /// <summary>
        /// Translates language in English to local resource language depending on language resource file collection
        /// </summary>
        /// <param name="strEnglish">The English text to send to the resource</param>
        /// <returns>The local language string</returns>
        public static string Translate(string strEnglish)
        {
            string strReturn = string.Empty;
            try
            {
                // Whatever language is current in the Resource file will be returned, eg: French
                ResourceManager rm = new ResourceManager(strTranslationFileName, Assembly.GetExecutingAssembly());
                // The English text is the key itself, so rewording a caller's literal breaks the
                // match and shows it in curly brackets.
                strReturn = rm.GetString(strEnglish);

                if (strReturn != null)
                {
                    if (strReturn.Length > 0)
                    {
                        return strReturn;
                    }
                    else
                    {
                        return "(" + strEnglish + ")";  // incomplete translation in resource file - cant find e.g. French, so return English and round brackets

                    }
                }
                else
                {
                    return "{" + strEnglish + "}"; // the English returned sent back wrapped in curly brackets: all available language file exhausted
                }
            }
            catch (Exception )
            {
                return "[" + strEnglish + "]"; // wrap english in square brackets
            }
        }


    }
}
