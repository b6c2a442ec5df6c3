using System.Diagnostics;
using Microsoft.Extensions.Logging;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;

namespace Lordetro.Em2s.Application.BuildingBlocks;

/// <summary>
/// Helpers that wrap ILogger in timed operations and attribute scopes.
/// </summary>
public static class LoggingExtensions
{
    /// <summary>
    /// Begins a coupled logging oepration with timings
    /// </summary>
    public static IDisposable BeginTimedOperation(this ILogger logger, string description, string identifier = null,
        LogLevel level = LogLevel.Information, TimeSpan? warnIfExceeds = default, LogLevel levelExceeds = LogLevel.Warning)
    {
        object identifierValue = identifier;
        // Without an identifier a new Guid is used, so every operation can still be correlated in
        // the logs.
        if (string.IsNullOrEmpty(identifier))
        {
            identifierValue = Guid.NewGuid();
        }

        // The returned object must be disposed to log completion and close the scope.
        var operation = new TimedOperation(logger, level, warnIfExceeds, identifierValue, description, levelExceeds);
        return operation.Begin();
    }

    /// <summary>
    /// Cretes a coupled logging oepration with timings and the ability to add more fields to the state.
    /// </summary>
    public static TimedOperationBuilder CreatedTimedOperation(this ILogger logger, string description, string identifier = null,
        LogLevel level = LogLevel.Information, TimeSpan? warnIfExceeds = default, LogLevel levelExceeds = LogLevel.Warning)
    {
        object identifierValue = identifier;
        if (string.IsNullOrEmpty(identifier))
        {
            identifierValue = Guid.NewGuid();
        }

        // The builder does not start timing; the operation begins only when Begin is called on it.
        return new TimedOperationBuilder(logger, level, warnIfExceeds, identifierValue, description, levelExceeds);
    }

    /// <summary>
    /// Cretes a log scope
    /// </summary>
    public static ScopedLoggingBuilder CreateLoggingScope(this ILogger logger)
    {
        return new ScopedLoggingBuilder(logger);
    }

    /// <summary>
    /// Gets a logger from the task execution context
    /// </summary>
    public static ILogger<T> GetLogger<T>(this ITaskExecutionContext context) where T : class
    {
        return context.GetService<ILogger<T>>();
    }
}

/// <summary>
/// Represents an timed operation that can be logged using the classic <see cref="ILogger"/>  stack
/// </summary>
public sealed class TimedOperation : IDisposable
{
    /// <summary>
    /// Logs a begin and a completion message under a scope carrying the operation id; the
    /// completion message reports the elapsed time.
    /// </summary>
    private readonly string description;
    private readonly object identifier;
    private readonly LogLevel level;
    private readonly LogLevel levelExceeds;
    private readonly ILogger logger;
    private readonly TimeSpan? warnIfExceeds;
    private readonly Dictionary<string, object> state;

    private Stopwatch stopwatch;
    private IDisposable scope;

    /// <summary>
    /// Initializes a new instance of <see cref="TimedOperation"/> based on a given <see cref="ILogger"/>, it will use the classic logger stack
    /// to log the operation
    /// </summary>
    public TimedOperation(ILogger logger, LogLevel level, TimeSpan? warnIfExceeds, object identifier, string description,
        LogLevel levelExceeds = LogLevel.Warning, Dictionary<string, object> state = null)
    {
        this.logger = logger;
        this.level = level;
        this.levelExceeds = levelExceeds;
        this.warnIfExceeds = warnIfExceeds;
        this.identifier = identifier;
        this.description = description;

        if (this.logger == null)
        {
            // A null logger is rejected here, before the state dictionary is touched.
            throw new ArgumentException($"{nameof(logger)}");
        }

        this.state = state ?? new Dictionary<string, object>();
        // Add throws if the supplied state already has an "Operation" key, e.g. a builder
        // attribute with that name.
        this.state.Add("Operation", this.identifier);
    }

    /// <summary>
    /// Begins the operation and starts the timer
    /// </summary>
    public TimedOperation Begin()
    {
        // Begin may be called only once per instance; a second call throws.
        if (scope is not null)
        {
            throw new InvalidOperationException($"The logging timed operation {identifier} has already begin");
        }

        // The scope opens before the begin message so that message carries the scope state too.
        scope = logger.BeginScope(state);
        logger.Log(level, "Beginning operation {OperationId} ({Description})", identifier, description);
        stopwatch = Stopwatch.StartNew();
        return this;
    }

    /// <summary>
    /// Stops the operation, disposes the scope, and writes the performance data as evidence of a successful operation
    /// If a given finish time is signaled and its the operation exceeded that value, it will write a warning message to the appropriate level.
    /// </summary>
    public void Dispose()
    {
        // Dispose relies on Begin having run, because the stopwatch and scope are created there.
        stopwatch.Stop();

        // The elapsed time must strictly exceed the limit; e.g. a 2 s limit with 2.5 s elapsed
        // logs at levelExceeds.
        if (warnIfExceeds.HasValue && stopwatch.Elapsed > warnIfExceeds)
        {
            logger.Log(levelExceeds, "Operation {OperationId} ({Description}) exceeded the limit of {DurationLimit} by completing in {Duration}  ({DurationMs} ms)", identifier, description, warnIfExceeds.Value, stopwatch.Elapsed, stopwatch.ElapsedMilliseconds);
        }
        else
        {
            logger.Log(level, "Completed operation {OperationId} ({Description}) in {Duration} ({DurationMs} ms)", identifier, description, stopwatch.Elapsed, stopwatch.ElapsedMilliseconds);
        }

        scope.Dispose();
    }
}

/// <summary>
/// Builds a timed operations
/// </summary>
public class TimedOperationBuilder
{
    private readonly Dictionary<string, object> attributes = new();
    private readonly string description;
    private readonly object identifier;
    private readonly LogLevel level;
    private readonly LogLevel levelExceeds;
    private readonly ILogger logger;
    private readonly TimeSpan? warnIfExceeds;

    public TimedOperationBuilder(ILogger logger, LogLevel level, TimeSpan? warnIfExceeds, object identifier, string description, LogLevel levelExceeds = LogLevel.Warning)
    {
        this.logger = logger;
        this.level = level;
        this.warnIfExceeds = warnIfExceeds;
        this.identifier = identifier;
        this.description = description;
        this.levelExceeds = levelExceeds;
    }

    /// <summary>
    /// Begins the timed operarion and returns it. It also start the timed operation.
    /// </summary>
    public TimedOperation Begin()
    {
        // The attribute dictionary is passed on to the operation, which adds "Operation" to it;
        // calling Begin twice on one builder throws on that duplicate key.
        var operation = new TimedOperation(logger, level, warnIfExceeds, identifier, description, levelExceeds, attributes);
        return operation.Begin();
    }

    /// <summary>
    /// Configures the timed operation before it begins.
    /// </summary>
    public TimedOperationBuilder WithAttribute(string name, object value)
    {
        // Duplicate attribute names throw from Dictionary.Add.
        attributes.Add(name, value);
        return this;
    }
}
