/*
 * Internal query shape: sample type, nullable ignored and valid flags, and a status filter.
 */
namespace Lordetro.Em2s.Application.TimeSeries;

internal interface ITimeSeriesDataSampleQuery
{
    DataSamplesType DataType { get; }
    bool? IsIgnored { get; }
    bool? IsValid { get; }
    DataSampleStatusFilterType Status { get; }
}
