// Stand-in for platform types: data connectors, which acquire time series samples from outside, and
// the options and results of an acquisition. The acquisition itself is left to the connector a
// module writes. Only what this project calls.
using System.Collections.ObjectModel;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Em2s;

/// <summary>A time series source that a data connector fills.</summary>
public interface IDataConnectorTimeSeriesSource
{
    /// <summary>The time series this source feeds.</summary>
    TimeSeriesBase TimeSeries { get; }

    /// <summary>The connector acquiring the samples.</summary>
    DataConnector DataConnector { get; }

    /// <summary>The time from which samples are to be acquired, given the current time.</summary>
    DateTime GetAcquisitionStartTime(DateTime now);
}

/// <summary>A connector acquiring samples for the time series whose source points to it.</summary>
public abstract class DataConnector : EntityBase
{
    /// <summary>When the connector's acquisition task runs; null leaves it unscheduled.</summary>
    public TaskSchedule Scheduler { get; set; }

    /// <summary>How far past the current time samples are asked for.</summary>
    public TimeSpan PredictiveAcquisitionWindow { get; set; }

    /// <summary>How far before the acquisition start samples are asked for again.</summary>
    public TimeSpan ReacquisitionWindow { get; set; }

    /// <summary>The sources of the stored time series that this connector feeds.</summary>
    public virtual IReadOnlyList<IDataConnectorTimeSeriesSource> GetTimeSeriesSources(IEntityStore entityStore)
    {
        ValidationHelper.IsNotNull(entityStore, nameof(entityStore));
        return entityStore.GetAll<TimeSeriesBase>()
            .Select(ts => ts.Source)
            .OfType<IDataConnectorTimeSeriesSource>()
            .Where(source => source.DataConnector == this)
            .ToList();
    }

    /// <summary>Acquires the samples the options ask for and stores them in their time series.</summary>
    public abstract DataConnectorAcquisitionResults Acquire(IExecutionContext context, DataConnectorAcquisitionOptions options);
}

/// <summary>What an acquisition is asked: the time series with their intervals.</summary>
public class DataConnectorAcquisitionOptions
{
    public DataConnectorAcquisitionOptions(DateTime? startTime, DateTime endTime, CancellationToken cancellationToken, IProgress progress)
    {
        StartTime = startTime;
        EndTime = endTime;
        CancellationToken = cancellationToken;
        Progress = progress;
    }

    public DateTime? StartTime { get; }

    public DateTime EndTime { get; }

    public CancellationToken CancellationToken { get; }

    public IProgress Progress { get; }

    public bool DeletePreviousDataSamples { get; set; }

    public bool UpdateLastAcquisitionTime { get; set; }

    public DataConnectorAcquisitionTimeSeriesOptionsCollection TimeSeriesSources { get; } = new();
}

public class DataConnectorAcquisitionTimeSeriesOptionsCollection : Collection<DataConnectorAcquisitionTimeSeriesOptions>
{
    /// <summary>Asks the samples of <paramref name="timeSeries"/> from its data connector source.</summary>
    public void Add(TimeSeriesBase timeSeries, DateTime startTime, DateTime endTime)
    {
        ValidationHelper.IsNotNull(timeSeries, nameof(timeSeries));
        if (timeSeries.Source is not IDataConnectorTimeSeriesSource source)
        {
            throw new ArgumentException($"The time series '{timeSeries.Name}' has no data connector source.", nameof(timeSeries));
        }

        Add(new DataConnectorAcquisitionTimeSeriesOptions(timeSeries, source, startTime, endTime));
    }

    public void AddRange(IEnumerable<DataConnectorAcquisitionTimeSeriesOptions> options)
    {
        foreach (var option in options)
        {
            Add(option);
        }
    }
}

/// <summary>One time series to acquire, with its interval.</summary>
public class DataConnectorAcquisitionTimeSeriesOptions
{
    public DataConnectorAcquisitionTimeSeriesOptions(TimeSeriesBase timeSeries, IDataConnectorTimeSeriesSource source, DateTime startTime, DateTime endTime)
    {
        TimeSeries = timeSeries;
        Source = source;
        StartTime = startTime;
        EndTime = endTime;
    }

    public TimeSeriesBase TimeSeries { get; }

    public IDataConnectorTimeSeriesSource Source { get; }

    public DateTime StartTime { get; }

    public DateTime EndTime { get; }
}

/// <summary>What an acquisition gave: the series acquired and the series that failed.</summary>
public class DataConnectorAcquisitionResults
{
    public DataConnectorAcquisitionResults(DataConnectorAcquiredTimeSeries[] acquiredTimeSeries, DataConnectorFaultedTimeSeries[] faultedTimeSeries)
    {
        AcquiredTimeSeries = acquiredTimeSeries ?? Array.Empty<DataConnectorAcquiredTimeSeries>();
        FaultedTimeSeries = (faultedTimeSeries ?? Array.Empty<DataConnectorFaultedTimeSeries>()).ToList();
    }

    public IReadOnlyList<DataConnectorAcquiredTimeSeries> AcquiredTimeSeries { get; }

    public IList<DataConnectorFaultedTimeSeries> FaultedTimeSeries { get; }
}

/// <summary>A time series whose samples were acquired, with the span and count of the samples.</summary>
public class DataConnectorAcquiredTimeSeries
{
    public DataConnectorAcquiredTimeSeries(TimeSeriesBase instance, DateTime firstDataSampleTime, DateTime lastDataSampleTime, int dataSampleCount)
    {
        Instance = instance;
        FirstDataSampleTime = firstDataSampleTime;
        LastDataSampleTime = lastDataSampleTime;
        DataSampleCount = dataSampleCount;
    }

    public TimeSeriesBase Instance { get; }

    public DateTime FirstDataSampleTime { get; }

    public DateTime LastDataSampleTime { get; }

    public int DataSampleCount { get; }
}

/// <summary>A time series whose acquisition failed, with the failure.</summary>
public class DataConnectorFaultedTimeSeries
{
    public DataConnectorFaultedTimeSeries(TimeSeriesBase timeSeries, Exception exception)
    {
        TimeSeries = timeSeries;
        Exception = exception;
    }

    public TimeSeriesBase TimeSeries { get; }

    public Exception Exception { get; }
}
