using System.Collections.Generic;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Bus;

namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
///     Event published after a user input has been written to the database and after the associated backend computation has
///     finished.
/// </summary>
public interface IDataEditStepCompleted : IInternalEvent
{
    /// <summary>
    ///     Retrieves the time series edited by the user, along with its tagged metadata.
    /// </summary>
    TimeSeriesBase<double> TimeSeries { get; }

    /// <summary>
    ///     Retrieves the list of data samples that were saved after user edit.
    /// </summary>
    IReadOnlyList<SavedDataSample<double>> SavedDataSamples { get; }

    /// <summary>
    ///     Retrieves the computation results that was run after user edit.
    /// </summary>
    IReadOnlyList<ComputeResults> ComputationResults { get; }
}
