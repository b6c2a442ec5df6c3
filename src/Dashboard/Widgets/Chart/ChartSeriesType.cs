/*
 * Line through Scatter take values 0 to 5; Heatmap is set to 100.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

public enum ChartSeriesType
{
    Line,
    StepLine,
    Area,
    StepArea,
    Column,
    Scatter,
    Heatmap = 100
}
