using Microsoft.Extensions.Logging;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.BuildingBlocks;

namespace Lordetro.Em2s.Application.DataConnector;

using DataConnector = FendaVia.Em2s.DataConnector;

/// <summary>
/// Provides a base class to create configurable tasks handling the data acquisition of <see cref="DataConnector"/>.
/// </summary>
/// <typeparam name="T">The type of the <see cref="DataConnector"/>.</typeparam>
public abstract class BaseDataConnectorTask<T> : ITaskWorkflow
    where T : DataConnector
{
    private readonly T connector;

    /// <summary>
    /// Creates a new instance of the <see cref="BaseDataConnectorTask{T}"/> class.
    /// </summary>
    /// <param name="connector">The connector instance to acquire.</param>
    protected BaseDataConnectorTask(T connector)
    {
        // The connector is required up front because Execute and the interval calculation read its
        // name, id and windows without null checks.
        ValidationHelper.IsNotNull(connector, nameof(connector));

        this.connector = connector;
    }

    /// <summary>
    /// Returns the <see cref="DataConnector"/> instance to acquire.
    /// </summary>
    protected T Connector => connector;

    /// <inheritdoc/>
    public void Execute(ITaskExecutionContext context)
    {
        var logger = context.GetLogger<BaseDataConnectorTask<T>>();
        // Disposing the timed operation closes it when Execute exits, whether acquisition succeeds
        // or throws, so each run is timed and tagged with the connector's id and name.
        using var op = logger
            .CreatedTimedOperation(
                $"'{connector.Name}' ({connector.GetType().Name}) data acquisition", "task.acquisition")
            .WithAttribute("ConnectorId", connector.Id)
            .WithAttribute("ConnectorName", connector.Name)
            .Begin();

        try
        {
            // Execute is synchronous, so the caller's thread blocks until the whole asynchronous
            // acquisition completes.
            AsyncHelper.RunSynchronously(() => AcquireAndComputeAsync(context, logger));
        }
        catch (Exception e)
        {
            logger.LogError(e, "An error occured during acquisition of connector {ConnectorName} ({ConnectorId})", connector.Name, connector.Id);
            // The exception is rethrown after logging so the caller still sees the run fail.
            throw;
        }
    }

    /// <summary>
    /// Handles the actual data acquisition task execution asynchronously.
    /// </summary>
    /// <param name="context">The context in which this task is executed.</param>
    /// <param name="logger">Used to log relevant information.</param>
    protected virtual async Task AcquireAndComputeAsync(ITaskExecutionContext context, ILogger logger)
    {
        var timeSeriesSources = connector.GetTimeSeriesSources(context.EntityStore);
        await AcquireAndComputeAsync(context, timeSeriesSources, logger);
    }

    /// <summary>
    /// Handles the actual data acquisition task execution asynchronously.
    /// </summary>
    /// <param name="context">The context in which this task is executed.</param>
    /// <param name="timeSeriesSources">The time series sources to be handled in this task.</param>
    /// <param name="logger">Used to log relevant information.</param>
    protected async Task AcquireAndComputeAsync(ITaskExecutionContext context, IReadOnlyList<IDataConnectorTimeSeriesSource> timeSeriesSources, ILogger logger)
    {
        // Round the time used to acquire, in order to always get the same measurement across all time series.
        var now = context.GetService<ITimeService>().GetCurrentUtcTime().RoundToSeconds();

        var groupContext = CreateGroupExecutionContext(context, timeSeriesSources, logger, now);
        // Null means there are no time series sources, so no acquisition command is created.
        if (groupContext == null)
        {
            logger.LogDebug(DataConnectorResources.NoAcquisitionPerformed, connector.Name, connector.Id);
            return;
        }

        await groupContext.RunAcquisitionAsync();
    }

    private static AcquisitionTaskGroupExecutionContext CreateGroupExecutionContext(
        ITaskExecutionContext context, IReadOnlyList<IDataConnectorTimeSeriesSource> timeSeriesSources, ILogger logger, DateTime endTime)
    {
        if (timeSeriesSources.Count == 0)
            return null;

        var options = timeSeriesSources
            .Select(src => new
            {
                TimeSeriesSource = src,
                Interval = GetTimeSeriesSourceAcquisitionInterval(src, endTime),
            })
            .ToList();

        // Min and Max over nullable values ignore nulls, so sources with no interval do not widen
        // the window. If every interval is null, the start is null and the end falls back to the
        // rounded current time.
        var startTime = options.Min(p => p.Interval?.Start);
        var globalEndTime = options.Max(p => p.Interval?.End) ?? endTime;

        var command = new DataConnectorAcquisitionOptions(startTime, globalEndTime, context.CancellationToken, context.Progress);

        foreach (var x in options)
        {
            // A source whose interval is null is left out of the command but still counted in the
            // emptiness check above.
            if (x.Interval != null)
                command.TimeSeriesSources.Add(x.TimeSeriesSource.TimeSeries, x.Interval.Start, x.Interval.End);
        }

        var groupOperationOptions = new AcquisitionTaskGroupExecutionOptions(command, TimeSpan.FromDays(7));

        return new AcquisitionTaskGroupExecutionContext(context, groupOperationOptions, logger, true);
    }

    /// <summary>
    /// Example: now 10:00, acquisition start 08:00, predictive window 1 h, reacquisition window 30
    /// min gives 07:30 to 11:00. A start of 10:30 is clamped to 10:00, giving 09:30 to 11:00. A
    /// start of 12:00 is after the 11:00 end, so the result is null.
    /// </summary>
    private static FiniteIntervalTime GetTimeSeriesSourceAcquisitionInterval(IDataConnectorTimeSeriesSource source, DateTime now)
    {
        var start = source.GetAcquisitionStartTime(now);
        var end = now + source.DataConnector.PredictiveAcquisitionWindow;

        if (start > end)
            return null;

        // Clamping to now means the reacquisition margin always reaches back past the current
        // time, even when the source asks to start later.
        if (start > now)
            start = now;

        start -= source.DataConnector.ReacquisitionWindow;

        return new FiniteIntervalTime(start, end);
    }
}
