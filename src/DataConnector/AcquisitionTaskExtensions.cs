using Microsoft.Extensions.Logging;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using Lordetro.Em2s.Application.Extensions;
using Lordetro.Em2s.Application.TimeSeries;
using Lordetro.Em2s.Bus;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.DataConnector;

/// <summary>
/// The <see cref="AcquisitionTaskExtensions"/> class provides extension methods
/// to execute safely acquisition task
/// </summary>
static class AcquisitionTaskExtensions
{
    /// <summary>
    /// Object executes acquisition and process computations
    /// </summary>
    /// <param name="context">The acquisition task group execution context</param>
    /// <returns>The task that runs the acquisition</returns>
    public async static Task RunAcquisitionAsync(this AcquisitionTaskGroupExecutionContext context)
    {
        // No acquisition the time series source list is empty
        if (!context.AcquisitionTaskExecutionOptions.TimeSeriesSources.Any())
        {
            // Returning here skips the start and end log lines, so an empty source list leaves no
            // trace in the log.
            return;
        }

        // Log start
        context.LogStart();

        // Acquire data step by step
        var hasPartiallyFailed = await context.RunAcquisitionInternalAsync();

        // Log end
        context.LogProgress(hasPartiallyFailed);
    }

    /// <summary>
    /// Publish the <see cref="IAcquisitionStepCompleted"/> event if the bus is referenced 
    /// </summary>
    /// <param name="context"></param>
    /// <param name="acquisitionResults"></param>
    /// <param name="computationResults"></param>
    /// <returns></returns>
    public async static Task PublishAcquisitionStepCompletedEvent(this AcquisitionTaskStepExecutionContext context, DataConnectorAcquisitionResults acquisitionResults, ComputeResults[] computationResults)
    {
        // The bus is optional; when no IInternalEventBus is registered the step completes without
        // publishing anything.
        var eventBus = context.Context.GetService<IInternalEventBus>();

        if (eventBus is null)
        {
            return;
        }

        IAcquisitionStepCompleted @event = new AcquisitionStepCompleted(acquisitionResults, computationResults);

        // Waiting for the handlers here means the next step cannot start until every subscriber
        // has processed this step's results.
        await eventBus.PublishAndWaitAsync(@event, context.AcquisitionTaskExecutionOptions.CancellationToken);
    }

    /// <summary>
    /// Computes external intervals by timeseries
    /// </summary>
    /// <param name="results">The data connector acquisition results</param>
    /// <param name="context">The acquisition task step execution context</param>
    /// <returns>Returns the compute results</returns>
    public static ComputeResults[] Compute(this AcquisitionTaskStepExecutionContext context, DataConnectorAcquisitionResults results)
    {
        IComputeDispatcher? dispatcher = null;

        try
        {
            // The session is opened with the step's DeletePreviousDataSamples flag, so
            // computations follow the same delete policy as the acquisition.
            dispatcher = context.Context.ExecutionContext.StartComputeSession(context.Logger, context.AcquisitionTaskExecutionOptions.DeletePreviousDataSamples);

            foreach (var item in results.AcquiredTimeSeries)
            {
                // Only successfully acquired series are appended; faulted series produce no
                // compute request for this step.
                dispatcher.AppendObservedCompute(item.FirstDataSampleTime, item.LastDataSampleTime, item.Instance);
            }

            // Flush must run before disposal, because it is the call that returns the compute
            // results.
            var computeResults = dispatcher.Flush();

            dispatcher.Dispose();

            return computeResults;
        }
        finally
        {
            // This also covers exceptions thrown by StartComputeSession, AppendObservedCompute or
            // Flush; on the success path Dispose has already run once, so the dispatcher must
            // tolerate a second Dispose.
            dispatcher?.Dispose();
        }
    }

    /// <summary>
    /// Log data connector acquisition results
    /// </summary>
    /// <param name="context">The acquisition task step execution context</param>
    /// <param name="results">The data connector acquisition results</param>
    public static void LogDataConnectorAcquisitionResults(this AcquisitionTaskStepExecutionContext context, DataConnectorAcquisitionResults results)
    {
        // Trace faulted time series
        if (results.FaultedTimeSeries.Count > 0)
        {
            // All faults are written as one warning rather than one log entry per series.
            TraceFaultedTimeSeries(results.FaultedTimeSeries, context.Logger);
        }

        // Trace acquired time series
        foreach (var item in results.AcquiredTimeSeries)
        {
            context.Logger.LogTrace("[AcquisitionTask] {TimeSeriesName}: {DataSamplesCount} data samples acquired from  {FirstDataSampleTime} to {LastDataSampleTime}", item.Instance.GetFullName(), item.DataSampleCount, item.FirstDataSampleTime, item.LastDataSampleTime);
        }
    }

    #region Internal

    /// <summary>
    /// Starts the group of acquisitions
    /// </summary>
    /// <param name="context">The acquisition task group execution context</param>
    /// <returns>Returns <c>true</c> if acquisition failed partially</returns>
    static async Task<bool> RunAcquisitionInternalAsync(this AcquisitionTaskGroupExecutionContext context)
    {
        // Results acquisition operation step
        var executionOptions = context.ExecutionOptions;

        var hasPartiallyFailed = false;
        // stepIndex only feeds the 1-based step number in log messages; it rises together with i,
        // including on ignored steps.
        var stepIndex = 0;
        var stepCount = executionOptions.DataConnectorAcquisitionOptions.Count;
        // The set carries across steps, so a series that fails in any step is left out of every
        // later step, even when its failure came from a whole connector throwing.
        var failedTimeSeriesFromPreviousSteps = new HashSet<Guid>();

        for (int i = 0; i < executionOptions.DataConnectorAcquisitionOptions.Count; i++)
        {
            // Report progress
            context.Context.Progress.Report(i, executionOptions.DataConnectorAcquisitionOptions.Count);

            // Gets the options
            var dataConnectorOptions = executionOptions.DataConnectorAcquisitionOptions[i];

            // Cancellation is checked only between steps, so a step that has started runs to the
            // end before the loop stops.
            if (dataConnectorOptions.CancellationToken.IsCancellationRequested)
            {
                // Operation cancelled by the user
                context.Logger.LogInformation(DataConnectorResources.AcquireStepCancelled, stepIndex + 1, stepCount);

                break;
            }

            context.Logger.LogInformation(DataConnectorResources.AcquireStepStart, stepIndex + 1, stepCount,
                dataConnectorOptions.StartTime, dataConnectorOptions.EndTime, dataConnectorOptions.TimeSeriesSources.Count);

            foreach (var source in dataConnectorOptions.TimeSeriesSources)
            {
                context.Logger.LogDebug(DataConnectorResources.PlanningToAcquireInStep, source.StartTime, source.EndTime, source.TimeSeries.Name);
            }

            foreach (var timeSeries in failedTimeSeriesFromPreviousSteps)
            {
                context.Logger.LogDebug(DataConnectorResources.TimeSeriesSkipped, context.Context.EntityStore.TryGetEntity(timeSeries)?.Name, timeSeries);
            }

            // The options filter out previously failed series at construction, so the source count
            // checked below is the count after that filtering.
            var stepContext = new AcquisitionTaskStepExecutionContext(context, new AcquisitionTaskStepExecutionOptions(dataConnectorOptions, failedTimeSeriesFromPreviousSteps));

            // A step whose series all failed earlier is ignored: nothing is acquired, computed or
            // published for it.
            if (stepContext.AcquisitionTaskExecutionOptions.TimeSeriesSourceCount == 0)
            {
                context.Logger.LogInformation(DataConnectorResources.AcquireStepIgnored, stepIndex + 1, stepCount);

                stepIndex++;

                continue;
            }

            // Acquired data
            var acquisitionResults = stepContext.AcquireData();

            // Append failed time series
            failedTimeSeriesFromPreviousSteps.AddRange(acquisitionResults.FaultedTimeSeries.Select(p => p.TimeSeries.Id));

            // Compute external interval
            var computationResults = stepContext.Compute(acquisitionResults);

            // Publish the 'AcquisitionStepCompleted' event
            await stepContext.PublishAcquisitionStepCompletedEvent(acquisitionResults, computationResults);

            // Once any step has a fault, the flag stays true for the rest of the run.
            if (!hasPartiallyFailed)
            {
                hasPartiallyFailed = acquisitionResults.FaultedTimeSeries.Any();
            }

            context.Logger.LogInformation(DataConnectorResources.AcquireStepEnd, stepIndex + 1, stepCount,
                string.Join(Environment.NewLine, acquisitionResults.AcquiredTimeSeries.Select(a => $"{a.Instance.GetFullName()}: {a.DataSampleCount}")));

            stepIndex++;
        }

        // Report last progress
        context.Context.Progress.Report(1, 1);

        return hasPartiallyFailed;
    }

    /// <summary>
    /// Acquires data connector a data connector and process computations
    /// </summary>
    /// <param name="context">The acquisition task step execution context</param>
    /// <returns>Returns the results of data connector acquisition</returns>
    static DataConnectorAcquisitionResults AcquireData(this AcquisitionTaskStepExecutionContext context)
    {
        // Data acquisition
        var results = context.Acquire();

        // Log
        context.LogDataConnectorAcquisitionResults(results);

        return results;
    }

    /// <summary>
    /// Acquires data for all data connectors declared in data connector acquisition options
    /// </summary>
    /// <param name="context">The acquisition task execution context</param>
    /// <returns>Returns the acquisition group results</returns>
    static DataConnectorAcquisitionResults Acquire(this AcquisitionTaskStepExecutionContext context)
    {
        // Grouping acquisitions by data connector, results
        var dataConnectorsSourcesGroup = context.AcquisitionTaskExecutionOptions.TimeSeriesSources.GroupBy(timeSeriesSource => timeSeriesSource.Source.DataConnector);

        var results = new ConcurrentBag<DataConnectorAcquisitionResults>();
        var faultedTimeSeries = new ConcurrentBag<DataConnectorFaultedTimeSeries>();

        // Acquire data for each data connector
        ParallelHelper.ForEach(dataConnectorsSourcesGroup, GetDefaultParallelOptions(), dataConnector =>
        {
            try
            {
                // Group options by dataconnector
                var acquisitionOptions = new DataConnectorAcquisitionOptions(context.AcquisitionTaskExecutionOptions.GlobalStartTime, context.AcquisitionTaskExecutionOptions.GlobalEndTime,
                    context.AcquisitionTaskExecutionOptions.CancellationToken, context.AcquisitionTaskExecutionOptions.Progress)
                {
                    DeletePreviousDataSamples = context.AcquisitionTaskExecutionOptions.DeletePreviousDataSamples
                };

                // Append time series acquisition options
                acquisitionOptions.TimeSeriesSources.AddRange(dataConnector);

                var stopwatch = Stopwatch.StartNew();

                // Data connector acquisition
                var result = dataConnector.Key.Acquire(context.Context.ExecutionContext, acquisitionOptions);

                // The stopwatch result is not used anywhere.
                stopwatch.Stop();

                results.Add(result);
            }
            catch (Exception ex)
            {
                // Append faulted time series
                foreach (var item in dataConnector)
                {
                    faultedTimeSeries.Add(new DataConnectorFaultedTimeSeries(item.TimeSeries, ex));
                }

                // Rethrow exception to user
                if (context.ThrowException)
                {
                    // Rethrowing inside the parallel body stops the loop, and the results
                    // collected from other connectors are lost.
                    throw;
                }
            }
        });

        // Group faulted timeseries from results
        foreach (var faultedTimeSerie in results.SelectMany(result => result.FaultedTimeSeries))
        {
            faultedTimeSeries.Add(faultedTimeSerie);
        }

        return new DataConnectorAcquisitionResults(results.SelectMany(result => result.AcquiredTimeSeries).ToArray(), faultedTimeSeries.ToArray());
    }

    /// <summary>
    /// Trace a list of <see cref="DataConnectorFaultedTimeSeries"/> to the logger
    /// </summary>
    /// <param name="faultedTimeSeries">The faulted time series to tract</param>
    /// <param name="logger">The logger</param>
    static void TraceFaultedTimeSeries(IList<DataConnectorFaultedTimeSeries> faultedTimeSeries, ILogger logger)
    {
        faultedTimeSeries.AllItemsAreNotNull();

        // The warning opens with a header line naming the connectors and giving the fault count,
        // followed by one numbered detail line per series with its exception.
        var message = new StringBuilder();
        var connectors = faultedTimeSeries.Select(f => f.TimeSeries.GetConnector()).Distinct().ToList();

        for (int i = 0; i < faultedTimeSeries.Count; i++)
        {
            message.AppendLine(DataConnectorResources.TimeSeriesWarningExceptionDetail, i, StringHelper.ToString(faultedTimeSeries[i].TimeSeries.Name), faultedTimeSeries[i].TimeSeries.Id, StringHelper.ToString(faultedTimeSeries[i].TimeSeries.Mnemonic), faultedTimeSeries[i].Exception.ToString());
        }

        logger.LogWarning(DataConnectorResources.TimeSeriesWarningAcquisitionMessage.FormatCurrentCulture(string.Join(", ", connectors.Select(c => c?.Name)),
            string.Join(", ", connectors.Select(c => c?.Id)), faultedTimeSeries.Count, message.ToString()));
    }

    /// <summary>
    /// Formatting progression from an acquisition started and finished
    /// </summary>
    /// <param name="context">The acquisition task group execution context</param>
    /// <param name="hasPartiallyFailed">The acquisition has partially failed</param>
    static void LogProgress(this AcquisitionTaskGroupExecutionContext context, bool hasPartiallyFailed)
    {
        var (connectorNames, connectorIds) = context.GetDataConnectors();
        if (!hasPartiallyFailed)
        {
            if (context.AcquisitionTaskExecutionOptions.GlobalStartTime.HasValue)
            {
                context.Logger.LogInformation(DataConnectorResources.AcquireEnd, connectorNames, connectorIds, DateTime.UtcNow);
            }
            else
            {
                context.Logger.LogInformation(DataConnectorResources.AcquireEndUntil, connectorNames, connectorIds, context.AcquisitionTaskExecutionOptions.GlobalEndTime, DateTime.UtcNow);
            }

            return;
        }

        if (context.AcquisitionTaskExecutionOptions.GlobalStartTime.HasValue)
        {
            // A partial failure logs the normal end message as a warning; the faults were logged with
            // the step that had them.
            context.Logger.LogWarning(DataConnectorResources.AcquireEnd, connectorNames, connectorIds, DateTime.UtcNow);
        }
        else
        {
            context.Logger.LogWarning(DataConnectorResources.AcquireEndUntil, connectorNames, connectorIds, context.AcquisitionTaskExecutionOptions.GlobalEndTime, DateTime.UtcNow);
        }
    }

    /// <summary>
    /// Formatting message when an acquisition starts
    /// </summary>
    /// <param name="context">The acquisition task group execution context</param>
    static void LogStart(this AcquisitionTaskGroupExecutionContext context)
    {
        var (connectorNames, connectorIds) = context.GetDataConnectors();
        if (context.AcquisitionTaskExecutionOptions.GlobalStartTime.HasValue)
        {
            context.Logger.LogInformation(DataConnectorResources.AcquireStart, connectorNames, connectorIds);
        }
        else
        {
            context.Logger.LogInformation(DataConnectorResources.AcquireUntil, connectorNames, connectorIds, context.AcquisitionTaskExecutionOptions.GlobalEndTime);
        }
    }

    /// <summary>
    /// The names and ids of the connectors the acquisition asks, joined by ", ".
    /// </summary>
    static (string Names, string Ids) GetDataConnectors(this AcquisitionTaskExecutionContextBase context)
    {
        var connectors = context.AcquisitionTaskExecutionOptions.TimeSeriesSources.Select(s => s.Source.DataConnector).Distinct().ToList();
        return (string.Join(", ", connectors.Select(c => c.Name)), string.Join(", ", connectors.Select(c => c.Id)));
    }

    /// <summary>
    /// The get parallelism
    /// </summary>
    /// <returns>
    /// The <see cref="ParallelOptions"/>.
    /// </returns>
    static ParallelOptions GetDefaultParallelOptions()
    {
        return GetSameProcessorCountParallelOptions();
    }

    /// <summary>
    /// The parallelize
    /// </summary>
    /// <returns>
    /// The <see cref="ParallelOptions"/>.
    /// </returns>
    static ParallelOptions GetSameProcessorCountParallelOptions()
    {
        ParallelOptions parallelOptions = new ParallelOptions();
        // The number of parallel connector calls is capped at the machine's processor count.
        parallelOptions.MaxDegreeOfParallelism = Environment.ProcessorCount;

        return parallelOptions;
    }

    #endregion
}
