/*
 * Looks up display strings, keyed by their English text, in the DraroRioTranslations resource of
 * the running assembly. Both Translate overloads create a ResourceManager on each call. When no
 * translation is used, they wrap the key in a marker that shows why: angle brackets for an empty
 * entry, parentheses for a missing one, and square brackets when the lookup throws. The params
 * overload also fills format placeholders through ParamString, which passes on at most three
 * arguments.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;


namespace DraroRio
{
  internal static class Language
    {
      static public string Translate(string strEnglish)
        {
            string tmp = string.Empty;
            
            try
            {
                ResourceManager rm;
                rm = new ResourceManager(strTranslationFileName, Assembly.GetExecutingAssembly());

                tmp = rm.GetString(strEnglish);

                if (tmp != null)
                {
                    if (tmp.Length > 0)
                    {
                        return tmp;
                    }
                    else
                    {
                        return "<" + strEnglish + ">";
                    }
                }
                else
                {
                    // For example, a missing key "Start" returns "(Start)".
                    return "(" + strEnglish + ")";
                }
            }
            catch (Exception)
            {
                return "[" + strEnglish + "]";
            }
        }

        /// <summary>
        /// The key is the unformatted English text, and the arguments are applied only after
        /// lookup.
        /// </summary>
        static public string Translate(string strEnglish, params object[] obj)
        {
            string tmp = string.Empty;

            try
            {
                ResourceManager rm;
                rm = new ResourceManager(strTranslationFileName, Assembly.GetExecutingAssembly());

                tmp = rm.GetString(strEnglish);

                if (tmp != null)
                {
                    if (tmp.Length > 0)
                    {
                        return ParamString(tmp, obj);
                    }
                    else
                    {
                        // Placeholders are filled before the marker is added, so "Ch {0}" with 2
                        // and an empty entry gives "<Ch 2>".
                        return "<" + ParamString(strEnglish, obj) + ">";
                    }
                }
                else
                {
                    return "(" + ParamString(strEnglish, obj) + ")";
                }
            }
            catch (Exception)
            {
                return "[" + ParamString(strEnglish, obj) + "]";
            }
        }

        static private string ParamString(string strM, params object[] obj)
        {
            // With zero or more than three arguments the string is returned unchanged, so any
            // "{0}" placeholders stay in the text.
            switch (obj.Length)
            {
                case  1  : return string.Format(strM, obj[0]);
                case  2  : return string.Format(strM, obj[0], obj[1]);
                case  3  : return string.Format(strM, obj[0], obj[1], obj[2]);
                default  : return strM;
            }
        }




        /// <summary>
        /// The resource base name is the namespace plus the resource file name, and every
        /// ResourceManager above uses it.
        /// </summary>
        static string strTranslationFileName ="DraroRio.DraroRioTranslations";    
    }
}
