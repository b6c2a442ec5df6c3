using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// Instantiated module information.
/// </summary>
/// <remarks>May be a stub without a full definition.</remarks>
public class ModuleInfo
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name"></param>
    /// <exception cref="ArgumentException">name is null or white space.</exception>
    public ModuleInfo(string name)
    {
        // Name must be non-blank, so ToString always yields a visible module name.
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        Name = name;
    }

    /// <summary>
    /// The module name for quick access.
    /// </summary>
    public string Name { get; }


    /// <summary>
    /// To string.
    /// </summary>
    public override string ToString() => this.Name;
}
