namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

/// <summary>
/// Represents a template for a Y axis of an XY chart.
/// </summary>
public class XyChartYAxisTemplate : XyChartAxisTemplateBase
{
    /// <summary>
    /// Gets or sets the visual properties of the Xy axis.
    /// </summary>
    public XyVisualOptionsTemplate VisualOptions { get; set; }
}
