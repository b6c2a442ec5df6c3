using Lordetro.Em2s.Bus;
using FendaVia.Em2s.Configuration;

namespace Lordetro.Em2s.Application.Configurator;

/// <summary>
/// This event is raised whenever a configuration version has been applied.
/// </summary>
public class ConfigurationVersionAppliedEvent(ConfigurationVersion version) : IInternalEvent
{
    /// <summary>
    /// Gets the configuration version that is applied.
    /// </summary>
    public ConfigurationVersion Version { get; } = version;
}
