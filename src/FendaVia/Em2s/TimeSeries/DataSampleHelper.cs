using LordetroSmartSolutions.Em2s.CodeAnalyzers.Annotations;

namespace FendaVia.Em2s.TimeSeries
{
    /// <summary>
    /// Some helper methods to work with <see cref="DataSample{TValue}"/>
    /// </summary>
    public static class DataSampleHelper
    {
        /// <summary>
        /// Create a valid raw <see cref="DataSample{TValue}" />.
        /// </summary>
        /// <typeparam name="TValue">Type of the sample value</typeparam>
        /// <param name="time">UTC date-time of the sample</param>
        /// <param name="value">Value</param>
        /// <param name="isValid">The sample is valid</param>
        /// <param name="quality">The quality</param>
        /// <returns>A valid <see cref="DataSample{TValue}" /></returns>
        public static DataSample<TValue> CreateRaw<TValue>(DateTime time, TValue value, bool isValid = true, DataSampleQuality quality = DataSampleQuality.None)
        {
            return CreateRawBuilder(time, value, isValid, quality);
        }

        /// <summary>
        /// Creates a raw builder from value.
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="time">The time.</param>
        /// <param name="value">The value.</param>
        /// <param name="isValid">if set to <c>true</c> [is valid].</param>
        /// <param name="quality">The quality.</param>
        /// <returns>A data sample builder.</returns>
        public static DataSampleBuilder<TValue> CreateRawBuilder<TValue>(DateTime time, TValue value, bool isValid = true, DataSampleQuality quality = DataSampleQuality.None)
        {
            return new DataSampleBuilder<TValue>(time, value)
            {
                IsValid = isValid, Status = DataSampleStatus.Raw, Quality = quality
            };
        }

        /// <summary>
        /// Create a missing raw <see cref="DataSample{TValue}" />.
        /// </summary>
        /// <typeparam name="TValue">Type of the sample value</typeparam>
        /// <param name="time">UTC date-time of the sample</param>
        /// <returns>A missing <see cref="DataSample{TValue}" /></returns>
        public static DataSample<TValue> CreateMissing<TValue>(DateTime time)
        {
            return DataSample<TValue>.CreateMissing(time);
        }

        /// <summary>
        /// Check that the all data sample are valid.
        /// </summary>
        /// <param name="dataSamples">The <see cref="DataSample" />s.</param>
        /// <returns>All <paramref name="dataSamples" /> are valid <c>true</c>; otherwise <c>false</c></returns>
        /// <seealso cref="DataSample.IsValid" />
        public static bool AllDataSamplesAreValid(this IEnumerable<DataSample> dataSamples)
        {
            ValidationHelper.IsNotNull(dataSamples, nameof(dataSamples));

            return AllDataSamplesAreValid(dataSamples.ToArray());
        }

        /// <summary>
        /// Check that the all data sample are valid.
        /// </summary>
        /// <param name="dataSamples">The <see cref="DataSample" />s.</param>
        /// <returns>All <paramref name="dataSamples" /> are valid <c>true</c>; otherwise <c>false</c></returns>
        /// <seealso cref="DataSample.IsValid" />
        public static bool AllDataSamplesAreValid(params DataSample[] dataSamples)
        {
            ValidationHelper.IsNotNull(dataSamples, nameof(dataSamples));

            // Null and missing samples never make the result false; only a present, non-missing
            // sample with IsValid false does. An empty array therefore returns true.
            if (!dataSamples.Any(s => s is not null && !s.IsMissing && !s.IsValid))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Computes the default data sample quality method of the specified data samples.
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="dataSamples">The data samples.</param>
        /// <returns>The computed quality.</returns>
        public static DataSampleQuality ComputeDefaultDataSampleQualityMethod<TValue>(this IReadOnlyCollection<DataSample<TValue>> dataSamples)
        {
            ValidationHelper.IsNotNull(dataSamples, nameof(dataSamples));

            return ComputeDefaultDataSampleQualityMethod(dataSamples.ToArray());
        }

        /// <summary>
        /// Computes the default data sample quality method of the specified data samples.
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="dataSamples">The data samples.</param>
        /// <returns>The computed quality.</returns>
        public static DataSampleQuality ComputeDefaultDataSampleQualityMethod<TValue>(params DataSample<TValue>[] dataSamples)
        {
            ValidationHelper.IsNotNull(dataSamples, nameof(dataSamples));

            // Null entries are removed before the quality method sees the list, so callers may
            // pass optional samples directly.
            return new DefaultDataSampleQualityMethod()
                .Compute(dataSamples.Where(d => d is not null).ToList());
        }

        /// <summary>
        /// Check if this dataSample is missing or not valid.
        /// </summary>
        /// <param name="dataSample">This <see cref="DataSample"/>.</param>
        /// <returns>This <paramref name="dataSample"/> is missing or is not valid <c>true</c>; otherwise <c>false</c></returns>
        /// <seealso cref="DataSample.IsValid" />
        /// <seealso cref="DataSample.IsMissing" />
        public static bool IsInvalidOrMissing(this DataSample dataSample)
        {
            // A null sample counts as missing: the null-conditional yields null, which is not
            // false, so the expression is true without touching IsValid.
            return dataSample?.IsMissing != false || !dataSample.IsValid;
        }

        /// <summary>
        /// Check if this dataSample is not missing.
        /// </summary>
        /// <param name="dataSample">This <see cref="DataSample"/>.</param>
        /// <returns>This <paramref name="dataSample"/> is not missing <c>true</c>; otherwise <c>false</c></returns>
        /// <seealso cref="DataSample.IsMissing" />
        public static bool IsNotMissing(this DataSample dataSample)
        {
            return dataSample != null && !dataSample.IsMissing;
        }

        /// <summary>
        /// Check if this dataSample is not missing and is valid.
        /// </summary>
        /// <param name="dataSample">This <see cref="DataSample"/>.</param>
        /// <returns>This <paramref name="dataSample"/> is not missing and is valid <c>true</c>; otherwise <c>false</c></returns>
        /// <seealso cref="DataSample.IsMissing" />
        /// <seealso cref="DataSample.IsValid" />
        public static bool IsValidAndNotMissing(this DataSample dataSample)
        {
            return dataSample != null && !dataSample.IsMissing && dataSample.IsValid;
        }

        /// <summary>
        /// Sets the estimated quality to this quality.
        /// </summary>
        /// <param name="quality">The quality.</param>
        /// <param name="estimated">set <c>true</c> if quality is estimated.</param>
        /// <returns>This quality with set estimated method.</returns>
        public static DataSampleQuality WithEstimated(this DataSampleQuality quality, bool estimated)
        {
            // With estimated false the input quality is returned unchanged; with true it is
            // replaced by Estimated regardless of its previous value.
            if (!estimated)
            {
                return quality;
            }

            return DataSampleQuality.Estimated;
        }

        /// <summary>
        /// Simplifies the specified data sample to a given count of data. The simplification is made to keep the min and max of time ranges corresponding to 1/(<paramref name="threshold"/> * 2) of total time
        /// </summary>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="dataSamples">The data samples.</param>
        /// <param name="threshold">The threshold.</param>
        /// <param name="deadBand">Bounded to refuse point</param>
        /// <returns>A list of <see cref="DataSample{T}"/> containing at most the number of points defined by <paramref name="threshold"/>.</returns>
        [ReturnsNonMissingDataSamples]
        public static DataSample<double>[] SimplifyDataSample(DateTime startTime, DateTime endTime, DataSample<double>[] dataSamples, int threshold = 1000, double deadBand = 0.1)
        {
            // Arrays shorter than the threshold are returned without their missing samples; only
            // larger arrays go through the filtering below.
            if (dataSamples.Length < threshold)
            {
                return dataSamples.Where(d => d.IsNotMissing()).ToArray();
            }

            var simplified = new List<DataSample<double>>();
            // Missing samples are dropped before thinning, so gaps in the input are not kept as
            // points in the result.
            var withoutMissingDatas = dataSamples.Where(d => d.IsNotMissing()).ToList();
            if (withoutMissingDatas.Count == 0)
            {
                return simplified.ToArray();
            }

            // time length
            var realTimeDelta = endTime - startTime;

            // make a line every time delta time range
            var timeStep = TimeSpan.FromSeconds(realTimeDelta.TotalSeconds / threshold);

            // add the first value and set it as the last point
            simplified.Add(withoutMissingDatas[0]);
            var lastSimplifiedDataSample = withoutMissingDatas[0];

            // max and min values of the time range
            DataSample<double> min = null;
            DataSample<double> max = null;

            // files all data on a line if the point is between the time range
            foreach (var sample in withoutMissingDatas.Skip(1))
            {
                // The time step is the whole range divided by threshold, e.g. a 10,000 second
                // range with threshold 1000 gives 10 seconds; a sample further than that from the
                // last kept point closes the current bucket.
                // A change of validity or status also closes the bucket, so the bad value is kept as a
                // point after the bucket's min and max, in time order. The last sample closes the
                // last bucket the same way.
                if (sample.Time - lastSimplifiedDataSample.Time > timeStep ||
                    lastSimplifiedDataSample.IsValid != sample.IsValid ||
                    lastSimplifiedDataSample.Status.Name != sample.Status.Name ||
                    sample == withoutMissingDatas[^1])
                {
                    // end of time range
                    if (min != null)
                    {
                        // add in order
                        if (max.Value < lastSimplifiedDataSample.Value)
                        {
                            // max is before in the time range and it has a lower value than the last simplified datasample
                            simplified.Add(min);
                        }
                        else if (min.Value > lastSimplifiedDataSample.Value)
                        {
                            // min is before in the time range and it has a value greater than the last simplified datasample
                            // add only the max
                            simplified.Add(max);
                        }
                        else
                        {
                            // the simplified points is between min and max
                            if (min.Time < max.Time)
                            {
                                simplified.Add(min);
                                simplified.Add(max);
                            }
                            else
                            {
                                simplified.Add(max);
                                // a time range holding a single sample has it as both min and max: added once
                                if (min != max)
                                {
                                    simplified.Add(min);
                                }
                            }
                        }

                        // resets min and max for the next time range
                        min = null;
                        max = null;
                    }

                    // add the current time range sample
                    simplified.Add(sample);
                    lastSimplifiedDataSample = sample;
                }
                else
                {
                    // Samples inside a bucket only update min and max; the first one seeds both so
                    // the comparisons below never see null.
                    if (min == null)
                    {
                        min = sample;
                        max = sample;
                    }
                    else
                    {
                        if (sample.Value > max.Value)
                        {
                            max = sample;
                        }

                        if (sample.Value < min.Value)
                        {
                            min = sample;
                        }
                    }
                }
            }

            // fill with the last point
            var lastOriginal = withoutMissingDatas[withoutMissingDatas.Count - 1];
            // The last non-missing sample is appended unless it was already kept, so the line
            // always reaches the end of the data.
            if (simplified.Last() != lastOriginal)
            {
                simplified.Add(lastOriginal);
            }

            return simplified.ToArray();
        }
    }
}
