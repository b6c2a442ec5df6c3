/*
 * Gauge label positions; Auto is -1, the four sides take 0 to 3.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Gauge;

public enum GaugeWidgetLabelPosition
{
    Auto = -1,
    Top = 0,
    Bottom = 1,
    Right = 2,
    Left = 3
}
