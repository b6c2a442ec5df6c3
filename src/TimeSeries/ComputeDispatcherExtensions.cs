/*
 * Convenience overloads that feed an IComputeDispatcher from a single series, from data sample
 * sets or from acquisition results. A session starter resolves the factory from the execution
 * context. Overloads that take samples derive the interval from the earliest and latest sample
 * time, and queue nothing for an empty sequence. The observed-and-forecast overload splits the
 * samples at the output forecast time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.TimeSeries;
using Microsoft.Extensions.Logging;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public static class ComputeDispatcherExtensions
    {
        /// <summary>
        /// Each call creates a new dispatcher with its own session, and the queued computes run
        /// only when the caller flushes or disposes it.
        /// </summary>
        public static IComputeDispatcher StartComputeSession(this IExecutionContext executionContext, ILogger logger, bool deleteExistingDataSamples = false, TimeSeriesDataContainer timeSeriesDataContainer = null)
        {
            return executionContext.GetService<IComputeDispatcherSessionFactory>().Create(logger, deleteExistingDataSamples, timeSeriesDataContainer);
        }

        public static void AppendObservedCompute<TValue>(this IComputeDispatcher computeDispatcher, IEnumerable<DataSample<TValue>> dataSamples, ITimeSeriesBase timeSeries)
        {
            // Empty input queues nothing. Otherwise, for example, samples at 09:00, 07:00 and
            // 08:00 queue 07:00–09:00. The sequence is enumerated up to three times.
            if (dataSamples.Count() > 0)
            {
                computeDispatcher.AppendObservedCompute(dataSamples.Min((DataSample<TValue> d) => d.Time), dataSamples.Max((DataSample<TValue> d) => d.Time), timeSeries);
            }
        }

        public static void AppendObservedCompute(this IComputeDispatcher computeDispatcher, DateTime startTime, DateTime endTime, ITimeSeriesBase timeSeries)
        {
            computeDispatcher.AppendObservedCompute(startTime, endTime, new ITimeSeriesBase[] { timeSeries });
        }

        public static void AppendObservedCompute(this IComputeDispatcher computeDispatcher, DataConnectorAcquisitionResults acquisitionResults)
        {
            ValidationHelper.IsNotNull(computeDispatcher, "computeDispatcher");
            ValidationHelper.IsNotNull(acquisitionResults, "acquisitionResults");
            // Each acquired series is queued from its first to its last sample time, and repeats
            // of one series are merged into a single span at Flush.
            foreach (DataConnectorAcquiredTimeSeries aqt in acquisitionResults.AcquiredTimeSeries)
            {
                AppendObservedCompute(computeDispatcher, aqt.FirstDataSampleTime, aqt.LastDataSampleTime, aqt.Instance);
            }
        }

        public static void AppendForecastCompute(this IComputeDispatcher computeDispatcher, DateTime startDate, DateTime endDate, DateTime outputForecastTime, ITimeSeriesBase timeSeries)
        {
            computeDispatcher.AppendForecastCompute(startDate, endDate, outputForecastTime, new ITimeSeriesBase[] { timeSeries });
        }

        public static void AppendForecastCompute<TValue>(this IComputeDispatcher computeDispatcher, IEnumerable<DataSample<TValue>> dataSamples, DateTime outputForecastTime, ITimeSeriesBase timeSeries)
        {
            if (dataSamples.Count() > 0)
            {
                computeDispatcher.AppendForecastCompute(dataSamples.Min((DataSample<TValue> d) => d.Time), dataSamples.Max((DataSample<TValue> d) => d.Time), outputForecastTime, timeSeries);
            }
        }

        /// <summary>
        /// Samples at or before outputForecastTime are treated as observed, and later ones as
        /// forecast. For example, samples from 08:00 to 14:00 with forecast time 12:00 queue
        /// observed 08:00–12:00 and forecast 12:00–14:00. Samples from 08:00 to 11:00 queue only
        /// observed data. Samples from 13:00 to 14:00 queue only a forecast, starting at 12:00
        /// rather than 13:00.
        /// </summary>
        public static void AppendObservedAndForecastCompute<TValue>(this IComputeDispatcher computeDispatcher, IEnumerable<DataSample<TValue>> dataSamples, DateTime outputForecastTime, ITimeSeriesBase timeSeries)
        {
            if (dataSamples.Count() <= 0)
            {
                return;
            }
            DateTime firstTime = dataSamples.Min((DataSample<TValue> d) => d.Time);
            DateTime lastTime = dataSamples.Max((DataSample<TValue> d) => d.Time);
            // This is skipped when every sample falls after the forecast time.
            if (firstTime <= outputForecastTime)
            {
                if (lastTime > outputForecastTime)
                {
                    // The observed span ends at the forecast time, which is also where the
                    // forecast span begins.
                    computeDispatcher.AppendObservedCompute(firstTime, outputForecastTime, timeSeries);
                }
                else
                {
                    computeDispatcher.AppendObservedCompute(firstTime, lastTime, timeSeries);
                }
            }
            if (lastTime > outputForecastTime)
            {
                computeDispatcher.AppendForecastCompute(outputForecastTime, lastTime, outputForecastTime, timeSeries);
            }
        }
    }
}
