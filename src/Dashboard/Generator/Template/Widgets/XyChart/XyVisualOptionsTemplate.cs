namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

/// <summary>
/// Represents a template for the visual options of an XY chart axis.
/// </summary>
public class XyVisualOptionsTemplate
{
    /// <summary>
    /// Gets or sets the colors.
    /// </summary>
    public string[] Colors { get; init; }
}
