/*
 * Holds the runtime initialization context that the OpenAPI extension methods use to reach the
 * service collection.
 */
using System.Diagnostics.CodeAnalysis;

using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.OpenApi;

public class Em2sOpenApiFeatureOptions
{
    [ExcludeFromCodeCoverage]
    internal Em2sOpenApiFeatureOptions(RuntimeInitializationContext context) => Context = context;

    internal RuntimeInitializationContext Context { get; }
}
