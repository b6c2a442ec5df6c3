namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the base class for a template. This class is the base for any template in the dashboard, 
/// such as pages, charts, or widgets, and it contains common configuration elements that apply to all templates.
/// </summary>
public abstract class TemplateBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TemplateBase" /> class.
    /// </summary>
    protected TemplateBase()
    {
        // Starts empty so templates without attributes still have a non-null dictionary.
        Attributes = new Dictionary<string, object>();
    }

    /// <summary>
    /// Gets or sets the attributes.
    /// </summary>
    public IDictionary<string, object> Attributes { get; set; }

    /// <summary>
    /// Gets the resolver key.
    /// </summary>
    public string? ResolverKey { get; init; }
}
