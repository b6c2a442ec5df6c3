/*
 * Data source generation context that adds a series color, which stays null until SetSeriesColor
 * is called and is read into series visual options.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

public class ChartSeriesGenerationContext : WidgetDataSourceGenerationContextBase
{
    public string? SeriesColor { get; private set; }

    public void SetSeriesColor(string seriesColor) => SeriesColor = seriesColor;
}
