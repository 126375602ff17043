using System.IO;

namespace CustomIO
{
    /// <summary>
    /// Builds the full path CustIO writes to.
    /// </summary>
    public static class PathName
    {
        /// <summary>
        /// Drops characters not allowed in a path from strPath and in a file name from strFileName,
        /// then joins them. An empty strFileName returns the cleaned folder path alone.
        /// </summary>
        public static string Clean(string strPath, string strFileName)
        {
            foreach (char c in Path.GetInvalidPathChars())
                strPath = strPath.Replace(c.ToString(), string.Empty);
            foreach (char c in Path.GetInvalidFileNameChars())
                strFileName = strFileName.Replace(c.ToString(), string.Empty);
            return strFileName.Length > 0 ? Path.Combine(strPath, strFileName) : strPath;
        }
    }
}
