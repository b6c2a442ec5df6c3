using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Configurator;

/// <summary>
/// Represents the configurator feature options of em2s runtime.
/// </summary>
[ExcludeFromCodeCoverage]
public class Em2sConfiguratorFeatureOptions
{
    /// <summary>
    /// Internal so that only the feature extension can build options around the runtime context it
    /// already holds.
    /// </summary>
    internal Em2sConfiguratorFeatureOptions(RuntimeInitializationContext context) {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
