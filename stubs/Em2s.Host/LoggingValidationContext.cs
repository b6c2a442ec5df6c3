// Stand-in for the runtime's validation of a configuration version: the validators read the entity
// store, and each error they add is logged.
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Execution;
using Microsoft.Extensions.Logging;

namespace FendaVia.Em2s.Runtime.Hosting;

public class LoggingValidationContext(IEntityStore entityStore, ILogger logger) : IConfigurationVersionValidationContext
{
    public IEntityStore EntityStore => entityStore;

    public void AddError(string message) => logger.LogError("Configuration version validation error: {Message}", message);
}
