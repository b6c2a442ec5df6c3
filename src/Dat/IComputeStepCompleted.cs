using System.Collections.Generic;
using FendaVia.Em2s.Execution;
using Lordetro.Em2s.Bus;

namespace Lordetro.Em2s.Application.Dat;

/// <summary>
///     This event is published after a data acquisition compute step finished executing.
/// </summary>
public interface IComputeStepCompleted : IInternalEvent
{
    /// <summary>
    ///     Retrieves the time series compute intervals produced by each DAT.
    /// </summary>
    IReadOnlyList<TimeSeriesComputeInterval> TimeSeriesComputeIntervalList { get; }

    /// <summary>
    ///     Retrieves the results produced by each DAT.
    /// </summary>
    ComputeResults[] ComputationResults { get; }
}
