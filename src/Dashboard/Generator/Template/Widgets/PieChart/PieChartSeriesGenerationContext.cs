namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;

/// <summary>
/// Represents a generation context for a series within a pie chart. This class is used to encapsulate the state of a series
/// during the generation process, providing the context for how the series and its data should be created.
/// </summary>
/// <inheritdoc />
public class PieChartSeriesGenerationContext : WidgetDataSourceGenerationContextBase
{
    /// <summary>
    /// Gets the series color.
    /// </summary>
    public string? SeriesColor { get; private set; }

    /// <summary>
    /// Sets the series color.
    /// </summary>
    /// <param name="seriesColor">The series color.</param>
    public void SetSeriesColor(string? seriesColor)
    {
        // A null value is accepted and leaves the series without a colour.
        SeriesColor = seriesColor;
    }
}
