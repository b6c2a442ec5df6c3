using FendaVia.Em2s;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lordetro.Em2s.Application.DataConnector;

/// <summary>
/// The <see cref="AcquisitionTaskStepExecutionOptions"/> encapsulates execution options used by <see cref="IAcquisitionTask"/> to execute an acquisition group.
/// </summary>
class AcquisitionTaskStepExecutionOptions : AcquisitionTaskExecutionOptionsBase
{
    readonly HashSet<Guid>? failedTimeSeriesIdsInPreviousSteps;

    /// <summary>
    /// Initializes a new instance of the <see cref="AcquisitionTaskStepExecutionOptions"/> class.
    /// </summary>
    /// <param name="options">The dataconnector acquisition options</param>
    /// <param name="failedTimeSeriesIdsInPreviousSteps">The time series ids that were failed in the previous acquisition steps </param>
    public AcquisitionTaskStepExecutionOptions(DataConnectorAcquisitionOptions options, HashSet<Guid>? failedTimeSeriesIdsInPreviousSteps = default) : base(options)
    {
        // The base constructor has already received options before this check runs.
        options.IsNotNull();

        // The set is held by reference; later additions in the run loop are visible here if
        // InitTimeSeriesSources is called again.
        this.failedTimeSeriesIdsInPreviousSteps = failedTimeSeriesIdsInPreviousSteps;

        DataConnectorAcquisitionOptions = options;

        // The set must be assigned before this call, because InitTimeSeriesSources reads it.
        InitAcquisitionTaskExecutionOptions();
    }

    /// <summary>
    /// Gets the data connector acquisitions options
    /// </summary>
    public DataConnectorAcquisitionOptions DataConnectorAcquisitionOptions { get; }

    #region Protected methods

    protected override DataConnectorAcquisitionTimeSeriesOptions[] InitTimeSeriesSources()
    {
        // With no prior failures every source is copied unchanged.
        if (failedTimeSeriesIdsInPreviousSteps is null || !failedTimeSeriesIdsInPreviousSteps.Any())
        {
            return [.. DataConnectorAcquisitionOptions.TimeSeriesSources];
        }

        var results = new List<DataConnectorAcquisitionTimeSeriesOptions>();

        foreach (var options in DataConnectorAcquisitionOptions.TimeSeriesSources)
        {
            // Sources are matched on the series Id, so failures drop a series regardless of its
            // interval.
            if (!failedTimeSeriesIdsInPreviousSteps.Contains(options.TimeSeries.Id))
            {
                results.Add(options);
            }
        }

        return results.ToArray();
    }

    #endregion
}
