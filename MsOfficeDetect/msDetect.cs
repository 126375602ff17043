/*
 * Reports whether an Office application is present by checking whether its COM ProgID key exists
 * under HKEY_CLASSES_ROOT.
 */
using Microsoft.Win32;

namespace MsOfficeDetect
{
    public static class msDetect
    {
        public enum MSOfficeApp { Access, Excel, Word };


        public static bool IsInstalled(msDetect.MSOfficeApp app)
        {
            string reg = string.Empty;

            // Maps the enum value to its ProgID, for example Excel to "Excel.Application".
            switch (app)
            {
                case msDetect.MSOfficeApp.Access:
                    reg = "Access.Application";
                    break;
                case msDetect.MSOfficeApp.Excel:
                    reg = "Excel.Application";
                    break;
                case msDetect.MSOfficeApp.Word:
                    reg = "Word.Application";
                    break;
                default:
                    break;
            }

            RegistryKey regRoot = Registry.ClassesRoot;
            // OpenSubKey returns null when the key is absent; only existence is tested and no
            // values are read.
            RegistryKey subDir = regRoot.OpenSubKey(reg);

            if (subDir == null)
            {
                return false;
            }
            else { return true; }

        }
    }
}
