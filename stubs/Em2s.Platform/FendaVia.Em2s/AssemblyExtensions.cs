// Stand-in for platform helpers reading an assembly's version information and entity types.
using System.Diagnostics;
using System.Reflection;

namespace FendaVia.Em2s;

public static class AssemblyExtensions
{
    public static FileVersionInfo GetFileVersionInfo(this Assembly assembly) =>
        string.IsNullOrEmpty(assembly.Location) ? null : FileVersionInfo.GetVersionInfo(assembly.Location);

    /// <summary>The product version without the "+commit" part the build appends.</summary>
    public static string GetProductVersionWithoutCommitId(this Assembly assembly) =>
        assembly.GetFileVersionInfo()?.ProductVersion?.Split('+')[0];

    public static IEnumerable<Type> GetEntityTypesOfAssemblyOwningType(this Assembly assembly) =>
        assembly.GetTypes().Where(t => typeof(EntityBase).IsAssignableFrom(t) && !t.IsAbstract);
}
