using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the base class for a page template.
/// </summary>
public abstract class PageTemplateBase
{
    /// <summary>
    /// Builds a page.
    /// </summary>
    /// <param name="context">The generation context.</param>
    /// <returns>A built page.</returns>
    public abstract DashboardPage Build(PageGenerationContext context);
    
    /// <summary>
    /// Gets or sets the column count property.
    /// </summary>
    public int ColumnCount { get; set; }
}
