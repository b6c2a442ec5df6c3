/*
 * Data source generation context that adds a plot line color, which stays null until SetLineColor
 * is called.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

public class ChartPlotLineGenerationContext : WidgetDataSourceGenerationContextBase
{
    public string? LineColor { get; private set; }

    public void SetLineColor(string lineColor) => LineColor = lineColor;
}
