namespace Lordetro.Em2s.Application.DataConnector;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;

/// <inheritdoc/>
internal class AcquisitionStepCompleted(DataConnectorAcquisitionResults dataConnectorAcquisitionResults, ComputeResults[] computationResults) : IAcquisitionStepCompleted
{
    /// <inheritdoc/>
    public DataConnectorAcquisitionResults AcquisitionResults { get; } = dataConnectorAcquisitionResults;

    /// <inheritdoc/>
    public ComputeResults[] ComputationResults { get; } = computationResults;
}
