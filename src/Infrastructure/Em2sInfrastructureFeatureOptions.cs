/*
 * Carries the runtime initialization context that infrastructure extension methods hand to
 * database, OpenAPI, health-check and startup-task setup.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Infrastructure;

public class Em2sInfrastructureFeatureOptions
{
    [ExcludeFromCodeCoverage]
    internal Em2sInfrastructureFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
