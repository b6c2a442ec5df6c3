using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.BuildingBlocks;

/// <summary>
/// Base class for configuration building blocks options.
/// Represents fonctionalities enabling the service registrations and configurtations of specific infrastructure parts.
/// </summary>
public class ModuleConfigurationOptions
{
    /// <summary>
    /// Used for inverse dependency registration.
    /// </summary>
    public ModuleConfigurationOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    /// <summary>
    /// Lets derived options register services through the runtime initialization context.
    /// </summary>
    protected RuntimeInitializationContext Context { get; }
}
