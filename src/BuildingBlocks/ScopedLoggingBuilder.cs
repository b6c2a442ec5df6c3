using Microsoft.Extensions.Logging;

namespace Lordetro.Em2s.Application.BuildingBlocks;

/// <summary>
/// Collects name/value pairs and opens them as one logger scope.
/// </summary>
public class ScopedLoggingBuilder
{
    private readonly ILogger logger;
    private readonly Dictionary<string, object> attributes = new();

    public ScopedLoggingBuilder(ILogger logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// Adds an attribute that will be part of the logging scope
    /// </summary>
    public ScopedLoggingBuilder WithAttribute(string name, object value)
    {
        // A repeated name throws from Dictionary.Add.
        attributes.Add(name, value);
        return this;
    }

    /// <summary>
    /// Creates the scope
    /// </summary>
    public IDisposable Begin()
    {
        // The returned scope must be disposed to end it.
        return logger.BeginScope(attributes);
    }
}
