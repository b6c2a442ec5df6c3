/*
 * Queues time series compute requests and runs them in batches through an IComputeManager. The
 * append methods add ComputeItem entries to a list, locking on that list. Flush drains the list
 * under the same lock. It builds one options object for each distinct start, end and output
 * forecast time among forecast items, and merges all observed items into one more options object.
 * It then runs each options object through the manager outside the lock. A static counter shows
 * that some dispatcher in the process is computing, and each instance opens a logging scope with a
 * new session id that Flush closes when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.BuildingBlocks;
using System.Diagnostics;
using MoreLinq.Extensions;

namespace Lordetro.Em2s.Application.TimeSeries
{
    internal sealed class ComputeDispatcher : IComputeDispatcher
    {
        private readonly IComputeManager manager;

        /// <summary>
        /// Holds the pending requests. Every read and write locks on this list, so appends from
        /// other threads never interleave with the drain in Flush.
        /// </summary>
        private readonly List<ComputeItem> computeItems = new List<ComputeItem>();

        private readonly int maxDegreeOfParallelism;

        private readonly TimeSeriesDataContainer timeSeriesDataContainer;
        private readonly IDisposable loggingScope;
        private readonly ILogger logger;

        private TimeSpan realTimeSecurityLimitOffset = TimeSpan.FromMinutes(10.0);

        public ComputeDispatcher(IComputeManager computeManager, ILogger logger, TimeSeriesDataContainer timeSeriesDataContainer = null)
        {
            this.logger = logger;
            // Each dispatcher gets its own ComputationSessionId scope, which stays open until the
            // finally block in Flush disposes it.
            loggingScope = new ScopedLoggingBuilder(logger).WithAttribute("ComputationSessionId", Guid.NewGuid()).Begin();
            manager = computeManager;
            this.timeSeriesDataContainer = timeSeriesDataContainer;
            // This is half the processor count, with a floor of 2. For example, 8 processors give
            // 4, while 2 or 3 processors give 1, which is then raised to 2.
            maxDegreeOfParallelism = Environment.ProcessorCount / 2;
            if (maxDegreeOfParallelism < 2)
            {
                maxDegreeOfParallelism = 2;
            }
            // With a debugger attached, computes run one at a time, overriding the value set
            // above.
            if (Debugger.IsAttached)
            {
                maxDegreeOfParallelism = 1;
            }
        }

        /// <summary>
        /// Counts Flush calls in progress across all instances. It is changed only through
        /// Interlocked and read through Volatile, so every thread sees the current count.
        /// </summary>
        private static int computingCount;

        /// <summary>
        /// Static, so it is shared by all dispatchers in the process; true while any of them computes.
        /// </summary>
        public static bool ComputingInProgress => Volatile.Read(ref computingCount) > 0;

        /// <summary>
        /// Flush copies this onto every options object it builds. The session factory sets it when
        /// the dispatcher is created.
        /// </summary>
        public bool DeleteExistingDataSamples { get; set; }

        public TimeSpan RealTimeSecurityLimitOffset
        {
            get
            {
                return realTimeSecurityLimitOffset;
            }
            set
            {
                // The default is ten minutes, and zero or negative spans are rejected before the
                // field changes.
                ValidationHelper.IsGreaterThan(value, TimeSpan.Zero);
                realTimeSecurityLimitOffset = value;
            }
        }

        /// <summary>
        /// Adds one forecast item per series, all sharing the same interval and output forecast
        /// time. A forecast whose output time equals DateTimeHelper.UtcMaxValueInSeconds is later
        /// treated as observed, because IsForecast tests against that value.
        /// </summary>
        public void AppendForecastCompute(DateTime startTime, DateTime endTime, DateTime outputForecastTime, IEnumerable<ITimeSeriesBase> timeSeries)
        {
            lock (computeItems)
            {
                foreach (ITimeSeriesBase item in timeSeries)
                {
                    // The cast requires each element to be a TimeSeriesBase. Any other
                    // ITimeSeriesBase throws InvalidCastException, and the items added before it
                    // stay in the list.
                    computeItems.Add(new ComputeItem(startTime, endTime, (TimeSeriesBase)item, outputForecastTime));
                }
            }
        }

        public void AppendObservedCompute(DateTime startTime, DateTime endTime, IEnumerable<ITimeSeriesBase> timeSeries)
        {
            // Both times must be UTC and the sequence must be non-null before anything is queued.
            ValidationHelper.IsUtcDateTime(startTime, "startTime");
            ValidationHelper.IsUtcDateTime(endTime, "endTime");
            ValidationHelper.IsNotNull(timeSeries, "timeSeries");
            lock (computeItems)
            {
                foreach (ITimeSeriesBase item in timeSeries)
                {
                    computeItems.Add(new ComputeItem(startTime, endTime, (TimeSeriesBase)item));
                }
            }
        }

        /// <summary>
        /// Disposing runs any computes that are still queued and discards their results.
        /// </summary>
        public void Dispose()
        {
            Flush();
            GC.SuppressFinalize(this);
        }

        public void ExecuteDispatcher(ComputeOptionsBase timeSeriesDispatcherStartInfo)
        {
            // Runs the given options directly. This bypasses the queue and the parallelism and
            // deletion settings that Flush applies.
            manager.Compute(timeSeriesDispatcherStartInfo);
        }

        /// <summary>
        /// Returns one ComputeResults per options object, with forecasts first and observed last.
        /// An entry is null when the manager returned null for it.
        /// </summary>
        public ComputeResults[] Flush()
        {
            List<InputTimeSeriesComputeOptions> computeOptions = new List<InputTimeSeriesComputeOptions>();
            List<ComputeResults> results = new List<ComputeResults>();
            // Building the options and clearing the list happen under one lock. An item appended
            // concurrently therefore lands in either this batch or the next. The long computes
            // then run without holding the lock.
            lock (computeItems)
            {
                computeOptions.AddRange(GetTimeSeriesDispatcherForecastComputes());
                computeOptions.AddRange(GetTimeSeriesDispatcherObservedComputes());
                computeItems.Clear();
            }
            try
            {
                // The increment sits inside try so the decrement in finally always pairs with it,
                // even when a compute throws.
                Interlocked.Increment(ref computingCount);
                foreach (InputTimeSeriesComputeOptions item in computeOptions)
                {
                    item.MaxDegreeOfParallelism = maxDegreeOfParallelism;
                    item.DeletePreviousDataSamples = DeleteExistingDataSamples;
                    logger.LogInformation("Start compute with MaxDegreeOfParallelism={MaxDegreeOfParallelism} & DeletePreviousDataSamples={DeletePreviousDataSamples} on {TimeSeriesToComputeCount} time series", item.MaxDegreeOfParallelism, item.DeletePreviousDataSamples, item.TimeSeries.Count);
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    ComputeResults computeResults = manager.Compute(item);
                    logger.LogInformation("Computation success = {ComputationSuccess}. Computation on {TimeSeriesToComputeCount} time series done in {Duration} ms", computeResults?.IsSucceeded, item.TimeSeries.Count, stopwatch.ElapsedMilliseconds);
                    results.Add(computeResults);
                    // With a null result, the comparison is false and the error logging is
                    // skipped.
                    if (computeResults?.FaultedTimeSeries.Count > 0)
                    {
                        logger.LogError("{NbComputeFaultedTimeSeries} time series failed to be computed", computeResults.FaultedTimeSeries.Count);
                        computeResults.FaultedTimeSeries.ForEach(delegate (ComputeManagerFaultedTimeSeries t)
                        {
                            logger.LogError(t.Exception, "Time series {TimeSeriesName} ({TimeSeriesId}) was not successfully computed", t.Name, t.Id);
                        });
                    }
                }
                return results.ToArray();
            }
            finally
            {
                Interlocked.Decrement(ref computingCount);
                // Closes this session's logging scope whether the computes succeeded or threw.
                loggingScope?.Dispose();
            }
        }

        /// <summary>
        /// Called with the computeItems lock held. Items sharing start, end and output forecast
        /// time form one group. For example, A and B queued for 00:00–06:00 with output 00:00, plus
        /// C queued for 06:00–12:00 with output 06:00, yield two options objects.
        /// </summary>
        private List<InputTimeSeriesComputeOptions> GetTimeSeriesDispatcherForecastComputes()
        {
            List<InputTimeSeriesComputeOptions> computeOptions = new List<InputTimeSeriesComputeOptions>();
            foreach (var forecastGroup in from i in computeItems
                                  where i.IsForecast
                                  group i by new
                                  {
                                      StartDate = i.StartTime,
                                      EndDate = i.EndTime,
                                      OutputForecastTime = i.OutputForecastTime
                                  } into g
                                  select new
                                  {
                                      g.Key.StartDate,
                                      g.Key.EndDate,
                                      g.Key.OutputForecastTime,
                                      TimeSeries = from i in g
                                                   select i.TimeSeries
                                  })
            {
                // Each group carries its own Forecast built from its output time, so groups with
                // different output times never share an options object.
                InputTimeSeriesComputeOptions options = new InputTimeSeriesComputeOptions
                {
                    Forecast = new FendaVia.Em2s.TimeSeries.ForecastData.Forecast(forecastGroup.OutputForecastTime),
                    TimeSeriesDataContainer = timeSeriesDataContainer
                };
                forecastGroup.TimeSeries.ForEach(delegate (TimeSeriesBase x)
                {
                    options.TimeSeries.Add(new InputTimeSeriesComputeInterval(x, forecastGroup.StartDate, forecastGroup.EndDate));
                    logger.LogTrace("Added forecast time series to the computation list: {TimeSeriesName} ({TimeSeriesId}) from {StartDate} to {EndDate} with OutputForecastTime={OutputForecastTime}", x.GetFullName(), x.Id, forecastGroup.StartDate, forecastGroup.EndDate, forecastGroup.OutputForecastTime);
                });
                computeOptions.Add(options);
            }
            return computeOptions;
        }

        private List<InputTimeSeriesComputeOptions> GetTimeSeriesDispatcherObservedComputes()
        {
            List<InputTimeSeriesComputeOptions> computeOptions = new List<InputTimeSeriesComputeOptions>();
            // Also called with the lock held. When no observed items exist, an empty list is
            // returned and Flush runs nothing for them.
            List<ComputeItem> observedItems = computeItems.Where((ComputeItem i) => !i.IsForecast).ToList();
            if (observedItems.Count > 0)
            {
                // Grouping by series merges each series' requests into one span, from its earliest
                // start to its latest end. For example, A queued for 10:00–11:00 and for
                // 12:00–13:00 becomes 10:00–13:00, which also covers the gap between them.
                IEnumerable<(DateTime StartDate, DateTime EndDate, TimeSeriesBase TimeSeries)> observedIntervals = from i in computeItems
                                                                                                           where !i.IsForecast
                                                                                                           group i by i.TimeSeries into g
                                                                                                           select (StartDate: g.Min((ComputeItem x) => x.StartTime), EndDate: g.Max((ComputeItem x) => x.EndTime), TimeSeries: g.Key);
                // All observed series share this single options object. It sets
                // ComputeLastIncompletePeriods to false, whereas the forecast options leave that
                // setting at its default.
                InputTimeSeriesComputeOptions inputTimeSeriesComputeOptions = new InputTimeSeriesComputeOptions
                {
                    ComputeLastIncompletePeriods = false,
                    TimeSeriesDataContainer = timeSeriesDataContainer
                };
                computeOptions.Add(inputTimeSeriesComputeOptions);
                foreach (var interval in observedIntervals)
                {
                    inputTimeSeriesComputeOptions.TimeSeries.Add(new InputTimeSeriesComputeInterval(interval.TimeSeries, interval.StartDate, interval.EndDate));
                    logger.LogTrace("Added observed time series to the computation list: {TimeSeriesName} ({TimeSeriesId}) from {StartDate} to {EndDate}", interval.TimeSeries.GetFullName(), interval.TimeSeries.Id, interval.StartDate, interval.EndDate);
                }
            }
            return computeOptions;
        }

        private class ComputeItem
        {
            public ComputeItem(DateTime startTime, DateTime endTime, TimeSeriesBase timeSeries, DateTime outputForecastTime)
            {
                StartTime = startTime;
                EndTime = endTime;
                TimeSeries = timeSeries;
                OutputForecastTime = outputForecastTime;
            }

            public ComputeItem(DateTime startTime, DateTime endTime, TimeSeriesBase timeSeries)
                : this(startTime, endTime, timeSeries, DateTimeHelper.UtcMaxValueInSeconds)
            {
            }

            public DateTime EndTime { get; private set; }

            /// <summary>
            /// Observed items store DateTimeHelper.UtcMaxValueInSeconds as their output time, and
            /// this comparison against it is the only thing that tells forecast from observed.
            /// </summary>
            public bool IsForecast => OutputForecastTime != DateTimeHelper.UtcMaxValueInSeconds;

            public DateTime OutputForecastTime { get; private set; }

            public DateTime StartTime { get; private set; }

            public TimeSeriesBase TimeSeries { get; private set; }
        }
    }
}
