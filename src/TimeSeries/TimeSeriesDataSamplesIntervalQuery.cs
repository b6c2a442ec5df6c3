#nullable disable
using FendaVia.Em2s.TimeSeries;
using System;
using System.Runtime.Serialization;

namespace Lordetro.Em2s.Application.TimeSeries
{
    /// <summary>
    /// Query for accessing scalar time series data samples
    /// </summary>
    public class TimeSeriesDataSamplesIntervalQuery : ITimeSeriesDataSampleQuery
    {
        /// <summary>
        /// Defaults to observed final samples that are not ignored. Previous and next values are
        /// off.
        /// </summary>
        public TimeSeriesDataSamplesIntervalQuery()
        {
            DataType = DataSamplesType.Observed;
            Status = DataSampleStatusFilterType.Final;
            IsIgnored = false;
        }

        /// <summary>
        /// Start is included and end is excluded. ScalarTimeSeriesDataSource passes the context
        /// time as the application time.
        /// </summary>
        public TimeSeriesDataSamplesIntervalQuery(DateTime startTime, DateTime endTime, DateTime applicationTime)
           : this()
        {
            StartTime = startTime;
            EndTime = endTime;
            ApplicationTime = applicationTime;
        }

        /// <summary>
        /// Gets or sets the start time that define the query interval. The start time is included in the query interval.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time that define the query interval. The end time is excluded from the query interval.
        /// </summary>
        public DateTime EndTime { get; set; }


        /// <summary>
        /// Gets the application time of the data sample.
        /// </summary>
        [DataMember]
        public DateTime ApplicationTime { get; set; }


        /// <summary>
        /// Specify if this query is a snapshot query
        /// </summary>
        public bool IsSnapshotTime { get; set; }

        
        /// <summary>
        /// Gets or sets the type of data sample that has to be considered.
        /// </summary>
        [DataMember]
        public DataSamplesType DataType { get; set; }

        /// <summary>
        /// Indicates whether the data sample previous to
        /// <see cref="StartTime"/> should be included in the result,
        /// defaults to <see langword="false"/>
        /// </summary>
        public bool IncludePreviousValue { get; set; }

        /// <summary>
        /// Indicates whether the data sample next to
        /// <see cref="EndTime"/> should be included in the result,
        /// defaults to <see langword="false"/>
        /// </summary>
        public bool IncludeNextValue { get; set; }

        /// <summary>
        /// Defaults to false in the constructor, not null.
        /// </summary>
        public bool? IsIgnored { get; set; }

        /// <summary>
        /// Left null by the constructor.
        /// </summary>
        public bool? IsValid { get; set; }

        /// <summary>
        /// ScalarTimeSeriesDataSource sets this to its TimeShift after it has already moved
        /// StartTime and EndTime back by the same amount.
        /// </summary>
        public TimeSpan TimeShift { get; set; }

        public DataSampleStatusFilterType Status { get; set; }

        /// <summary>
        /// Indicates whether the DataSample instances returned should include their tags or not, this is false by default for better performance
        /// </summary>
        public bool IncludeTags { get; set; }
    }
}
