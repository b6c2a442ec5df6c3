using FendaVia.Em2s.Execution;

namespace Lordetro.Em2s.Application.DataConnector;

/// <summary>
/// Defines a factory responsible for creating specialized data connector task workflows.
/// </summary>
/// <typeparam name="TDataConnector">
/// The type of data connector that this factory generates task workflows for.
/// Must derive from <see cref="FendaVia.Em2s.DataConnector"/>.
/// </typeparam>
/// <remarks>
/// This generic interface provides a common structure for creating different types of workflows for acquiring data from specialized data sources.
/// Expected to be implemented for each new type of connector (e.g., SNMP, database, web services, etc.) that need specific workflow management handling.<br/>
///
/// <p>
/// It is not expected to call the methods of this interface directly. If the solution contains assemblies that implement this interface, <br/>
/// EM2S core engine will automatically use it to create the workflows for the corresponding connector types.
/// </p>
/// </remarks>
public interface IDataConnectorTaskWorkflowFactory<TDataConnector>
    where TDataConnector : FendaVia.Em2s.DataConnector
{
    /// <summary>
    /// Creates a new instance of a task workflow for a specific data connector, based on the provided context.
    /// </summary>
    /// <param name="connector">
    /// The data connector for which the task workflow is to be created.
    /// This defines the specific data source interactions and parameters to be used in the workflow.
    /// </param>
    /// <param name="context">
    /// Provides the necessary execution environment and framework-specific operations for building
    /// and configuring the task workflow.
    /// </param>
    /// <returns>
    /// A new instance of a task workflow associated with the provided data connector.
    /// </returns>
    BaseDataConnectorTask<TDataConnector> Create(TDataConnector connector, ITaskWorkflowCreationContext context);
}
