namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the base for a template that allows hiding. This class serves as the base for templates that can be hidden. 
/// When <see cref="HideIfNotConfigured" /> is true, there is no configuration for the entity and the generation system
/// automatically hides the element. This is useful when the element is optional and should be hidden if not configured.
/// </summary>
public class HideableTemplateBase : TemplateBase
{
    /// <summary>
    /// Gets or sets a value indicating whether hide the element if not configured.
    /// </summary>
    /// <remarks>
    /// When <see cref="HideIfNotConfigured" /> is true, there is no configuration for the entity and my generation system
    /// automatically hides the element.
    /// </remarks>
    public bool HideIfNotConfigured { get; set; }
}
