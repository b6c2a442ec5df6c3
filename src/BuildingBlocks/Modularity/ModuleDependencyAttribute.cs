namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// This attribute is used to define dependencies to other <see cref="ModuleDefinition"/>.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ModuleDependencyAttribute : Attribute
{
    /// <summary>
    /// Construcor.
    /// </summary>
    /// <param name="moduleType">The type of the <paramref name="moduleType" />.</param>
    /// <exception cref="ArgumentException"><paramref name="moduleType" /> argument is not a module being derived from <see cref="ModuleBase" />.</exception>
    public ModuleDependencyAttribute(Type moduleType)
    {
        // IsSubclassOf excludes ModuleBase itself. The exception only surfaces when the attribute
        // is read through reflection.
        if (!moduleType.IsSubclassOf(typeof(ModuleBase)))
        {
            throw new ArgumentException(moduleType.Name + " is not a module inheriting from " + nameof(ModuleBase));
        }

        ModuleType = moduleType;

    }

    /// <summary>
    /// The dependee module type.
    /// </summary>
    public Type ModuleType { get; set; }
}
