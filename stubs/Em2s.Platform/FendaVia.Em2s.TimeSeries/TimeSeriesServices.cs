// Stand-in for platform services around time series (sample formatting, operator comments, data
// containers), with small in-memory implementations. Only what this project calls.
using System.Collections.ObjectModel;
using System.Globalization;

namespace FendaVia.Em2s.TimeSeries;

/// <summary>Formats samples for display.</summary>
public interface IFormattedDataSampleConverter
{
    FormattedDataSample<double> GetFormattedDataSample(ScalarTimeSeries timeSeries, DataSample<double> dataSample);
}

/// <summary>
/// Formats a value with the decimal places of the series' quantity (2 without one) in the current
/// culture, followed by the symbol the quantity shows.
/// </summary>
public class DefaultFormattedDataSampleConverter : IFormattedDataSampleConverter
{
    public FormattedDataSample<double> GetFormattedDataSample(ScalarTimeSeries timeSeries, DataSample<double> dataSample)
    {
        ValidationHelper.IsNotNull(timeSeries, nameof(timeSeries));
        if (dataSample == null)
        {
            return null;
        }

        if (dataSample.IsMissing)
        {
            return new FormattedDataSample<double>(dataSample, null);
        }

        var decimals = timeSeries.Quantity?.DisplayConfiguration?.DecimalPlaces ?? 2;
        var text = dataSample.Value.ToString("F" + decimals, CultureInfo.CurrentCulture);
        var symbol = timeSeries.Quantity?.DisplayedSymbol;
        return new FormattedDataSample<double>(dataSample, string.IsNullOrEmpty(symbol) ? text : $"{text} {symbol}");
    }
}

/// <summary>A comment an operator wrote on the samples of a time series at a time.</summary>
public class DataSampleComment
{
    public DataSampleComment(DateTime time, string message)
    {
        Time = time;
        Message = message;
    }

    public DateTime Time { get; }

    public string Message { get; }
}

/// <summary>Comments on samples.</summary>
public class DataSamplesComments : Collection<DataSampleComment>
{
    public DataSamplesComments()
    {
    }

    public DataSamplesComments(IList<DataSampleComment> comments) : base(comments)
    {
    }
}

/// <summary>Which comments to find: those written within <see cref="IntervalTime"/>, both ends included.</summary>
public class DataSamplesCommentCriteria
{
    public DataSamplesCommentCriteria(IntervalTime intervalTime)
    {
        ValidationHelper.IsNotNull(intervalTime, nameof(intervalTime));
        IntervalTime = intervalTime;
    }

    public IntervalTime IntervalTime { get; }
}

/// <summary>Reads the comments on samples.</summary>
public interface IDataSamplesCommentManager
{
    Task<DataSamplesComments> FindAsync(TimeSeriesDataContainer container, TimeSeriesBase timeSeries, DataSamplesCommentCriteria criteria,
        CancellationToken cancellationToken = default);
}

/// <summary>Holds the comments added to it, by time series.</summary>
public class InMemoryDataSamplesCommentManager : IDataSamplesCommentManager
{
    private readonly List<(Guid TimeSeriesId, DataSampleComment Comment)> comments = new();

    public void Add(TimeSeriesBase timeSeries, DataSampleComment comment)
    {
        ValidationHelper.IsNotNull(timeSeries, nameof(timeSeries));
        ValidationHelper.IsNotNull(comment, nameof(comment));
        lock (comments)
        {
            comments.Add((timeSeries.Id, comment));
        }
    }

    public Task<DataSamplesComments> FindAsync(TimeSeriesDataContainer container, TimeSeriesBase timeSeries, DataSamplesCommentCriteria criteria,
        CancellationToken cancellationToken = default)
    {
        ValidationHelper.IsNotNull(timeSeries, nameof(timeSeries));
        ValidationHelper.IsNotNull(criteria, nameof(criteria));
        lock (comments)
        {
            return Task.FromResult(new DataSamplesComments(comments
                .Where(c => c.TimeSeriesId == timeSeries.Id
                            && c.Comment.Time >= criteria.IntervalTime.Start
                            && c.Comment.Time <= criteria.IntervalTime.End)
                .Select(c => c.Comment)
                .OrderBy(c => c.Time)
                .ToList()));
        }
    }
}

/// <summary>Gives the containers samples are stored in.</summary>
public interface ITimeSeriesDataContainerManager
{
    Task<TimeSeriesDataContainer> GetDefaultAsync(CancellationToken cancellationToken = default);
}

/// <summary>Has a single container, named "Default".</summary>
public class InMemoryTimeSeriesDataContainerManager : ITimeSeriesDataContainerManager
{
    private readonly TimeSeriesDataContainer defaultContainer = new("Default");

    public Task<TimeSeriesDataContainer> GetDefaultAsync(CancellationToken cancellationToken = default) =>
        Task.FromResult(defaultContainer);
}
