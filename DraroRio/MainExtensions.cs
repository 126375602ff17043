/*
 * Shortens strings for display: short limits keep the head, longer limits keep the first character
 * and the tail, with a dot marking the cut.
 */
namespace DraroRio
{
   public static class MainExtensions
   {
      // -----------------------------------------------------------------------

      public static string Truncate(this string value, int maxChars)
      {
            int len = value.Length;
            if (len > maxChars)
            {
               if (maxChars < 10)
               {
                  return value.Substring(0, maxChars - 2) + ".";
               }
               else
               {
                  // For example, a 20-character value with maxChars 12 gives its first character,
                  // a dot and its last 9 characters, 11 in all.
                  return value.Substring(0, 1) + "." + value.Substring(len - (maxChars - 3), (maxChars - 3));
               }
            }
            return value;
      }
      // -----------------------------------------------------------------------
   }
}
