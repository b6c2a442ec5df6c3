/*
 * Wraps a double data sample for reports and adds an original value, a validity status and a
 * comment. Sample properties are all forwarded to the wrapped instance. Implicit conversions build
 * the wrapper from a sample or builder, deriving its validity status, and unwrap it back to the
 * inner sample.
 */
using System;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Reporting
{
    public class ReportTimeSeriesDataSample : IDataSample<double>
    {
        private readonly DataSample<double> innerSample;

        public ReportTimeSeriesDataSample(DateTime time, double value)
        {
            this.innerSample = DataSample.Create(time, value);
            // This constructor sets no validity status, so it keeps the enum's default value.
            this.OriginalValue = value;
        }

        public ReportTimeSeriesDataSample(DataSample<double> sample, Web.API.Abstractions.TimeSeries.DataSampleValidityStatus validityStatus)
        {
            ValidationHelper.IsNotNull(sample, nameof(sample));
            this.innerSample = sample;

            // For a missing sample the original value is left null instead of copying the sample's
            // Value.
            if (!sample.IsMissing)
            {
                this.OriginalValue = sample.Value;
            }

            this.ValidityStatus = validityStatus;
        }

        public double? OriginalValue { get; init; }

        public Web.API.Abstractions.TimeSeries.DataSampleValidityStatus ValidityStatus { get; init; }
        
        public string? Comment { get; init; }

        /// <inheritdoc />
        public DateTime UpdatedTime => this.innerSample.UpdatedTime;

        /// <inheritdoc />
        public DateTime Time => this.innerSample.Time;

        /// <inheritdoc />
        public DataSampleStatus Status => this.innerSample.Status;

        /// <inheritdoc />
        public bool IsMissing => this.innerSample.IsMissing;

        /// <inheritdoc />
        public bool IsIgnored => this.innerSample.IsIgnored;

        /// <inheritdoc />
        public bool IsValid => this.innerSample.IsValid;

        /// <inheritdoc />
        public DataSampleQuality Quality => this.innerSample.Quality;

        /// <inheritdoc />
        public DataSampleTagCollection Tags => this.innerSample.Tags;

        public double Value => this.innerSample.Value;

        /// <summary>
        /// The builder is built first, and the resulting sample supplies both the wrapped data and
        /// its derived validity status.
        /// </summary>
        public static implicit operator ReportTimeSeriesDataSample(DataSampleBuilder<double> sample)
        {
            var tmp = sample.Build();
            return new ReportTimeSeriesDataSample(tmp, tmp.GetValidityStatus());
        }

        public static implicit operator ReportTimeSeriesDataSample(DataSample<double> sample)
        {
            return new ReportTimeSeriesDataSample(sample, sample.GetValidityStatus());
        }

        /// <summary>
        /// Unwrapping returns only the inner sample, so OriginalValue, ValidityStatus and Comment
        /// are dropped in the conversion.
        /// </summary>
        public static implicit operator DataSample<double>(ReportTimeSeriesDataSample sample)
        {
            return sample.innerSample;
        }
    }
}
