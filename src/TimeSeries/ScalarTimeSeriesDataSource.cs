/*
 * Exposes one scalar time series as a data source that answers interval and instant queries. For
 * an interval, it moves the requested window back by TimeShift and widens it to whole aggregation
 * periods when aggregation is on. It then reads the samples and either aggregates them or, if
 * asked, extends the last value to the context time. After that it scales them, moves their times
 * forward by TimeShift and thins large results. Both query paths format the samples, fetch
 * comments for the caller's range and attach information from the series' hierarchy node.
 */
#nullable disable
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.Hierarchy;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public class ScalarTimeSeriesDataSource : ScalarDataSource
    {
        /// <summary>
        /// ProcessDataSamples uses this both as the size above which simplification runs and as the
        /// target count passed to the simplifier.
        /// </summary>
        private const int DataSimplificationSampleCount = 1000;
        /// <summary>
        /// Used only to decide whether DataScale differs from 1, so a scale that is 1 within this
        /// tolerance skips the value rewrite.
        /// </summary>
        private const double DoubleComparisonTolerance = 0.00000001d;

        /// <summary>
        /// With these defaults there is no aggregation, only observed final samples and no shift.
        /// Scale 1 with offset 0 is the identity, so ProcessDataSamples leaves values untouched.
        /// </summary>
        public ScalarTimeSeriesDataSource()
        {
            Aggregation = AggregationFunction.None;
            DataSamplesType = DataSamplesType.Observed;
            Status = DataSampleStatusFilterType.Final;
            AggregationPeriod = TimeSpan.FromMinutes(5);
            TimeShift = TimeSpan.Zero;

            // default scaling parameters
            DataOffset = 0;
            DataScale = 1;
        }

        /// <summary>
        /// GetTimeSeriesInfo later uses TimeSeriesId to find the hierarchy node for this series.
        /// </summary>
        public ScalarTimeSeriesDataSource(Guid timeSeriesId)
             : this()
        {
            this.TimeSeriesId = timeSeriesId;
        }

        public ScalarTimeSeriesDataSource(ScalarTimeSeries timeSeries)
            : this(timeSeries.Id)
        {
        }

        public DataSamplesType DataSamplesType { get; set; }

        public DataSampleStatusFilterType Status { get; set; }

        public AggregationFunction Aggregation { get; set; }

        public TimeSpan AggregationPeriod { get; set; }

        /// <summary>
        /// Non-missing values become value * DataScale + DataOffset. For example, scale 2 and
        /// offset 1 map 10 to 21.
        /// </summary>
        public double DataScale { get; set; }

        public double DataOffset { get; set; }

        /// <summary>
        /// The query window is moved back by this span and each returned sample is moved forward by
        /// it. A one-hour shift therefore shows data read an hour earlier at the requested times.
        /// </summary>
        public TimeSpan TimeShift { get; set; }

        /// <summary>
        /// Only consulted when UseAggregation is false; aggregated results are never extended.
        /// </summary>
        public bool ExtendLastValue { get; set; }

        public string ExportDisplayName { get; set; }

        /// <summary>
        /// Both a function and a non-zero period are required. The non-zero period also keeps
        /// ConvertToQuery from taking a remainder by zero ticks.
        /// </summary>
        public bool UseAggregation()
        {
            return Aggregation != AggregationFunction.None && AggregationPeriod != TimeSpan.Zero;
        }

        public override async Task<DoubleDataSamplesRange> GetDataAsync(IDataSourceContext context, DataSourceIntervalQuery query, CancellationToken cancellationToken = default)
        {
            var stopwatch = Stopwatch.StartNew();
            var logger = context.GetRequiredService<ILogger<ScalarTimeSeriesDataSource>>();
            var hierarchyService = context.GetRequiredService<IHierarchyService>();
            var formattedDataSampleConverter = context.GetRequiredService<IFormattedDataSampleConverter>();

            // Get the timeSeries for the datasource
            ScalarTimeSeries timeSeries = GetTimeSeries(context);

            // Convert input parameters into query parameters
            TimeSeriesDataSamplesIntervalQuery timeSeriesQuery = ConvertToQuery(context, query);

            // Use the TimeseriesQuery to extract the dataSamples from the Timeseries
            List<DataSample<double>> dataSamples = (await timeSeries.GetDataSamplesAsync<double>(timeSeriesQuery, cancellationToken: cancellationToken))
                .ToList();

            // Should we apply aggregation? If so, use the query time range
            if (UseAggregation())
            {
                // Aggregates over the shifted and period-aligned bounds of timeSeriesQuery, not
                // over the caller's raw range.
                dataSamples = ScalarMathMethods.AggregateDataSamples(Aggregation, AggregationPeriod, dataSamples.ToArray(), timeSeriesQuery.StartTime, timeSeriesQuery.EndTime)
                    .ToList();
            }
            else if (ExtendLastValue)
            {
                var lastValue = dataSamples?.LastOrDefault();
                // Appends a copy of the last sample stamped with the context time, but only when
                // that time is later. A last point at 10:00 with a context time of 10:30 gains a
                // 10:30 point with the same value.
                if (lastValue != null && context.Time > lastValue.Time)
                {
                    dataSamples!.Add(new DataSampleBuilder<double>(lastValue)
                    {
                        Time = context.Time,
                    });
                }
            }

            if (dataSamples != null)
            {
                dataSamples = ProcessDataSamples(query, dataSamples, stopwatch, timeSeriesQuery, logger, timeSeries);
            }

            // convert DataSamples<double> to FormattedDataSample[]
            IEnumerable<FormattedDataSample<double>> result = dataSamples.Select(sample => formattedDataSampleConverter.GetFormattedDataSample(timeSeries, sample));

            // Comments are read for the caller's unshifted, unaligned range, unlike the samples.
            var dataSamplesComments = await GetDataSamplesCommentsAsync(timeSeries ,context, query.StartTime, query.EndTime, cancellationToken);
            stopwatch.Stop();
            // The Select is deferred, so each sample is formatted only when the result is
            // enumerated.
            return new DoubleDataSamplesRange(GetTimeSeriesInfo(context, timeSeries, hierarchyService, logger), result, dataSamplesComments!);
        }

        /// <summary>
        /// Reads a single sample at the query time and formats it. No aggregation, scaling, time
        /// shift or simplification is applied on this path.
        /// </summary>
        public override async Task<DoubleDataSampleInstant> GetDataAsync(IDataSourceContext context, DataSourceInstantQuery query, CancellationToken cancellationToken = default)
        {
            var hierarchyService = context.GetRequiredService<IHierarchyService>();
            var logger = context.GetRequiredService<ILogger<ScalarTimeSeriesDataSource>>();
                        var formattedDataSampleConverter = context.GetRequiredService<IFormattedDataSampleConverter>();

            // Get the timeSeries for the datasource
            ScalarTimeSeries timeSeries = GetTimeSeries(context);

            // Convert input parameters into query parameters
            TimeSeriesDataSampleInstantQuery  timeSeriesQuery = ConvertToQuery(context, query);

            // Use the TimeseriesQuery to extract the dataSamples from the Timeseries
            DataSample<double> dataSample = await timeSeries.GetDataSampleAsync(timeSeriesQuery, cancellationToken);

            // convert DataSample<double> to FormattedDataSample<double>
            FormattedDataSample<double> result = formattedDataSampleConverter.GetFormattedDataSample(timeSeries, dataSample);

            var dataSamplesComments = await GetDataSamplesCommentsAsync(timeSeries ,context, query.Time, query.Time, cancellationToken);
            return new DoubleDataSampleInstant(GetTimeSeriesInfo(context, timeSeries, hierarchyService, logger), result, dataSamplesComments!);
        }

        internal TimeSeriesDataSamplesIntervalQuery ConvertToQuery(IDataSourceContext context, DataSourceIntervalQuery query)
        {
            var dataType = GetDataSampleType(query);
            // The window is converted to UTC before the shift is subtracted, so the shift is
            // applied in UTC.
            DateTime startTime = query.StartTime.ToUniversalTime() - TimeShift;
            DateTime endTime = query.EndTime.ToUniversalTime() - TimeShift;
            
            // We want that the dataSamples in the start of the first interval and the end of the last interval are inclusive so we can aggregate them into the first and last date
            if (UseAggregation())
            {
                // Rounds the start down and the end up to multiples of the period counted from
                // tick zero. With a 5-minute period, 10:07 to 10:12 becomes 10:05 to 10:15, and
                // bounds that are already aligned stay unchanged.
                var startMinutesReminder = startTime.Ticks % AggregationPeriod.Ticks;
                if (startMinutesReminder != 0)
                {
                    // we must subtract to only include the last result that exceed the startTime;
                    startTime = startTime.AddTicks(-startMinutesReminder);
                }
                var endMinutesReminder = endTime.Ticks % AggregationPeriod.Ticks;
                if (endMinutesReminder != 0)
                {
                    // we must add to only include the first result that precedes the endTime;
                    endTime = endTime.AddTicks(AggregationPeriod.Ticks - endMinutesReminder);
                }
            }

            // Asking for the previous and next values also returns the samples just outside the
            // window, alongside those inside it.
            return new TimeSeriesDataSamplesIntervalQuery(startTime,endTime, context.Time)
            {
                DataType = dataType,
                IncludeNextValue = true,
                IncludePreviousValue = true,
                IncludeTags = query.IncludeTags,
                Status = Status,
                TimeShift = TimeShift,
                IsSnapshotTime = context.IsSnapshotTime,
                IsIgnored = query.IsIgnored,
            };
        }

        /// <summary>
        /// Unlike the interval overload, this one neither applies TimeShift nor sets tag inclusion.
        /// </summary>
        internal TimeSeriesDataSampleInstantQuery ConvertToQuery(IDataSourceContext context, DataSourceInstantQuery query)
        {
            // A data type given on the query overrides the type configured on the data source.
            DataSamplesType dataType = query.DataSamplesType ?? this.DataSamplesType;
            return new TimeSeriesDataSampleInstantQuery(query.Time.ToUniversalTime()) { DataType = dataType, Status = Status, IsSnapshotQuery = context.IsSnapshotTime, IsIgnored = query.IsIgnored };
        }

        private List<DataSample<double>> ProcessDataSamples(DataSourceIntervalQuery query, List<DataSample<double>> dataSamples, Stopwatch stopwatch, TimeSeriesDataSamplesIntervalQuery timeSeriesQuery, ILogger<ScalarTimeSeriesDataSource> logger, ScalarTimeSeries timeSeries)
        {
            // Scale is compared with a tolerance and offset exactly. Missing samples are rebuilt
            // without a value change so they stay missing.
            if (Math.Abs(DataScale - 1) > DoubleComparisonTolerance || DataOffset != 0)
            {
                dataSamples = dataSamples.ConvertAll(ds => ds.IsMissing
                    ? new DataSampleBuilder<double>(ds).Build()
                    : new DataSampleBuilder<double>(ds).WithValue(ds.Value * DataScale + DataOffset).Build());
            }

            if (TimeShift != TimeSpan.Zero)
            {
                // Adds TimeShift back to each sample time, reversing the backward shift made in
                // ConvertToQuery.
                dataSamples = dataSamples.ConvertAll(ds => new DataSampleBuilder<double>(ds).WithTime(ds.Time + TimeShift).Build());
            }

            // Runs only when the caller enables it and there are more than 1000 samples.
            if (query.EnableDataSimplification && dataSamples.Count > DataSimplificationSampleCount)
            {
                // Restarting the shared stopwatch makes the logged duration cover the
                // simplification alone.
                stopwatch.Restart();
                var originalCount = dataSamples.Count;
                dataSamples = DataSampleHelper.SimplifyDataSample(timeSeriesQuery.StartTime, timeSeriesQuery.EndTime, dataSamples.ToArray(), DataSimplificationSampleCount, 0.1).ToList();
                stopwatch.Stop();
                logger.LogDebug(
                    "Signal simplification reduced from {OriginalCount} to {DataSamplesCount} for '{TimeSeriesFullName}' in {DurationMs} ms", originalCount, dataSamples.Count, timeSeries.GetFullName(), stopwatch.ElapsedMilliseconds);
            }

            return dataSamples;
        }

        private DataSamplesType GetDataSampleType(DataSourceQuery query)
        {
            return query.DataSamplesType ?? DataSamplesType;
        }

        private TimeSeriesInformation GetTimeSeriesInfo(IDataSourceContext context, ScalarTimeSeries timeSeries, IHierarchyService hierarchyService, ILogger logger)
        {
            // When no node is found, a warning is logged and Path, ParentName and
            // RelevantParentName stay null.
            var node = hierarchyService.GetNode(context.HierarchyName, this.TimeSeriesId);
            if (node == null && logger is not null)
            {
                logger.LogWarning($"The node with id {this.TimeSeriesId:B} was not found in the hierarchy '{context.HierarchyName}'.");
            }
            var timeSeriesInfo = new TimeSeriesInformation(timeSeries)
            {
                Path = node?.GetAncestors().FullName,
                ParentName = node?.Node?.Parent?.Name!,
                RelevantParentName = node?.Node?.RelevantParent?.Name!
            };

            // Thresholds are attached only for user-input sources; other sources return without
            // them.
            if (timeSeries.Source is not UserInputTimeSeriesSource userInputDatasource)
            {
                return timeSeriesInfo;
            }

            // Stays Empty unless at least one of the four limits is set.
            timeSeriesInfo.UserInputThresholds = UserInputThresholds.Empty;
            // If we have no thresholds, we use the Empty object to reduce response size
            if (userInputDatasource is { MaximumErrorValue: not null } or { MaximumWarningValue: not null } or { MinimumErrorValue: not null } or { MinimumWarningValue: not null })
            {
                timeSeriesInfo.UserInputThresholds = new UserInputThresholds
                {
                    MinimumErrorValue = userInputDatasource.MinimumErrorValue,
                    MinimumWarningValue = userInputDatasource.MinimumWarningValue,
                    MaximumWarningValue = userInputDatasource.MaximumWarningValue,
                    MaximumErrorValue = userInputDatasource.MaximumErrorValue,
                };
            }

            return timeSeriesInfo;
        }
        
        /// <summary>
        /// Searches the default data container over the range converted to UTC. The instant path
        /// passes the same time as both start and end.
        /// </summary>
        private async Task<DataSamplesComments> GetDataSamplesCommentsAsync(ScalarTimeSeries timeSeries, IDataSourceContext context, DateTime startTime, DateTime endTime, CancellationToken cancellationToken = default)
        {
            var commentManager = context.GetRequiredService<IDataSamplesCommentManager>();
            var container = await context.GetRequiredService<ITimeSeriesDataContainerManager>().GetDefaultAsync(cancellationToken);
            var criteria = new DataSamplesCommentCriteria(new IntervalTime(startTime.ToUniversalTime(), endTime.ToUniversalTime()));
            return await commentManager.FindAsync(container, timeSeries, criteria, cancellationToken);
        }
    }
}
