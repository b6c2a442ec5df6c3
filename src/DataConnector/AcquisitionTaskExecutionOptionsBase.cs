namespace Lordetro.Em2s.Application.DataConnector;

using System;
using System.Linq;
using System.Threading;
using FendaVia.Em2s;

/// <summary>
/// Base class for acquisition task execution options.
/// </summary>
internal abstract class AcquisitionTaskExecutionOptionsBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AcquisitionTaskExecutionOptionsBase"/> class.
    /// </summary>
    /// <param name="options"> The acquisition options.</param>
    protected AcquisitionTaskExecutionOptionsBase(DataConnectorAcquisitionOptions options)
    {
        // Values are copied once at construction, so later changes to the options object's
        // properties are not seen here.
        this.Progress = options.Progress;
        this.CancellationToken = options.CancellationToken;
        this.DeletePreviousDataSamples = options.DeletePreviousDataSamples;
    }

    /// <summary>
    /// Gets the progress reporting mechanism.
    /// </summary>
    public IProgress Progress { get; }

    /// <summary>
    /// Gets the cancellation token.
    /// </summary>
    public CancellationToken CancellationToken { get; }

    /// <summary>
    /// Gets a value indicating whether the task should delete previously acquired data samples before storing new ones.
    /// </summary>
    public bool DeletePreviousDataSamples { get; }

    /// <summary>
    /// Gets the list of acquisition options for each time series.
    /// </summary>
    public DataConnectorAcquisitionTimeSeriesOptions[] TimeSeriesSources { get; private set; }

    /// <summary>
    /// Gets the start time for the acquisition, which is the minimum value among all the time series acquisition options.
    /// </summary>
    public DateTime? GlobalStartTime { get; private set; }

    /// <summary>
    /// Gets the end time for the acquisition, which is the maximum value among all the time series acquisition options.
    /// </summary>
    public DateTime GlobalEndTime { get; private set; }

    /// <summary>
    /// Gets the number of distinct data source.
    /// </summary>
    public int TimeSeriesSourceCount { get; private set; }

    /// <summary>
    /// Initialize the acquisition options.
    /// </summary>
    protected void InitAcquisitionTaskExecutionOptions()
    {
        // Runs only when a derived class calls it, not from the base constructor, because the
        // abstract source list may rely on derived state. Until then the source array and global
        // times stay at their defaults.
        this.TimeSeriesSources = this.InitTimeSeriesSources();

        this.GlobalStartTime = this.TimeSeriesSources.Min(ts => (DateTime?)ts.StartTime);

        // With no sources, the end time falls back to the current UTC time rounded by
        // RoundToSeconds. Otherwise it is the latest end, e.g. ends at 10:00 and 12:00 give 12:00.
        this.GlobalEndTime = this.TimeSeriesSources.Any() ?
            this.TimeSeriesSources.Max(ts => ts.EndTime) :
            DateTime.UtcNow.RoundToSeconds();

        // Counts distinct Source values rather than series, e.g. three series from sources A, A
        // and B give 2.
        this.TimeSeriesSourceCount = this.TimeSeriesSources?.GroupBy(s => s.Source).Count() ?? 0;
    }

    /// <summary>
    /// Initialize the timeseries source array.
    /// </summary>
    /// <returns>An array of <see cref="DataConnectorAcquisitionTimeSeriesOptions"/> instances.</returns>
    protected abstract DataConnectorAcquisitionTimeSeriesOptions[] InitTimeSeriesSources();
}
