namespace Lordetro.Em2s.Application.DataConnector;

using Microsoft.Extensions.Logging;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;

/// <summary>
/// Base class for data connector acquisition task execution context.
/// </summary>
internal abstract class AcquisitionTaskExecutionContextBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AcquisitionTaskExecutionContextBase"/> class.
    /// </summary>
    /// <param name="acquisitionTaskExecutionContext"> The task execution context. </param>
    /// <param name="acquisitionTaskExecutionOptions"> The acquisition task execution options.</param>
    protected AcquisitionTaskExecutionContextBase(AcquisitionTaskExecutionContextBase acquisitionTaskExecutionContext, AcquisitionTaskExecutionOptionsBase acquisitionTaskExecutionOptions)
        : this(
            acquisitionTaskExecutionContext.Context,
            acquisitionTaskExecutionOptions,
            acquisitionTaskExecutionContext.Logger,
            acquisitionTaskExecutionContext.ThrowException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AcquisitionTaskExecutionContextBase"/> class.
    /// </summary>
    /// <param name="context"> The task execution context.</param>
    /// <param name="acquisitionTaskExecutionOptions"> The acquisition task execution options.</param>
    /// <param name="logger">Logger to use to report log.</param>
    /// <param name="throwException">
    /// Indicate if any exception thrown during the data exchange should be raised
    /// at the end of the acquisition task.
    /// If true, exception will be raised at the end and computation won't be executed.
    /// If false, computation will be executed for successful exchanges.
    ///  </param>
    protected AcquisitionTaskExecutionContextBase(
        ITaskExecutionContext context,
        AcquisitionTaskExecutionOptionsBase acquisitionTaskExecutionOptions,
        ILogger logger,
        bool throwException)
    {
        // The copying constructor reads the parent's members while building its arguments. A null
        // parent therefore fails with a NullReferenceException before these checks run.
        ValidationHelper.IsNotNull(context);
        ValidationHelper.IsNotNull(acquisitionTaskExecutionOptions);
        ValidationHelper.IsNotNull(logger);

        this.Context = context;
        this.AcquisitionTaskExecutionOptions = acquisitionTaskExecutionOptions;
        this.Logger = logger;
        // The copying constructor passes this on unchanged, together with Context and Logger, so
        // every derived context keeps the same failure mode. Only the options are replaced.
        this.ThrowException = throwException;
    }

    /// <summary>
    /// Gets the task execution context.
    /// </summary>
    public ITaskExecutionContext Context { get; }

    /// <summary>
    /// Gets the task execution acquisition options.
    /// </summary>
    public AcquisitionTaskExecutionOptionsBase AcquisitionTaskExecutionOptions { get; }

    /// <summary>
    /// Gets a value indicating whether to throw exception.
    /// </summary>
    public bool ThrowException { get; }

    /// <summary>
    /// Gets the logger to use.
    /// </summary>
    public ILogger Logger { get; }
}
