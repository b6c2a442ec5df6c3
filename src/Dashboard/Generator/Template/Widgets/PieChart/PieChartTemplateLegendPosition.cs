/*
 * Where a pie chart template places its legend, on one of four sides.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;

public enum PieChartTemplateLegendPosition
{
    Left,
    Right,
    Top,
    Bottom
}
