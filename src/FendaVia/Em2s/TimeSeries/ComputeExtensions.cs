using System.Diagnostics.CodeAnalysis;

using Lordetro.Em2s.Application.BuildingBlocks;

namespace FendaVia.Em2s.TimeSeries
{
    /// <summary>
    /// Provide extension methods for the TimeSeries
    /// </summary>
    public static class ComputeExtensions
    {
        /// <summary>
        /// Register a re-compute method to this TimeSeries<paramref name="target"/> ,a fast enough Evaluation will then be available.
        /// In addition, if one of <paramref name="sources"/> is [null], the target can't be evaluated -> it's disabled.
        /// </summary>
        /// <param name="dependencies">This <see cref="ITimeSeriesDependencies"/> of this runtime</param>
        /// <param name="target">The <see cref="TimeSeriesBase{TValue}"/> to evaluate</param>
        /// <param name="sources">One or more <see cref="TimeSeriesBase{TValue}"/> on which the <paramref name="target"/> depends</param>
        public static void RegisterNonNullTimeSeriesOrDisable<TValue>([NotNull] this ITimeSeriesDependencies dependencies,
            [NotNull] TimeSeriesBase<TValue> target,
            [NotNull] params TimeSeriesBase<TValue>[] sources)
        {
            ValidationHelper.IsNotNull(dependencies, nameof(dependencies));
            ValidationHelper.IsNotNull(target, nameof(target));
            ValidationHelper.IsNotNull(sources, nameof(sources));

            // Null entries are dropped first, so a call with only some null sources still
            // registers the target against the rest; only when every source is null is the target
            // disabled.
            var validSources = sources.Where(s => s != null).ToArray();
            if (validSources.Length != 0)
            {
                dependencies.Register(target, validSources);
            }
            else
            {
                // Disabling instead of throwing lets a series with no configured inputs stay in
                // the configuration without being evaluated.
                target.IsDisabled = true;
            }
        }

        /// <summary>
        /// Register a re-compute method to this TimeSeries <paramref name="target"/>, a fast enough Evaluation will then be available
        /// </summary>
        /// <param name="dependencies">This <see cref="ITimeSeriesDependencies"/> of this runtime</param>
        /// <param name="target">The <see cref="TimeSeriesBase{TValue}"/> to evaluate</param>
        /// <param name="sources">One or more <see cref="TimeSeriesBase{TValue}"/> on which the <paramref name="target"/> depends</param>
        /// <remarks>All <paramref name="sources"/> <see cref="TimeSeriesBase{TValue}"/> are assumed to be initialized.</remarks>
        public static void RegisterNonNullTimeSeries<TValue>([NotNull] this ITimeSeriesDependencies dependencies,
            [NotNull] TimeSeriesBase<TValue> target,
            [NotNull] params TimeSeriesBase<TValue>[] sources)
        {
            ValidationHelper.IsNotNull(dependencies, nameof(dependencies));
            ValidationHelper.IsNotNull(target, nameof(target));
            ValidationHelper.IsNotNull(sources, nameof(sources));

            var validSources = sources.Where(s => s != null).ToArray();
            // Unlike the OrDisable variant, an all-null source list is a configuration error here
            // and stops the caller with a localized message naming the target.
            if (validSources.Length == 0)
            {
                throw new InvalidOperationException(Em2sExtensionsUIResources.AtLeastOneOfReferenceMustBeConfigured0.FormatCurrentCulture(target.Name));
            }

            dependencies.Register(target, validSources);
        }

        /// <summary>
        /// Assign the specified <paramref name="computeMethod"/> to an automatically created scalar time series reference
        /// instance if it is not already assigned.
        /// </summary>
        /// <param name="timeSeriesReference">The time series reference to update.</param>
        /// <param name="name">The name of the time series to create (if not defined).</param>
        /// <param name="computeMethod">The compute method.</param>
        public static void AssignComputeMethodIfNotConfigured([NotNull] this EntityReference<ScalarTimeSeries> timeSeriesReference, string name, [NotNull] ComputeMethodBase<double> computeMethod)
        {
            ValidationHelper.IsNotNull(timeSeriesReference, nameof(timeSeriesReference));
            ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
            ValidationHelper.IsNotNull(computeMethod, nameof(computeMethod));

            if (timeSeriesReference.Instance == null)
            {
                timeSeriesReference.Instance = new ScalarTimeSeries()
                {
                    Name = name
                };
            }

            var timeSeries = timeSeriesReference.Instance;
            // A compute method is only assigned when the series has no source, no compute method
            // and no coded compute method, so anything the user already configured is never
            // overwritten.
            if (timeSeries.Source == null && timeSeries.ComputeMethod == null && !timeSeries.IsCodedComputeMethod)
            {
                timeSeries.ComputeMethod = computeMethod;
            }
        }

        /// <summary>
        /// Gets the data sample for a specified time series and instant.
        /// </summary>
        /// <typeparam name="TValue">The type of the sample value.</typeparam>
        /// <param name="inputs">The inputs.</param>
        /// <param name="timeSeries">The time series.</param>
        /// <param name="time">The time.</param>
        /// <returns>The data sample or <c>null</c> if specified timeSeries is <c>null</c>, sample does not exist or sample has missing value.</returns>
        public static DataSample<TValue>? GetNonMissingOrNull<TValue>([NotNull] this TimeSeriesInputsDataSamples inputs, TimeSeriesBase<TValue> timeSeries, DateTime time)
        {
            ValidationHelper.IsNotNull(inputs, nameof(inputs));

            // A default time (DateTime.MinValue) is treated like an absent series and yields null
            // without querying the inputs.
            if (timeSeries == null || time == default)
            {
                return null;
            }

            var sample = inputs.Get(timeSeries, time);
            // Samples that exist but are marked missing are reported as null, so callers only need
            // one null check.
            if (sample == null || !sample.IsNotMissing())
            {
                return null;
            }

            return sample;
        }
    }
}
