/*
 * Points a chart series at its data by time series id; Empty wraps Guid.Empty.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

public class ChartDataSource
{
    public ChartDataSource(Guid timeSeriesId)
    {
        TimeSeriesId = timeSeriesId;
    }

    public Guid TimeSeriesId { get; set; }

    public static readonly ChartDataSource Empty = new(Guid.Empty);
}
