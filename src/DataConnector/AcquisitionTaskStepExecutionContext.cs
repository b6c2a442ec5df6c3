using System.Text.Json;
using Microsoft.Extensions.Logging;
using FendaVia.Em2s.Execution;

namespace Lordetro.Em2s.Application.DataConnector
{
    /// <summary>
    /// Acquisition Task Step Execution Context.
    /// </summary>
    internal class AcquisitionTaskStepExecutionContext : AcquisitionTaskExecutionContextBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AcquisitionTaskStepExecutionContext" /> class.
        /// </summary>
        /// <param name="acquisitionTaskExecutionContext">Task execution context.</param>
        /// <param name="options">Acquisition task exectution options.</param>
        public AcquisitionTaskStepExecutionContext(AcquisitionTaskExecutionContextBase acquisitionTaskExecutionContext, AcquisitionTaskStepExecutionOptions options)
            : base(acquisitionTaskExecutionContext, options)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AcquisitionTaskStepExecutionContext" /> class.
        /// </summary>
        /// <param name="context">Execution context.</param>
        /// <param name="acquisitionTaskExecutionOptions">Acquisition task execution options.</param>
        /// <param name="logger">Logger.</param>
        /// <param name="throwException">throwException</param>
        public AcquisitionTaskStepExecutionContext(ITaskExecutionContext context, AcquisitionTaskStepExecutionOptions acquisitionTaskExecutionOptions, ILogger logger, bool throwException)
            : base(context, acquisitionTaskExecutionOptions, logger, throwException)
        {
        }
    }
}
