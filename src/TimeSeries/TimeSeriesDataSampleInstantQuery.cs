#nullable disable
using FendaVia.Em2s.TimeSeries;
using System;
using System.Runtime.Serialization;

namespace Lordetro.Em2s.Application.TimeSeries
{
    /// <summary>
    /// Query for one sample at a single time. It defaults to observed final samples that are not
    /// ignored.
    /// </summary>
    public class TimeSeriesDataSampleInstantQuery : ITimeSeriesDataSampleQuery
    {
        public TimeSeriesDataSampleInstantQuery(DateTime time)
        {
            Time= time;
            DataType= DataSamplesType.Observed;
            Status= DataSampleStatusFilterType.Final;
            IsIgnored= false;
        }

        /// <summary>
        /// Gets or sets the time of the data sample.
        /// </summary>
        public DateTime Time { get; set; }


        /// <summary>
        /// Specify if this query is a snapshot query
        /// </summary>
        public bool IsSnapshotQuery { get; set; }

        [DataMember]
        public DataSamplesType DataType { get; set; }

        /// <summary>
        /// Defaults to false in the constructor, not null.
        /// </summary>
        public bool? IsIgnored { get; set; }

        /// <summary>
        /// Left null by the constructor.
        /// </summary>
        public bool? IsValid { get; set; }

        public DataSampleStatusFilterType Status { get; set; }
    }
}
