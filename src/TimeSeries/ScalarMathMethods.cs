/*
 * Turns a series of double samples into a derived series or a single number. AggregateDataSamples
 * either builds a running total of valid samples, or cuts the range from startDate into fixed
 * periods and emits one point per period, stamped at the period start. For WeightedMean and
 * Integral it calls the step-held Integral, directly or through WeightedMean, passing the full
 * list of present samples. The second Integral overload instead spreads each value over a window
 * of plus or minus a continuity threshold, and AggregateDataSamples does not call it. Missing
 * samples are dropped on entry everywhere, and the loops rely on samples being in time order.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

internal static class ScalarMathMethods
    {
        /// <summary>
        /// Methode de calcul de l'aggregation
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        public static IReadOnlyList<DataSample<double>> AggregateDataSamples(
          AggregationFunction aggregationFunction,
          TimeSpan aggregationPeriod,
          DataSample<double>[] data,
          DateTime startDate,
          DateTime endDate)
        {
            DateTime startPeriod = startDate;
            DateTime endPeriod = startPeriod;
            List<DataSample<double>> dataSampleList = new List<DataSample<double>>();
            // Missing samples are removed once here; both branches, and the per-period calls to
            // Integral and WeightedMean, work only on this list.
            List<DataSample<double>> presentSamples = data.Where(d => !d.IsMissing).ToList();
            if (aggregationFunction == AggregationFunction.IncrementalSum)
            {
                // IncrementalSum ignores aggregationPeriod and keeps only valid samples whose Time
                // lies in [startDate, endDate], both ends included.
                List<DataSample<double>> validSample = presentSamples.Where(d => d.IsValid && d.Time >= startDate && d.Time <= endDate).ToList();
                if (validSample.Count > 0 && (validSample.First().Time != startDate || validSample.First().Value.Equals(0.0)))
                {
                    // Anchors the running total at zero on startDate unless the first sample
                    // already falls there with a value, which then gives the first point.
                    dataSampleList.Add(DataSample.Create(startDate, 0.0));
                }

                double total = 0.0;
                foreach (DataSample<double> dataSample in validSample)
                {
                    // Zero values emit no point, so a run of zeros shows as a flat stretch; e.g.
                    // values 2, 0, 3 at t1, t2, t3 after startDate give points 0 at startDate, 2
                    // at t1 and 5 at t3.
                    if (!dataSample.Value.Equals(0.0))
                    {
                        total += dataSample.Value;
                        dataSampleList.Add(DataSample.Create(dataSample.Time, total));
                    }
                }
                // Closes the series at the last valid sample when that sample was zero and so
                // emitted nothing; e.g. values 2 then 0 end with a point carrying the total 2 at
                // the zero sample's time.
                if (dataSampleList.Count > 0 && validSample.Count > 0 && dataSampleList.Last().Time != validSample.Last().Time)
                {
                    dataSampleList.Add(DataSample.Create(validSample.Last().Time, total));
                }
            }
            else
            {
                // A zero or negative period would never advance startPeriod and the loop below
                // would not end, so it is rejected up front.
                if (aggregationPeriod <= TimeSpan.Zero)
                {
                    throw new NotSupportedException();
                }

                // startIndex is a forward-only cursor shared across periods, so each sample is
                // visited once; this relies on data being sorted by Time.
                int startIndex = 0;
                // The last period may run past endDate because endPeriod is not clamped; e.g.
                // startDate 00:00, endDate 01:00 and 25 minutes give periods at 00:00, 00:25 and
                // 00:50, the last one ending at 01:15.
                while (startPeriod < endDate)
                {
                    endPeriod = startPeriod + aggregationPeriod;
                    double? aggregatedValue;
                    // Stays null unless a branch below sets it, which yields a missing point for
                    // the period.
                    aggregatedValue = new double?();
                    while (startIndex < presentSamples.Count && presentSamples[startIndex].Time < startPeriod)
                    {
                        ++startIndex;
                    }

                    // Collects the samples in [startPeriod, endPeriod), start included and end
                    // excluded.
                    List<DataSample<double>> periodSamples = new List<DataSample<double>>();
                    while (startIndex < presentSamples.Count && presentSamples[startIndex].Time < endPeriod)
                    {
                        periodSamples.Add(presentSamples[startIndex]);
                        ++startIndex;
                    }

                    // WeightedMean and Integral need a value already held at the period start, so
                    // they run only when some present sample lies at or before startPeriod; they
                    // read the whole list, not just periodSamples, so a value from before the
                    // period carries into it.
                    if (presentSamples.Any(e => e.Time <= startPeriod) && (aggregationFunction == AggregationFunction.WeightedMean || aggregationFunction == AggregationFunction.Integral))
                    {
                        if (aggregationFunction == AggregationFunction.WeightedMean)
                        {
                            aggregatedValue = WeightedMean(startPeriod, endPeriod, presentSamples);
                        }
                        else if (aggregationFunction == AggregationFunction.Integral)
                        {
                            aggregatedValue = Integral(startPeriod, endPeriod, presentSamples);
                        }
                    }
                    else if (periodSamples.Count > 0)
                    {
                        switch (aggregationFunction)
                        {
                            // Reached for WeightedMean or Integral when no sample precedes the
                            // period start; the value is left null, so the period is reported
                            // missing even if it holds samples.
                            case AggregationFunction.WeightedMean:
                            case AggregationFunction.Integral:
                                break;
                            case AggregationFunction.Sum:
                                aggregatedValue = periodSamples.Sum(d => d.Value);
                                break;
                            case AggregationFunction.Avg:
                                aggregatedValue = periodSamples.Average(d => d.Value);
                                break;
                            case AggregationFunction.Min:
                                aggregatedValue = periodSamples.Min(d => d.Value);
                                break;
                            case AggregationFunction.Max:
                                aggregatedValue = periodSamples.Max(d => d.Value);
                                break;
                            // An unknown function throws only when the period has samples; an
                            // empty period emits a missing point instead.
                            default:
                                throw new NotSupportedException();
                        }
                    }

                    if (aggregatedValue.HasValue)
                    {
                        // Validity comes only from samples inside the period, so for WeightedMean
                        // and Integral a held value from before startPeriod does not mark the
                        // result invalid.
                        bool invalidDataSample = periodSamples.Any(e => e.IsInvalid());
                        dataSampleList.Add(DataSample.Create(startPeriod, aggregatedValue.Value).WithValidity(!invalidDataSample));
                    }
                    else
                    {
                        dataSampleList.Add(DataSample<double>.CreateMissing(startPeriod));
                    }

                    startPeriod = endPeriod;
                }
            }
            // IncrementalSum returns an empty list when no valid sample lies in range; the period
            // branch returns one point per period.
            return dataSampleList;
        }

        /// <summary>
        /// Calculates the product Timestamp x Density over a given time range, using the dataSamples as sample points of the density over the time series, between the requested period
        /// Each DataSample is held until the next one, the last one until the end of the period
        /// </summary>
        public static double? Integral(DateTime startTime, DateTime endTime, IEnumerable<DataSample<double>> dataSamples)
        {
            endTime.IsGreaterThan(startTime);
            var variableValues = dataSamples.Where(d => d.IsNotMissing()).ToList<DataSample<double>>();
            // No present samples, or none at or before startTime, gives null, since nothing
            // defines the value at the period start.
            if (variableValues.Count == 0)
                return null;
            {
                DataSample<double> heldSample = null;
                // The last sample at or before startTime seeds the held value; with the list in
                // time order, this is the value in force when the period opens.
                heldSample = variableValues.LastOrDefault(d => d.Time <= startTime);
                if (heldSample == null)
                    return null;
                double integral = 0.0;
                // Each sample in [startTime, endTime) closes the span held by the previous one;
                // the first span is clamped to begin at startTime, and a sample exactly at
                // startTime adds a zero-length span.
                foreach (DataSample<double> sample in variableValues.Where(d => d.Time >= startTime && d.Time < endTime))
                {
                    DateTime heldFrom = heldSample.Time;
                    if (heldFrom < startTime)
                        heldFrom = startTime;
                    TimeSpan heldDuration = sample.Time - heldFrom;
                    integral += heldDuration.TotalSeconds * heldSample.Value;
                    heldSample = sample;
                }
                TimeSpan periodDuration = endTime - startTime;
                if (heldSample.Time < endTime)
                {
                    TimeSpan lastHeldDuration = endTime - heldSample.Time;
                    // The cap applies when no sample fell in the period and the held one predates
                    // startTime; e.g. startTime 0 s, endTime 10 s, with 2 at -5 s and 3 at 4 s,
                    // gives 4×2 + 6×3 = 26.
                    if (lastHeldDuration > periodDuration)
                        lastHeldDuration = periodDuration;
                    integral += lastHeldDuration.TotalSeconds * heldSample.Value;
                }
                return integral;
            }
        }

        /// <summary>
        /// Calculates the product Timestamp x Density over a given time range, using the dataSamples as sample points of the density over the time series, between the requested period
        /// Each value is held on [time - continuityThreshold, time + continuityThreshold], cut at the neighbouring samples.
        ///
        /// Samples in the [startTime - continuityThreshold; endTime + continuityThreshold] range are taken into account when necessary to calculate the integral in the time range.
        /// </summary>
        /// <param name="continuityThreshold">Used assuming the data is continued on [time - continuityThreshold, time + continuityThreshold].</param>
        /// <param name="forceCompute">Will force the computation of the integral even if parts of [startTime; endTime] are missing. Default is true.</param>
        public static double? Integral(DateTime startTime, DateTime endTime, IEnumerable<DataSample<double>> dataSamples, TimeSpan continuityThreshold, ScalarMathMethodsIntegralOrder order = ScalarMathMethodsIntegralOrder.Rectangle, bool forceCompute = true)
        {
            endTime.IsGreaterThan(startTime);
            var variableValues = dataSamples.Where(d => d.IsNotMissing()).ToList();
            if (variableValues.Count == 0)
                return null;
            // A zero threshold gives every sample an empty window, so the result is 0, or null
            // when forceCompute is false.
            if (continuityThreshold == TimeSpan.Zero)
            {
                if (forceCompute)
                    return new double?(0.0);
                else
                    return null;
            }
            // Only samples whose window can reach [startTime, endTime] are walked; neighbours are
            // still looked up in the full list.
            var extendedVariableValues = variableValues.Where(e => e.Time >= startTime.Add(-continuityThreshold) && e.Time <= endTime.Add(continuityThreshold)).ToArray();
            double number = 0.0;
            foreach (DataSample<double> data in extendedVariableValues)
            {
                var continuityStart = data.Time.Add(-continuityThreshold);
                var continuityEnd = data.Time.Add(continuityThreshold);
                // previous and next are the closest samples within twice the threshold, the
                // distance at which two windows touch; samples farther away are treated as
                // unrelated.
                var previous = variableValues.LastOrDefault(e => e.Time >= continuityStart.Add(-continuityThreshold) && e.Time < data.Time);
                var next = variableValues.FirstOrDefault(e => e.Time > data.Time && e.Time <= continuityEnd.Add(continuityThreshold));
                // With forceCompute false, any sample whose window has no neighbour on one side
                // and ends inside the range leaves a gap, so the whole result becomes null.
                if (!forceCompute && ((previous == null && continuityStart > startTime) || (next == null && continuityEnd < endTime)))
                    return null;

                // The left half [t - threshold, t] counts only when no neighbour covers it: with
                // no previous sample, or in Rectangle mode when the previous window ends before t;
                // in Trapezis mode a previous sample's trapezoid already reaches t.
                if (previous == null || (previous.Time.Add(continuityThreshold) < data.Time && order == ScalarMathMethodsIntegralOrder.Rectangle))
                {
                    var relevantEnd = data.Time;
                    var relevantStart = continuityStart;
                    if (startTime > relevantStart)
                        relevantStart = startTime;
                    if (relevantEnd > endTime)
                        relevantEnd = endTime;
                    // Starts after the previous window, so the overlap is not counted twice.
                    if (previous != null && previous.Time.Add(continuityThreshold) > relevantStart)
                        relevantStart = previous.Time.Add(continuityThreshold);
                    TimeSpan continuityDuration = relevantEnd - relevantStart;
                    if (continuityDuration > TimeSpan.Zero)
                    {
                        number += continuityDuration.TotalSeconds * data.Value;
                    }
                }
                // The right half runs from t toward t + threshold, clipped to the range and
                // stopped at next; e.g. threshold 5 s, range 0 to 20 s, 1 at 0 s and 2 at 8 s give
                // in Rectangle 5×1 + 3×2 + 5×2 = 21, with 13 to 20 s left empty.
                if (continuityEnd >= startTime && data.Time < endTime)
                {
                    DateTime relevantEnd = continuityEnd;
                    DateTime relevantStart = data.Time;
                    double rectangleHeight = data.Value;
                    if (startTime > relevantStart)
                        relevantStart = startTime;
                    if (relevantEnd > endTime)
                        relevantEnd = endTime;
                    if (next != null)
                    {
                        if (next.Time < relevantEnd)
                            relevantEnd = next.Time;
                        // Trapezis bridges all the way to next, up to twice the threshold away, at
                        // the mean height; the same example gives 8×1.5 + 5×2 = 22.
                        if (order == ScalarMathMethodsIntegralOrder.Trapezis)
                        {
                            relevantEnd = next.Time < endTime ? next.Time : endTime;
                            // We use the mean of the two planned value
                            rectangleHeight = (next.Value + data.Value) / 2.0;
                        }
                    }
                    TimeSpan continuityDuration = relevantEnd - relevantStart;
                    if (continuityDuration >= TimeSpan.Zero)
                    {
                        number += continuityDuration.TotalSeconds * rectangleHeight;
                    }
                }
            }
            return number;
        }

        /// <summary>
        /// Calculates the mean value that the dataSample had over the entire period
        /// </summary>
        public static double? WeightedMean(DateTime startTime, DateTime endTime, IEnumerable<DataSample<double>> dataSamples)
        {
            endTime.IsGreaterThan(startTime);
            // Uses the step-held overload, so it shares its null cases: no sample at or before
            // startTime gives null.
            double? integral = Integral(startTime, endTime, dataSamples);
            if (integral.HasValue)
            {
                TimeSpan periodDuration = endTime - startTime;
                // Dividing the value-seconds integral by the period length in seconds gives the
                // mean; the Integral example above yields 26 / 10 = 2.6.
                return new double?(integral.Value / periodDuration.TotalSeconds);
            }
            return new double?();
        }
    }
