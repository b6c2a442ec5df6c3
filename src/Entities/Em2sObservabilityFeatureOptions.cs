using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Entities;

/// <summary>
/// Options for configuring the Observability feature within Em2s applications.
/// </summary>
public class Em2sObservabilityFeatureOptions
{
    /// <summary>
    /// Holds the runtime context for observability configuration, in the same way as the entity
    /// options.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal Em2sObservabilityFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
