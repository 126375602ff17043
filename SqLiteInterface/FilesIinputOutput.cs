/*
 * Builds a folder path with every backslash doubled, either under the common application data
 * folder or from the given name: for example, a base of C:\Data with folder App gives
 * C:\\Data\\App.
 */
using System;

namespace SqLiteInterface 
{
    public static class FilesIinputOutput
    {
        public static string SpecialFolder(string strFolderName, bool useDefault)
        {
            string strFullPath = string.Empty;

            if (useDefault)
            {
                string strAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                strFullPath = strAppData.Replace(@"\", @"\\") + @"\\" + strFolderName;
            }
            else
            {
                strFullPath = strFolderName.Replace(@"\", @"\\");
            }

            return strFullPath;
        }

    }
}
