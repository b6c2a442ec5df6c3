using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the base class for generation contexts. The generation context is used to maintain 
/// the state and relevant information during the generation of widgets, dashboards, and other related components.
/// </summary>
public abstract class GenerationContextBase
{
    /// <summary>
    /// Gets or sets the generation context attributes.
    /// </summary>
    public IReadOnlyDictionary<string, string> Attributes { get; internal set; }

    /// <summary>
    /// Gets or sets the generation context entity.
    /// </summary>
    public EntityBase Entity { get; internal set; }

    /// <summary>
    /// Gets or sets the service provider of the generation context.
    /// </summary>
    public IServiceProvider ServiceProvider { get; internal set; }

    /// <summary>
    /// Retrieves a human-readable string representation of the generation context.
    /// </summary>
    /// <returns>A human-readable string representation of the generation context.</returns>
    public override string ToString()
    {
        // Pairs are joined as key=value with semicolons, so two attributes give "a=1;b=2". A null
        // Attributes dictionary would throw here.
        string attributes = string.Join(";",
            Attributes.Select(x => $"{x.Key}={x.Value}").ToArray()
        );

        return $"Attributes={attributes}";
    }
}
