namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;

/// <summary>
/// Represents a template for a pie chart series.
/// </summary>
public class PieChartSeriesTemplate: RepeatableTemplateBase
{
    /// <summary>
    /// Gets or sets the series color.
    /// </summary>
    public string[] Colors { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Gets or sets the data source.
    /// </summary>
    public DataSourceReferenceTemplate DataSource { get; init; }

    /// <summary>
    /// Gets or sets the display label.
    /// </summary>
    public string Label { get; init; }
}
