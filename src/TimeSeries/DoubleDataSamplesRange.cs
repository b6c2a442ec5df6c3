/*
 * Holds the double samples of a time range with their series information and comments, and copies
 * the samples into an array.
 */
using System.Collections;
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

public class DoubleDataSamplesRange
{
    public DoubleDataSamplesRange(TimeSeriesInformation timeSeriesInformation, IEnumerable<FormattedDataSample<double>> dataSamples)
        : this(timeSeriesInformation, dataSamples, new DataSamplesComments())
    { }

    public DoubleDataSamplesRange(TimeSeriesInformation timeSeriesInformation, IEnumerable<FormattedDataSample<double>> dataSamples, DataSamplesComments comments)
    {
        ValidationHelper.IsNotNull(timeSeriesInformation, nameof(timeSeriesInformation));

        TimeSeriesInformation = timeSeriesInformation;
        // ToArray takes a snapshot, so later changes to the source sequence don't show; a null
        // sequence becomes an empty array, so Data is never null.
        Data = dataSamples?.ToArray() ?? Array.Empty<FormattedDataSample<double>>();
        Comments = comments;
    }

    public TimeSeriesInformation TimeSeriesInformation { get; }
    
    public FormattedDataSample<double>[] Data { get; }
    
    public DataSamplesComments Comments { get; }
}
