// Stand-in for platform types: how time series are computed from other time series. Only what
// this project calls.
using FendaVia.Em2s.TimeSeries.ForecastData;

namespace FendaVia.Em2s.TimeSeries;

/// <summary>How the samples of a time series are computed.</summary>
public abstract class ComputeMethodBase
{
    private protected ComputeMethodBase()
    {
    }

    /// <summary>
    /// Computes the samples of <paramref name="timeSeries"/> from <paramref name="startTime"/> to
    /// <paramref name="endTime"/> and stores them, as data of <paramref name="forecast"/> when one is given.
    /// </summary>
    internal abstract void Run(TimeSeriesBase timeSeries, DateTime startTime, DateTime endTime, Forecast forecast, bool deletePreviousDataSamples);
}

/// <summary>How the samples of a time series of <typeparamref name="TValue"/> are computed.</summary>
public abstract class ComputeMethodBase<TValue> : ComputeMethodBase
{
    /// <summary>The samples of <paramref name="timeSeries"/> from <paramref name="startTime"/> to <paramref name="endTime"/>.</summary>
    protected abstract IEnumerable<DataSample<TValue>> Compute(TimeSeriesBase<TValue> timeSeries, DateTime startTime, DateTime endTime);

    internal override void Run(TimeSeriesBase timeSeries, DateTime startTime, DateTime endTime, Forecast forecast, bool deletePreviousDataSamples)
    {
        if (timeSeries is not TimeSeriesBase<TValue> typedTimeSeries)
        {
            throw new InvalidOperationException($"The compute method {GetType().Name} cannot compute the time series '{timeSeries.Name}'.");
        }

        var samples = Compute(typedTimeSeries, startTime, endTime).ToList();
        if (forecast == null)
        {
            if (deletePreviousDataSamples)
            {
                typedTimeSeries.DeleteDataSamples(startTime, endTime);
            }

            typedTimeSeries.AddDataSamples(samples);
        }
        else
        {
            if (deletePreviousDataSamples)
            {
                typedTimeSeries.DeleteForecastDataSamples(forecast, startTime, endTime);
            }

            typedTimeSeries.AddForecastDataSamples(forecast, samples);
        }
    }
}

/// <summary>Records which time series a computed time series depends on.</summary>
public interface ITimeSeriesDependencies
{
    void Register(TimeSeriesBase target, params TimeSeriesBase[] sources);
}

/// <summary>Holds the dependencies registered on it: which time series are computed from which.</summary>
public class InMemoryTimeSeriesDependencies : ITimeSeriesDependencies
{
    private readonly List<(TimeSeriesBase Target, TimeSeriesBase Source)> links = new();

    public void Register(TimeSeriesBase target, params TimeSeriesBase[] sources)
    {
        ValidationHelper.IsNotNull(target, nameof(target));
        ValidationHelper.IsNotNull(sources, nameof(sources));
        lock (links)
        {
            links.AddRange(sources.Select(source => (target, source)));
        }
    }

    /// <summary>The time series computed directly from <paramref name="source"/>.</summary>
    public IReadOnlyList<TimeSeriesBase> GetDependents(TimeSeriesBase source)
    {
        lock (links)
        {
            return links.Where(l => l.Source == source).Select(l => l.Target).Distinct().ToList();
        }
    }
}

/// <summary>The input samples a compute method reads.</summary>
public class TimeSeriesInputsDataSamples
{
    /// <summary>The sample of <paramref name="timeSeries"/> stored at <paramref name="time"/>, or null.</summary>
    public DataSample<TValue> Get<TValue>(TimeSeriesBase<TValue> timeSeries, DateTime time)
    {
        ValidationHelper.IsNotNull(timeSeries, nameof(timeSeries));
        return timeSeries.FindDataSample(time);
    }
}

/// <summary>Records which serializer writes the values of a value type.</summary>
public class BinaryTimeSeriesTypeSerializerRegistration
{
    public BinaryTimeSeriesTypeSerializerRegistration(Type valueType, Type serializerType)
    {
        ValueType = valueType;
        SerializerType = serializerType;
    }

    public Type ValueType { get; }

    public Type SerializerType { get; }
}
