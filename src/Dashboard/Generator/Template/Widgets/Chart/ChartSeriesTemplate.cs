namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
///     Represents chart series information
/// </summary>
public class ChartSeriesTemplate : RepeatableTemplateBase
{
    /// <summary>
    /// Defaults apply only when a template leaves LineWidth or Opacity unset; an explicit 0 stays
    /// 0.
    /// </summary>
    private const int DefaultLineWidth = 2;
    private const int DefaultOpacity = 1;

    public ChartSeriesTemplate()
    {
        // Attributes and Colors start empty rather than null, so consumers can enumerate them
        // without null checks.
        Attributes = new Dictionary<string, object?>();
        Colors = Array.Empty<string>();
    }

    /// <summary>
    ///     Series color
    /// </summary>
    public string[] Colors { get; init; }

    /// <summary>
    ///     The dash style of the line
    /// </summary>
    public ChartDashTemplateStyle DashStyle { get; init; }

    /// <summary>
    ///     The data source of the serie
    /// </summary>
    public DataSourceReferenceTemplate? DataSource { get; init; }

    /// <summary>
    ///     Chart series label
    /// </summary>
    public string? Label { get; init; }

    /// <summary>
    ///     Line width in pixel used to display the serie
    /// </summary>
    public int LineWidth { get; init; } = DefaultLineWidth;

    /// <summary>
    ///     Shows the symbol on the line
    /// </summary>
    public ChartMarkerTemplateType Marker { get; init; }

    /// <summary>
    ///     Opacity of the chart serie
    /// </summary>
    public double Opacity { get; init; } = DefaultOpacity;

    /// <summary>
    ///     Determines whether the serie should appear in the legend
    /// </summary>
    public bool ShowInLegend { get; init; } = true;

    /// <summary>
    ///     Chart serie type
    /// </summary>
    public ChartSeriesTemplateType SeriesType { get; init; }

    /// <summary>
    /// When true, the series is built but starts hidden; it still counts toward the series indices.
    /// </summary>
    public bool HideByDefault { get; init; }
}
