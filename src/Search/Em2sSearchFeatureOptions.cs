/*
 * Carries the runtime initialization context to search configuration callbacks, which register
 * search sources on its services.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Search;

[ExcludeFromCodeCoverage]
public class Em2sSearchFeatureOptions
{
    internal Em2sSearchFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
