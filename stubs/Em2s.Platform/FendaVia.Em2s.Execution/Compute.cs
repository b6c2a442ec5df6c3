// Stand-in for platform types: the compute manager, which runs the compute methods of time series
// over the intervals it is given and of the series computed from them, and its options and results.
// The in-memory manager stores the computed samples in the series. Only what this project calls.
using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.ForecastData;

namespace FendaVia.Em2s.Execution;

/// <summary>Runs computations.</summary>
public interface IComputeManager
{
    ComputeResults Compute(ComputeOptionsBase options);
}

/// <summary>Base of the options of a computation.</summary>
public abstract class ComputeOptionsBase
{
    public int MaxDegreeOfParallelism { get; set; } = 1;

    public bool DeletePreviousDataSamples { get; set; }
}

/// <summary>A computation of given time series over given intervals.</summary>
public class InputTimeSeriesComputeOptions : ComputeOptionsBase
{
    /// <summary>The forecast the computed samples belong to; null computes observed samples.</summary>
    public Forecast Forecast { get; set; }

    public TimeSeriesDataContainer TimeSeriesDataContainer { get; set; }

    public List<InputTimeSeriesComputeInterval> TimeSeries { get; } = new();

    /// <summary>Whether a period not yet finished at the interval end is computed too.</summary>
    public bool ComputeLastIncompletePeriods { get; set; } = true;
}

/// <summary>A time series to compute from <see cref="StartTime"/> to <see cref="EndTime"/>.</summary>
public class InputTimeSeriesComputeInterval
{
    public InputTimeSeriesComputeInterval(TimeSeriesBase timeSeries, DateTime startTime, DateTime endTime)
    {
        ValidationHelper.IsNotNull(timeSeries, nameof(timeSeries));
        TimeSeries = timeSeries;
        StartTime = startTime;
        EndTime = endTime;
    }

    public TimeSeriesBase TimeSeries { get; }

    public DateTime StartTime { get; }

    public DateTime EndTime { get; }
}

/// <summary>The outcome of a computation.</summary>
public class ComputeResults
{
    public bool IsSucceeded => FaultedTimeSeries.Count == 0;

    /// <summary>The time series whose compute method ran.</summary>
    public List<TimeSeriesBase> ComputedTimeSeries { get; } = new();

    public List<ComputeManagerFaultedTimeSeries> FaultedTimeSeries { get; } = new();
}

/// <summary>A time series whose computation failed.</summary>
public class ComputeManagerFaultedTimeSeries
{
    public ComputeManagerFaultedTimeSeries(TimeSeriesBase timeSeries, Exception exception)
    {
        Id = timeSeries.Id;
        Name = timeSeries.Name;
        Exception = exception;
    }

    public Guid Id { get; }

    public string Name { get; }

    public Exception Exception { get; }
}

/// <summary>
/// Runs the compute method of each enabled time series given over its interval, then of the series
/// computed from them (as the dependencies registered say) over the span of their sources' intervals,
/// each after its sources, and stores the samples they give in the series (as data of the forecast,
/// when one is set). A failing series is reported and the others still run.
/// </summary>
public class InMemoryComputeManager : IComputeManager
{
    private readonly InMemoryTimeSeriesDependencies dependencies;

    public InMemoryComputeManager(InMemoryTimeSeriesDependencies dependencies = null)
    {
        this.dependencies = dependencies;
    }

    public ComputeResults Compute(ComputeOptionsBase options)
    {
        ValidationHelper.IsNotNull(options, nameof(options));
        if (options is not InputTimeSeriesComputeOptions inputOptions)
        {
            throw new NotSupportedException($"The compute options {options.GetType().Name} are not supported.");
        }

        var results = new ComputeResults();
        foreach (var (timeSeries, startTime, endTime) in Plan(inputOptions.TimeSeries))
        {
            if (timeSeries.IsDisabled || timeSeries.ComputeMethod == null)
            {
                continue;
            }

            try
            {
                timeSeries.ComputeMethod.Run(timeSeries, startTime, endTime, inputOptions.Forecast, options.DeletePreviousDataSamples);
                results.ComputedTimeSeries.Add(timeSeries);
            }
            catch (Exception e)
            {
                results.FaultedTimeSeries.Add(new ComputeManagerFaultedTimeSeries(timeSeries, e));
            }
        }

        return results;
    }

    /// <summary>The series to compute with their intervals, each one after the series it is computed from.</summary>
    private List<(TimeSeriesBase TimeSeries, DateTime StartTime, DateTime EndTime)> Plan(IEnumerable<InputTimeSeriesComputeInterval> intervals)
    {
        var plan = new List<(TimeSeriesBase TimeSeries, DateTime StartTime, DateTime EndTime)>();
        foreach (var interval in intervals)
        {
            Add(plan, interval.TimeSeries, interval.StartTime, interval.EndTime);
        }

        return plan;
    }

    private void Add(List<(TimeSeriesBase TimeSeries, DateTime StartTime, DateTime EndTime)> plan, TimeSeriesBase timeSeries, DateTime startTime, DateTime endTime)
    {
        // A series met again moves after the series that led to it, with its interval widened.
        var index = plan.FindIndex(p => p.TimeSeries == timeSeries);
        if (index >= 0)
        {
            startTime = startTime < plan[index].StartTime ? startTime : plan[index].StartTime;
            endTime = endTime > plan[index].EndTime ? endTime : plan[index].EndTime;
            plan.RemoveAt(index);
        }

        plan.Add((timeSeries, startTime, endTime));
        foreach (var dependent in dependencies?.GetDependents(timeSeries) ?? Array.Empty<TimeSeriesBase>())
        {
            Add(plan, dependent, startTime, endTime);
        }
    }
}
