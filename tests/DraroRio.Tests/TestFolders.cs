using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace DraroRio.Tests
{
    /// <summary>
    /// The folders the tests make: all under one folder of this run in the temp folder, removed when the run ends
    /// with the licence records (ValidateClient's, a registry key named after the licence's folder) made for them.
    /// </summary>
    static class TestFolders
    {
        static readonly string Root = Path.Combine(Path.GetTempPath(), "draro-tests-" + Guid.NewGuid().ToString("N"));

        static readonly List<string> Names = new List<string>();

        static TestFolders()
        {
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Remove();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Remove();
        }

        static void Remove()
        {
            foreach (string name in Names) Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\" + name, false);
            try { if (Directory.Exists(Root)) Directory.Delete(Root, true); }
            catch (IOException) { }
        }

        /// <summary>A new name (not made yet) in this run's folder.</summary>
        internal static string New(string Name)
        {
            Directory.CreateDirectory(Root);
            Names.Add(Name + "-" + Guid.NewGuid().ToString("N"));
            return Path.Combine(Root, Names[Names.Count - 1]);
        }
    }
}
