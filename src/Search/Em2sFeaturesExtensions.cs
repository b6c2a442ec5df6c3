/*
 * Adds search sources through the search feature options by forwarding the source name to the
 * service-collection extension on the options' context services, returning the options for
 * chaining.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Search;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sSearchFeatureOptions AddSearchSource<TSearchSource>(this Em2sSearchFeatureOptions options,
        string searchSource) where TSearchSource : class, ISearchSource
    {
        options.Context.Services.AddSearchSource<TSearchSource>(searchSource);
        return options;
    }
}
