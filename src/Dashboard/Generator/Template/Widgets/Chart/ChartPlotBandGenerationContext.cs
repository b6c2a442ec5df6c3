/*
 * Data source generation context that adds a zone color, which stays null until SetZoneColor is
 * called.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

public class ChartPlotBandGenerationContext : WidgetDataSourceGenerationContextBase
{
    public string? ZoneColor { get; private set; }

    public void SetZoneColor(string zoneColor) => ZoneColor = zoneColor;
}
