/*
 * XY chart settings: observed horizon in seconds, one X axis and a list of Y axes.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.XyChart;

public class XyChartWidgetConfiguration
{
    public const string WidgetTypeName = "XY-CHART-WIDGET";

    public XyChartWidgetConfiguration()
    {
        // Property initializers run before this body, so this list replaces the default null and
        // builders can append without a null check.
        Y = new List<XyAxis>();
    }

    public int ObservedHorizonSeconds { get; set; } = default;

    public XyAxis X { get; set; } = default;

    public ICollection<XyAxis> Y { get; set; } = default;
}
