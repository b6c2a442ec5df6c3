/*
 * Pairs one formatted double sample with its time series information and comments, as returned for
 * an instant query.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

public class DoubleDataSampleInstant
{
    /// <summary>
    /// Without comments, an empty DataSamplesComments is used, so Comments is not null on this
    /// path.
    /// </summary>
    public DoubleDataSampleInstant(TimeSeriesInformation timeSeriesInformation, FormattedDataSample<double> dataSample)
        : this(timeSeriesInformation, dataSample, new DataSamplesComments())
    { }

    public DoubleDataSampleInstant(TimeSeriesInformation timeSeriesInformation, FormattedDataSample<double> dataSample, DataSamplesComments comments)
    {
        // Only the series information is checked; the sample and comments are stored as given.
        ValidationHelper.IsNotNull(timeSeriesInformation, nameof(timeSeriesInformation));

        TimeSeriesInformation = timeSeriesInformation;
        Data = dataSample;
        Comments = comments;
    }

    public TimeSeriesInformation TimeSeriesInformation { get; }
    
    public FormattedDataSample<double> Data { get; }
    
    public DataSamplesComments Comments { get; }
}
