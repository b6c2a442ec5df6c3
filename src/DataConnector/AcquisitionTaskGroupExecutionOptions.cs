using FendaVia.Em2s;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lordetro.Em2s.Application.DataConnector;

/// <summary>
/// The <see cref="AcquisitionTaskGroupExecutionOptions"/> encapsulates execution options used by <see cref="IAcquisitionTask"/> to execute an acquisition group.
/// </summary>
class AcquisitionTaskGroupExecutionOptions : AcquisitionTaskExecutionOptionsBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AcquisitionTaskGroupExecutionOptions"/> class.
    /// </summary>
    /// <param name="options">The dataconnector acquisition options</param>
    /// <param name="stepDuration">The step duration used to split the acquisition period</param>
    public AcquisitionTaskGroupExecutionOptions(DataConnectorAcquisitionOptions options, TimeSpan stepDuration) : base(options)
    {
        // The split must run before InitAcquisitionTaskExecutionOptions, because
        // InitTimeSeriesSources reads DataConnectorAcquisitionOptions.
        DataConnectorAcquisitionOptions = SplitDataConnectorAcquisitionOptions(options, stepDuration);

        InitAcquisitionTaskExecutionOptions();
    }

    /// <summary>
    /// Gets the data connector acquisitions options
    /// </summary>
    public IReadOnlyList<DataConnectorAcquisitionOptions> DataConnectorAcquisitionOptions { get; }

    #region Protected methods

    protected override DataConnectorAcquisitionTimeSeriesOptions[] InitTimeSeriesSources()
    {
        // The group's source list covers every step, so a series split across three steps appears
        // three times.
        return DataConnectorAcquisitionOptions.SelectMany(p => p.TimeSeriesSources).ToArray();
    }

    #endregion

    #region From the overlapping acquisitions into a list of non-overlapping acquisitions

    /// <summary>
    /// Split acquisition options by time with an overlap of one time step.
    /// </summary>
    /// <param name="options">The dataconnector acquisition options</param>
    /// <param name="stepDuration">The step duration</param>
    /// <returns>Returns a <see cref="DataConnectorAcquisitionOptions"/> collection</returns>
    static List<DataConnectorAcquisitionOptions> SplitDataConnectorAcquisitionOptions(DataConnectorAcquisitionOptions options, TimeSpan stepDuration)
    {
        // Result
        List<DataConnectorAcquisitionOptions> results = [];

        // With no sources there are no steps, and the run loop exits at once.
        if (!options.TimeSeriesSources.Any())
        {
            return results;
        }

        foreach (var group in TimeSeriesIntervalTimeHelper.Split(options.TimeSeriesSources, timeSeriesSource => new IntervalTime(timeSeriesSource.StartTime, timeSeriesSource.EndTime), stepDuration))
        {
            // A step's start and end are the earliest start and latest end of the source intervals
            // placed in that step, not the boundaries of the fixed step grid.
            var globalStartTime = group.Items.Min(item => item.IntervalTime.Start);
            var globalEndTime = group.Items.Max(item => item.IntervalTime.End);

            // Both flags are copied to every step so each step acts like the full request over a
            // narrower window.
            var filteredOptions = new DataConnectorAcquisitionOptions(globalStartTime, globalEndTime, options.CancellationToken, options.Progress)
            {
                DeletePreviousDataSamples = options.DeletePreviousDataSamples,
                UpdateLastAcquisitionTime = options.UpdateLastAcquisitionTime
            };

            foreach (var item in group.Items)
            {
                // Each series is added with its interval clipped to the step rather than with its
                // full requested range.
                filteredOptions.TimeSeriesSources.Add(item.Item.TimeSeries, item.IntervalTime.Start, item.IntervalTime.End);
            }

            results.Add(filteredOptions);
        }

        return results;
    }

    #endregion
}
