using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using Lordetro.Em2s.Bus;

namespace Lordetro.Em2s.Application.DataConnector;

/// <summary>
///     This event is published after a data acquisition compute step finished executing.
/// </summary>
public interface IAcquisitionStepCompleted : IInternalEvent
{
    /// <summary>
    ///     Retrieves the object containing the results of the data acquisition performed during the compute step
    ///     <see cref="IInternalEvent.RequestId" />.
    /// </summary>
    DataConnectorAcquisitionResults AcquisitionResults { get; }

    /// <summary>
    ///     Retrieves the results of the compute step <see cref="IInternalEvent.RequestId" />.
    /// </summary>
    ComputeResults[] ComputationResults { get; }
}
