using System;
using System.IO;

namespace DraroRio.Tests
{
    /// <summary>
    /// The folders the tests make: all under one folder of this run in the temp folder, removed when the run ends.
    /// </summary>
    static class TestFolders
    {
        static readonly string Root = Path.Combine(Path.GetTempPath(), "draro-tests-" + Guid.NewGuid().ToString("N"));

        static TestFolders()
        {
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Remove();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Remove();
        }

        static void Remove()
        {
            try { if (Directory.Exists(Root)) Directory.Delete(Root, true); }
            catch (IOException) { }
        }

        /// <summary>A new name (not made yet) in this run's folder.</summary>
        internal static string New(string Name)
        {
            Directory.CreateDirectory(Root);
            return Path.Combine(Root, Name + "-" + Guid.NewGuid().ToString("N"));
        }
    }
}
