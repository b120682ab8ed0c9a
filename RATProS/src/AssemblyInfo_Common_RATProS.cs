using System.Reflection;

[assembly: AssemblyVersion("7.0.47.1")]
