using System.Reflection;

namespace Lordetro.Em2s.Application.Modularity;

/// <summary>
/// Looks up types among the assemblies loaded in the application.
/// </summary>
public static class AssemblyTypesRegistry
{
    /// <summary>
    /// Gets the types of the loaded assemblies whose base type is <paramref name="type"/>.
    /// </summary>
    /// <param name="type">The parent type.</param>
    /// <returns>The direct child types.</returns>
    public static Type[] GetChildTypes(Type type)
    {
        ValidationHelper.IsNotNull(type, nameof(type));
        return AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic)
            .SelectMany(GetLoadableTypes)
            .Where(t => t.BaseType == type)
            .ToArray();
    }

    private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.Where(t => t != null)!;
        }
    }
}
