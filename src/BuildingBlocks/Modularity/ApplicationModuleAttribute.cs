namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// Attribute to define the <see cref="ModuleDefinition"/> for a user-defined modular.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ApplicationModuleAttribute : Attribute
{
    /// <summary>
    /// Without a name argument, Name stays null.
    /// </summary>
    public ApplicationModuleAttribute()
    {
    }

    public ApplicationModuleAttribute(string name)
    {
        this.Name = name;
    }

    public string Name { get; }
}
