/*
 * Lists the assemblies referenced by the assembly that contains this class and shows them in a
 * modal frmAssemblies dialog. DisplayList fills the shared static list through Display, one
 * formatted line per reference, then sorts it, adds a heading and passes the list to the form.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Reflection;

using System.Windows.Forms;


namespace DraroRio
{
    public static class Assemblies
    {
        private static StringBuilder sbList = new StringBuilder();
        private static List<string> lstAssemb = new List<string>();

        public static void DisplayList()
        {
            Assembly a = typeof(Assemblies).Assembly;
            // Clearing is needed because the list is static, so repeated calls would otherwise
            // pile up duplicate lines.
            lstAssemb.Clear();

            foreach (var assemblyName in a.GetReferencedAssemblies())
            {
                Display("Name={0}, Version={1}, Culture={2}",
                            assemblyName.Name, assemblyName.Version, assemblyName.CultureInfo.Name);
            }

            lstAssemb.Sort();
            // The heading is inserted after sorting so that it stays first.
            lstAssemb.Insert(0, "Referenced assemblies:");

            using (frmAssemblies f = new frmAssemblies(lstAssemb))
            {
                f.ShowDialog();
            }

        }

        private static void Display(string format, params object[] param)
        {
            lstAssemb.Add(string.Format(format, param));

        }


    }
}
