/*
 * One pie slice: a scalar data source with its display name and color, fixed once initialized.
 */
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.PieChart;

public class PieChartSeriesConfiguration
{
    public ScalarDataSource DataSource { get; init; }
    public string Name { get; init; }
    public string Color { get; init; }
}
