/*
 * Label placement for gauge widgets; Auto is -1, so Top starts at 0.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Gauge;

public enum GaugeWidgetTemplateLabelPosition
{
    Auto = -1,
    Top,
    Bottom,
    Right,
    Left,
}
