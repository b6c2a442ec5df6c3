// Stand-in for platform types: the queries a time series answers. Only what this project calls.
using FendaVia.Em2s.TimeSeries.ForecastData;

namespace FendaVia.Em2s.TimeSeries;

/// <summary>
/// The sample at a time: the latest one at or before it, or with <see cref="AfterTime"/> the first
/// one after it.
/// </summary>
public class InstantTimeSeriesQuery
{
    public InstantTimeSeriesQuery(DateTime time)
    {
        Time = time;
    }

    public DateTime Time { get; set; }

    /// <summary>Null keeps ignored and other samples, true only ignored ones, false only the others.</summary>
    public bool? IsIgnored { get; set; }

    /// <summary>Null keeps valid and invalid samples, true only valid ones, false only invalid ones.</summary>
    public bool? IsValid { get; set; }

    public bool IncludeRecordByStatus { get; set; }

    /// <summary>When set, only samples written at or before this time count.</summary>
    public DateTime? SnapshotTime { get; set; }

    /// <summary>Whether the first sample after <see cref="Time"/> is asked instead.</summary>
    public bool AfterTime { get; set; }
}

/// <summary>The samples from <see cref="StartTime"/> to <see cref="EndTime"/>, both included.</summary>
public class IntervalTimeSeriesQuery
{
    public IntervalTimeSeriesQuery(DateTime startTime, DateTime endTime)
    {
        StartTime = startTime;
        EndTime = endTime;
    }

    public DateTime StartTime { get; set; }

    public DateTime EndTime { get; set; }

    /// <summary>Null keeps ignored and other samples, true only ignored ones, false only the others.</summary>
    public bool? IsIgnored { get; set; }

    /// <summary>Null keeps valid and invalid samples, true only valid ones, false only invalid ones.</summary>
    public bool? IsValid { get; set; }

    public bool IncludeRecordByStatus { get; set; }

    public bool IncludeTags { get; set; }

    /// <summary>When set, only samples written at or before this time count.</summary>
    public DateTime? SnapshotTime { get; set; }
}

/// <summary>The forecasts issued from <see cref="StartTime"/> to <see cref="EndTime"/>, both included.</summary>
public class ForecastIntervalQuery
{
    public ForecastIntervalQuery(DateTime startTime, DateTime endTime)
    {
        StartTime = startTime;
        EndTime = endTime;
    }

    public DateTime StartTime { get; }

    public DateTime EndTime { get; }
}

/// <summary>The samples of the forecast issued at <see cref="ForecastTime"/> within an interval.</summary>
public class TimeSeriesForecastDataIntervalQuery
{
    public TimeSeriesForecastDataIntervalQuery(DateTime forecastTime, IntervalTimeSeriesQuery query)
    {
        ValidationHelper.IsNotNull(query, nameof(query));
        ForecastTime = forecastTime;
        Query = query;
    }

    public DateTime ForecastTime { get; }

    public IntervalTimeSeriesQuery Query { get; }
}

/// <summary>The samples of one forecast.</summary>
public class ForecastDataSamples<TValue>
{
    public ForecastDataSamples(Forecast forecast, IReadOnlyList<DataSample<TValue>> dataSamples)
    {
        Forecast = forecast;
        DataSamples = dataSamples;
    }

    public Forecast Forecast { get; }

    public IReadOnlyList<DataSample<TValue>> DataSamples { get; }
}
