namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
/// Implemented by data sources that can report whether they are report time series.
/// </summary>
public interface IReportTimeSeriesSource
{
    /// <summary>
    /// Gets a value indicating whether this DataSource
    /// is a report time series source.
    /// </summary>
    bool IsReportTimeSeries { get; }
}
