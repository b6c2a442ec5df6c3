// Stand-in for platform entities: time series, which hold their observed samples and the samples of
// their forecasts in memory and answer the interval and instant queries. Only what this project calls.
using FendaVia.Em2s.TimeSeries.ForecastData;

namespace FendaVia.Em2s.TimeSeries;

public interface ITimeSeriesBase
{
    Guid Id { get; }

    string Name { get; }
}

/// <summary>Where the samples of a time series come from.</summary>
public abstract class TimeSeriesSource
{
    /// <summary>The time series this source feeds; set when the source is given to it.</summary>
    public TimeSeriesBase TimeSeries { get; internal set; }
}

/// <summary>Samples typed in by users, with the thresholds their values are checked against.</summary>
public class UserInputTimeSeriesSource : TimeSeriesSource
{
    public double? MinimumErrorValue { get; set; }

    public double? MinimumWarningValue { get; set; }

    public double? MaximumWarningValue { get; set; }

    public double? MaximumErrorValue { get; set; }
}

/// <summary>A time series of any value type.</summary>
public abstract class TimeSeriesBase : EntityBase, ITimeSeriesBase
{
    private TimeSeriesSource source;

    /// <summary>Where the samples come from; null for a computed or empty series.</summary>
    public TimeSeriesSource Source
    {
        get => source;
        set
        {
            source = value;
            if (value != null)
            {
                value.TimeSeries = this;
            }
        }
    }

    /// <summary>Samples before this time cannot be changed.</summary>
    public DateTime? LockTime { get; set; }

    public Quantity Quantity { get; set; }

    /// <summary>How the samples are computed; null for a series that is not computed.</summary>
    public ComputeMethodBase ComputeMethod { get; set; }

    /// <summary>Whether the compute method is set by code rather than by configuration.</summary>
    public bool IsCodedComputeMethod { get; set; }

    /// <summary>A disabled series is not computed.</summary>
    public bool IsDisabled { get; set; }

    /// <summary>The connector of the series' data connector source, or null.</summary>
    public EntityBase GetConnector() => (Source as IDataConnectorTimeSeriesSource)?.DataConnector;
}

/// <summary>A time series of values of type <typeparamref name="TValue"/>, kept in memory.</summary>
public abstract class TimeSeriesBase<TValue> : TimeSeriesBase
{
    private readonly object sync = new();
    private readonly SortedList<DateTime, DataSample<TValue>> observed = new();
    private readonly SortedList<DateTime, (Forecast Forecast, SortedList<DateTime, DataSample<TValue>> Samples)> forecasts = new();

    /// <summary>Stores the samples; a sample replaces the one stored at the same time.</summary>
    public void AddDataSamples(IEnumerable<DataSample<TValue>> dataSamples)
    {
        ValidationHelper.IsNotNull(dataSamples, nameof(dataSamples));
        lock (sync)
        {
            foreach (var sample in dataSamples)
            {
                observed[sample.Time] = sample;
            }
        }
    }

    /// <summary>Removes the samples from <paramref name="startTime"/> to <paramref name="endTime"/>, both included.</summary>
    public int DeleteDataSamples(DateTime startTime, DateTime endTime)
    {
        lock (sync)
        {
            return Delete(observed, startTime, endTime);
        }
    }

    /// <summary>Stores the samples as data of <paramref name="forecast"/>.</summary>
    public void AddForecastDataSamples(Forecast forecast, IEnumerable<DataSample<TValue>> dataSamples)
    {
        ValidationHelper.IsNotNull(forecast, nameof(forecast));
        ValidationHelper.IsNotNull(dataSamples, nameof(dataSamples));
        lock (sync)
        {
            var samples = GetForecastSamples(forecast);
            foreach (var sample in dataSamples)
            {
                samples[sample.Time] = sample;
            }
        }
    }

    /// <summary>Removes the samples of <paramref name="forecast"/> from <paramref name="startTime"/> to <paramref name="endTime"/>.</summary>
    public int DeleteForecastDataSamples(Forecast forecast, DateTime startTime, DateTime endTime)
    {
        ValidationHelper.IsNotNull(forecast, nameof(forecast));
        lock (sync)
        {
            return forecasts.TryGetValue(forecast.Time, out var entry) ? Delete(entry.Samples, startTime, endTime) : 0;
        }
    }

    public Task<IReadOnlyList<DataSample<TValue>>> GetDataSamplesAsync(IntervalTimeSeriesQuery query, CancellationToken cancellationToken = default)
    {
        ValidationHelper.IsNotNull(query, nameof(query));
        cancellationToken.ThrowIfCancellationRequested();
        lock (sync)
        {
            return Task.FromResult(Select(observed, query));
        }
    }

    public Task<DataSample<TValue>> GetDataSampleAsync(InstantTimeSeriesQuery query, CancellationToken cancellationToken = default)
    {
        ValidationHelper.IsNotNull(query, nameof(query));
        cancellationToken.ThrowIfCancellationRequested();
        lock (sync)
        {
            var matching = observed.Values.Where(s => Matches(s, query.IsIgnored, query.IsValid, query.SnapshotTime));
            var sample = query.AfterTime
                ? matching.FirstOrDefault(s => s.Time > query.Time)
                : matching.LastOrDefault(s => s.Time <= query.Time);
            return Task.FromResult(sample ?? DataSample<TValue>.CreateMissing(query.Time));
        }
    }

    /// <summary>The forecasts issued within the query's interval, in time order.</summary>
    public Task<IReadOnlyList<Forecast>> GetForecastsAsync(ForecastIntervalQuery query, CancellationToken cancellationToken = default)
    {
        ValidationHelper.IsNotNull(query, nameof(query));
        cancellationToken.ThrowIfCancellationRequested();
        lock (sync)
        {
            IReadOnlyList<Forecast> result = forecasts.Values
                .Where(f => f.Forecast.Time >= query.StartTime && f.Forecast.Time <= query.EndTime)
                .Select(f => f.Forecast)
                .ToList();
            return Task.FromResult(result);
        }
    }

    /// <summary>The samples of the forecast issued at the query's forecast time, or null when there is none.</summary>
    public Task<ForecastDataSamples<TValue>> GetForecastDataSamplesAsync(TimeSeriesForecastDataIntervalQuery query, CancellationToken cancellationToken = default)
    {
        ValidationHelper.IsNotNull(query, nameof(query));
        cancellationToken.ThrowIfCancellationRequested();
        lock (sync)
        {
            return Task.FromResult(forecasts.TryGetValue(query.ForecastTime, out var entry)
                ? new ForecastDataSamples<TValue>(entry.Forecast, Select(entry.Samples, query.Query))
                : null);
        }
    }

    /// <summary>The sample stored exactly at <paramref name="time"/>, or null.</summary>
    internal DataSample<TValue> FindDataSample(DateTime time)
    {
        lock (sync)
        {
            return observed.TryGetValue(time, out var sample) ? sample : null;
        }
    }

    private SortedList<DateTime, DataSample<TValue>> GetForecastSamples(Forecast forecast)
    {
        if (!forecasts.TryGetValue(forecast.Time, out var entry))
        {
            entry = (forecast, new SortedList<DateTime, DataSample<TValue>>());
            forecasts.Add(forecast.Time, entry);
        }

        return entry.Samples;
    }

    private static IReadOnlyList<DataSample<TValue>> Select(SortedList<DateTime, DataSample<TValue>> samples, IntervalTimeSeriesQuery query) =>
        samples.Values
            .Where(s => s.Time >= query.StartTime && s.Time <= query.EndTime && Matches(s, query.IsIgnored, query.IsValid, query.SnapshotTime))
            .ToList();

    private static bool Matches(DataSample<TValue> sample, bool? isIgnored, bool? isValid, DateTime? snapshotTime) =>
        (isIgnored == null || sample.IsIgnored == isIgnored)
        && (isValid == null || sample.IsValid == isValid)
        && (snapshotTime == null || sample.UpdatedTime <= snapshotTime);

    private static int Delete(SortedList<DateTime, DataSample<TValue>> samples, DateTime startTime, DateTime endTime)
    {
        var times = samples.Keys.Where(t => t >= startTime && t <= endTime).ToList();
        times.ForEach(t => samples.Remove(t));
        return times.Count;
    }
}

/// <summary>A time series of numbers.</summary>
public class ScalarTimeSeries : TimeSeriesBase<double>
{
}

/// <summary>A place where time series samples are stored.</summary>
public class TimeSeriesDataContainer
{
    public TimeSeriesDataContainer(string name)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        Name = name;
    }

    public string Name { get; }
}
