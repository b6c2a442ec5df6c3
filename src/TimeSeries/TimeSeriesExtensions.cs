/*
 * Adds extension methods that answer interval and instant data-sample queries against a time
 * series by choosing an observed, raw, forecast or blended "best" source. The public interval
 * method dispatches on the query's data type and then, unless the status filter is Final, narrows
 * the results to one sample status, also drawing on each sample's per-status records. Observed
 * reads can be padded with an extra sample looked up at the start time and one after the end time.
 * Forecast reads first find a forecast at or before a reference time through widening search
 * windows, and best reads stitch observations and successive forecasts together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.ForecastData;
using Force.DeepCloner;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public static class TimeSeriesExtensions
    {
        /// <summary>
        /// Returns the samples for the interval. The status post-filter below runs after the source
        /// is chosen, so it applies to observed, forecast and best results alike; a data type
        /// outside the four cases throws NotSupportedException.
        /// </summary>
        public static async Task<DataSample<T>[]> GetDataSamplesAsync<T>(this TimeSeriesBase<T> timeSeries, TimeSeriesDataSamplesIntervalQuery query, CancellationToken cancellationToken = default)
        {
            DataSample<T>[] results;
            switch (query.DataType)
            {
                case DataSamplesType.Observed:
                    results = await GetObservedDataSamplesAsync(timeSeries, query, cancellationToken);
                    break;
                case DataSamplesType.Forecast:
                    results = await GetForecastDataSamplesAsync(timeSeries, query, cancellationToken);
                    break;
                case DataSamplesType.Best:
                    results = await GetBestDataSamplesAsync(timeSeries, query, cancellationToken);
                    break;
                case DataSamplesType.Raw:
                    // Writing Raw into the caller's query makes the observed read drop the
                    // ignored-flag filter and also makes the status filter below keep only Raw
                    // samples.
                    query.Status = DataSampleStatusFilterType.Raw;
                    results = await GetObservedDataSamplesAsync(timeSeries, query, cancellationToken);
                    break;
                default:
                    throw new NotSupportedException();
            }

            // Final means no status narrowing; any other filter value must map to a
            // DataSampleStatus, or the switch throws InvalidOperationException.
            if (query.Status != DataSampleStatusFilterType.Final)
            {
                var convertedStatus = query.Status switch
                {
                    DataSampleStatusFilterType.Raw => DataSampleStatus.Raw,
                    DataSampleStatusFilterType.Estimated => DataSampleStatus.Estimated,
                    DataSampleStatusFilterType.Reconstructed => DataSampleStatus.Reconstructed,
                    DataSampleStatusFilterType.User => DataSampleStatus.User,
                    _ => throw new InvalidOperationException()
                };

                var list = results.Where(e => e.Status == convertedStatus).ToList();
                // A sample whose current status differs can still carry a record for the requested
                // status, and that record is built into a separate sample, so one time can yield
                // two samples when both its status and a record match.
                var subList = results.Where(e => e.RecordByStatus.Contains(convertedStatus)).Select(sample => sample.RecordByStatus[convertedStatus].Builder.Build());
                list.AddRange(subList);

                // Appending the record-built samples breaks time order, so the combined list is
                // sorted again.
                results = list.OrderBy(ds => ds.Time).ToArray();
            }

            return results;
        }

        public static Task<DataSample<T>> GetDataSampleAsync<T>(this TimeSeriesBase<T> timeSeries, TimeSeriesDataSampleInstantQuery query, CancellationToken cancellationToken = default)
        {
            switch (query.DataType)
            {
                case DataSamplesType.Observed:
                    return GetObservedDataSampleAsync(timeSeries, query, cancellationToken);
                case DataSamplesType.Raw:
                    // Mutates the caller's query, so ComputeFinalIsIgnoredCriteria then stops
                    // filtering on the ignored flag.
                    query.Status = DataSampleStatusFilterType.Raw;
                    return GetObservedDataSampleAsync(timeSeries, query, cancellationToken);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The requested instant doubles as the snapshot time when IsSnapshotQuery is set, and
        /// per-status records are always requested.
        /// </summary>
        private static async Task<DataSample<T>> GetObservedDataSampleAsync<T>(TimeSeriesBase<T> timeSeries, TimeSeriesDataSampleInstantQuery query, CancellationToken cancellationToken)
        {
            return await timeSeries.GetDataSampleAsync(
                new InstantTimeSeriesQuery(query.Time)
                {
                    IsIgnored = ComputeFinalIsIgnoredCriteria(query),
                    IsValid = query.IsValid,
                    IncludeRecordByStatus = true,
                    SnapshotTime = query.IsSnapshotQuery ? query.Time : null
                },
                cancellationToken);
        }

        private static async Task<DataSample<T>[]> GetObservedDataSamplesAsync<T>(TimeSeriesBase<T> timeSeries, TimeSeriesDataSamplesIntervalQuery query, CancellationToken cancellationToken)
        {
            // Kept true so the status post-filter in GetDataSamplesAsync can read RecordByStatus;
            // it is passed on to the boundary lookups so padding samples carry the same records.
            var includeRecordByStatus = true;

            var result = await timeSeries.GetDataSamplesAsync(
                new IntervalTimeSeriesQuery(query.StartTime, query.EndTime)
                {
                    IsIgnored = ComputeFinalIsIgnoredCriteria(query),
                    IsValid = query.IsValid,
                    IncludeRecordByStatus = includeRecordByStatus,
                    IncludeTags = query.IncludeTags,
                    SnapshotTime = query.IsSnapshotTime ? query.ApplicationTime : null
                },
                cancellationToken);

            var results = result.ToList();
            // The previous value is fetched only when no sample sits exactly at or before
            // StartTime. For example, with StartTime 10:00 and a first sample at 10:15, an extra
            // lookup at 10:00 runs and its result goes to index 0.
            if (query.IncludePreviousValue)
            {
                if (results.Count == 0 || results[0].Time > query.StartTime)
                {
                    await GetPreviousData(timeSeries, query, includeRecordByStatus, results, cancellationToken);
                }
            }

            if (query.IncludeNextValue)
            {
                // Symmetric to the previous value: the lookup is skipped when the last sample
                // already sits at or after EndTime.
                if (results.Count == 0 || results.Last().Time < query.EndTime)
                {
                    await GetNextData(timeSeries, query, includeRecordByStatus, results, cancellationToken);
                }
            }

            return results.ToArray();
        }

        private static async Task GetNextData<T>(TimeSeriesBase<T> timeSeries, TimeSeriesDataSamplesIntervalQuery query, bool includeRecordByStatus, List<DataSample<T>> results,
            CancellationToken cancellationToken)
        {
            // Differs from the previous-value lookup in setting AfterTime at EndTime; a null or
            // missing result leaves the list unchanged.
            var nextResult = await timeSeries.GetDataSampleAsync(
                new InstantTimeSeriesQuery(query.EndTime)
                {
                    IsIgnored = ComputeFinalIsIgnoredCriteria(query),
                    IsValid = query.IsValid,
                    IncludeRecordByStatus = includeRecordByStatus,
                    AfterTime = true,
                    SnapshotTime = query.IsSnapshotTime ? query.ApplicationTime : null
                },
                cancellationToken);

            if (nextResult is not null && !nextResult.IsMissing)
            {
                results.Add(nextResult);
            }
        }

        private static async Task GetPreviousData<T>(TimeSeriesBase<T> timeSeries, TimeSeriesDataSamplesIntervalQuery query, bool includeRecordByStatus, List<DataSample<T>> results,
            CancellationToken cancellationToken)
        {
            // Instant lookup at StartTime without AfterTime; the result is inserted at the front
            // only if it is not missing, which keeps the list in time order.
            var previousResult = await timeSeries.GetDataSampleAsync(
                new InstantTimeSeriesQuery(query.StartTime)
                {
                    IsIgnored = ComputeFinalIsIgnoredCriteria(query),
                    IsValid = query.IsValid,
                    IncludeRecordByStatus = includeRecordByStatus,
                    SnapshotTime = query.IsSnapshotTime ? query.ApplicationTime : null
                },
                cancellationToken);
            if (previousResult.IsNotMissing())
            {
                results.Insert(0, previousResult);
            }
        }

        /// <summary>
        /// Uses the forecast found at or before the application time; when the widening search
        /// finds none, an empty array is returned.
        /// </summary>
        private static async Task<DataSample<T>[]> GetForecastDataSamplesAsync<T>(TimeSeriesBase<T> timeSeries, TimeSeriesDataSamplesIntervalQuery query, CancellationToken cancellationToken)
        {
            var forecast = await GetLastForecastAsync(timeSeries, query.ApplicationTime, cancellationToken);
            return forecast is not null ? await GetDataOfForecastTimeAsync(timeSeries, forecast.Time, query, cancellationToken) : Array.Empty<DataSample<T>>();
        }

        /// <summary>
        /// Returns observations alone if they reach EndTime, observations plus one forecast if they
        /// are recent enough, and otherwise forecasts stitched back from EndTime.
        /// </summary>
        private static async Task<DataSample<T>[]> GetBestDataSamplesAsync<T>(TimeSeriesBase<T> timeSeries, TimeSeriesDataSamplesIntervalQuery query, CancellationToken cancellationToken)
        {
            var observedValues = await GetObservedDataSamplesAsync(timeSeries, query, cancellationToken);
            if (observedValues.Length > 0 && observedValues.Last().Time >= query.EndTime)
            {
                return observedValues;
            }

            // The recency limit reaches back twice the interval length before StartTime. For
            // example, StartTime 10:00 and EndTime 12:00 give a 4 hour offset and a limit of
            // 06:00.
            var observedOffset = TimeSpan.FromSeconds((query.EndTime - query.StartTime).TotalSeconds * 2);
            var observationVsForecastLimit = query.StartTime - observedOffset;
            if (observedValues.Length > 0 && observedValues.Last().Time >= observationVsForecastLimit)
            {
                var results = observedValues.ToList();
                var lastObservedTime = observedValues.Last().Time;
                // The forecast is searched at or before the last observation, and only its values
                // after that observation are appended, so the two sources never overlap in time.
                var forecast = await GetLastForecastAsync(timeSeries, lastObservedTime, cancellationToken);
                if (forecast is not null)
                {
                    var forecastedValues = await GetDataOfForecastTimeAsync(timeSeries, forecast.Time, query, cancellationToken);
                    results.AddRange(forecastedValues.Where(d => d.Time > lastObservedTime));
                }

                return results.ToArray();
            }

            var data = new List<DataSample<T>>();
            await QueryForecastTimes(timeSeries, query, observationVsForecastLimit, data, cancellationToken);

            // If no forecast gave any value, whatever observations exist are returned instead.
            if (data.Count == 0)
            {
                data.AddRange(observedValues);
            }

            return data.OrderBy(d => d.Time).ToArray();
        }

        private static async Task QueryForecastTimes<T>(TimeSeriesBase<T> timeSeries, TimeSeriesDataSamplesIntervalQuery query, DateTime startLimit, List<DataSample<T>> data,
            CancellationToken cancellationToken)
        {
            // Only forecasts whose times fall between startLimit and EndTime are candidates; their
            // values are fetched one time at a time below.
            var forecasts = (await timeSeries.GetForecastsAsync(new ForecastIntervalQuery(startLimit, query.EndTime), cancellationToken).ConfigureAwait(true)).Select(f => f.Time).ToList();

            var queryEndTime = query.EndTime;
            // Newest forecasts are used first, and each older one only fills the span before the
            // earliest value already taken.
            foreach (var forecastTime in forecasts.OrderByDescending(d => d))
            {
                // Each pass works on a deep copy, so narrowing EndTime never changes the caller's
                // query.
                var q = query.DeepClone();
                q.EndTime = queryEndTime;
                var forecastValues = await GetDataOfForecastTimeAsync(timeSeries, forecastTime, q, cancellationToken);
                if (forecastValues.Length > 0)
                {
                    var min = forecastValues.Min(d => d.Time).AddSeconds(-1.0);
                    data.AddRange(forecastValues.Where(d => d.Time <= queryEndTime));
                    // The cutoff moves to one second before this forecast's earliest value. For
                    // example, a cutoff of 12:00 and values starting at 09:00 give 08:59:59 for
                    // the next, older forecast. A forecast returning nothing leaves the cutoff
                    // unchanged.
                    queryEndTime = min < queryEndTime ? min : queryEndTime;
                    // Stops once the cutoff falls before StartTime, because the whole interval is
                    // then covered.
                    if (queryEndTime < query.StartTime)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Searches back from forecastTime in windows from 1 hour up to 3650 days, at most ten
        /// queries, and returns the last entry of the first non-empty result, or null if every
        /// window is empty.
        /// </summary>
        private static async Task<Forecast> GetLastForecastAsync<T>(TimeSeriesBase<T> timeSeries, DateTime forecastTime, CancellationToken cancellationToken)
        {
            foreach (var seekDeltaTime in new[]
                     {
                         TimeSpan.FromHours(1.0), TimeSpan.FromHours(4.0), TimeSpan.FromHours(12.0), TimeSpan.FromDays(1.0), TimeSpan.FromDays(7.0), TimeSpan.FromDays(30.0), TimeSpan.FromDays(90.0),
                         TimeSpan.FromDays(180.0), TimeSpan.FromDays(365.0), TimeSpan.FromDays(3650.0)
                     })
            {
                var forecasts = await timeSeries.GetForecastsAsync(new ForecastIntervalQuery(forecastTime - seekDeltaTime, forecastTime), cancellationToken);
                if (forecasts.Count > 0)
                {
                    return forecasts[^1];
                }
            }

            return null;
        }

        private static async Task<DataSample<T>[]> GetDataOfForecastTimeAsync<T>(TimeSeriesBase<T> timeSeries, DateTime forecastTime, TimeSeriesDataSamplesIntervalQuery query,
            CancellationToken cancellationToken)
        {
            var forecastResult = await timeSeries.GetForecastDataSamplesAsync(
                new TimeSeriesForecastDataIntervalQuery(
                    forecastTime,
                    new IntervalTimeSeriesQuery(query.StartTime, query.EndTime)
                    {
                        IsIgnored = ComputeFinalIsIgnoredCriteria(query),
                        IsValid = query.IsValid,
                        IncludeRecordByStatus = query.Status != DataSampleStatusFilterType.Final,
                        IncludeTags = query.IncludeTags
                    }),
                cancellationToken);
            // A null response becomes an empty array rather than propagating null.
            if (forecastResult is null)
            {
                return Array.Empty<DataSample<T>>();
            }

            return forecastResult.ConvertToForecastDataSample();
        }

        private static DataSampleWithForecast<TValue>[] ConvertToForecastDataSample<TValue>(this ForecastDataSamples<TValue> forecastResult)
        {
            // Missing samples are dropped, and each remaining one is wrapped with the forecast it
            // came from.
            return forecastResult.DataSamples.Where(ds => !ds.IsMissing).Select(ds => new DataSampleWithForecast<TValue>(forecastResult.Forecast, ds)).ToArray();
        }

        /// <summary>
        /// Raw queries pass null so that ignored samples are not filtered out; any other status
        /// passes the query's IsIgnored through unchanged.
        /// </summary>
        private static bool? ComputeFinalIsIgnoredCriteria(ITimeSeriesDataSampleQuery query) => query.Status == DataSampleStatusFilterType.Raw ? null : query.IsIgnored;
    }
}
