using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace DraroRio.Tests
{
    /// <summary>
    /// Mono keeps Registry.LocalMachine in the folder MONO_REGISTRY_PATH names (else /etc/mono/registry),
    /// read once, at the first use: before any test runs, the licence records (ValidateClient) and
    /// other keys the tests make go to a folder of this run, removed when it ends.
    /// </summary>
    internal static class RegistryStore
    {
        [ModuleInitializer]
        internal static void UseOwnStore()
        {
            string dir = Path.Combine(Path.GetTempPath(), "draro-registry-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", dir);
            EventHandler remove = (s, e) => { if (Directory.Exists(dir)) Directory.Delete(dir, true); };
            AppDomain.CurrentDomain.ProcessExit += remove;
            AppDomain.CurrentDomain.DomainUnload += remove;
        }
    }
}
