namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Gauge;

/// <summary>
/// Represents a template for a gauge range.
/// </summary>
public class GaugeRangeTemplate
{
    /// <summary>
    /// Gets or sets the color for this gauge range.
    /// </summary>
    public string Color { get; init; }

    /// <summary>
    /// Gets or sets the starting value of the range for this gauge template.
    /// </summary>
    public int From { get; init; }

    /// <summary>
    /// Gets or sets the ending value of the range for this gauge template.
    /// </summary>
    public int To { get; init; }
}
