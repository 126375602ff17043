using System.Reflection;

[assembly: AssemblyCompany("DraroRio")]
[assembly: AssemblyProduct("DraroRio")]
[assembly: AssemblyVersion("1.17.0.0")]
