/*
 * Sides where a pie chart legend can go, valued 0 to 3.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.PieChart;

public enum PieChartLegendPosition
{
    Left,
    Right,
    Top,
    Bottom
}
