namespace Lordetro.Em2s.Application.Dat;

using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

/// <summary>
/// Pairs a time series with a finite interval; both are set once at construction and never change.
/// </summary>
public sealed class TimeSeriesComputeInterval
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TimeSeriesComputeInterval"/> class.
    /// </summary>
    /// <param name="timeSeries">  The time series that the attribute will be attached on. </param>
    public TimeSeriesComputeInterval(TimeSeriesBase timeSeries, FiniteIntervalTime intervalTime)
    {
        this.TimeSeries = timeSeries;
        this.IntervalTime = intervalTime;
    }

    /// <summary>
    /// Gets the time series that the attribute will be attached on.
    /// </summary>
    public TimeSeriesBase TimeSeries { get; }
    /// <summary>
    /// The finite interval paired with TimeSeries.
    /// </summary>
    public FiniteIntervalTime IntervalTime { get; }
}
