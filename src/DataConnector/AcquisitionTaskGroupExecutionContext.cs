using Microsoft.Extensions.Logging;
using FendaVia.Em2s.Execution;

namespace Lordetro.Em2s.Application.DataConnector;

/// <summary>
/// The <see cref="AcquisitionTaskGroupExecutionContext"/> class defines the context in which acquisition task execution is executed.
/// </summary>
class AcquisitionTaskGroupExecutionContext : AcquisitionTaskExecutionContextBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AcquisitionTaskGroupExecutionContext"/> class.
    /// </summary>
    /// <param name="context">The task execution context</param>
    /// <param name="acquisitionTaskExecutionOptions">The acquisition group execution options</param>
    /// <param name="logger">The acquisition task execution logger</param>
    /// <param name="throwException">The boolean values that indicates whether dataconnector acquisition throws an exception on error</param>
    public AcquisitionTaskGroupExecutionContext(ITaskExecutionContext context, AcquisitionTaskGroupExecutionOptions acquisitionTaskExecutionOptions, ILogger logger, bool throwException)
        : base(context, acquisitionTaskExecutionOptions, logger, throwException)
    {
    }

    /// <summary>
    /// Gets the execution options
    /// </summary>
    public AcquisitionTaskGroupExecutionOptions? ExecutionOptions => AcquisitionTaskExecutionOptions as AcquisitionTaskGroupExecutionOptions;
}
