/*
 * Obsolete entry point that registers a search source directly on the runtime initialization
 * context. It forwards to the same service-collection extension the search feature options use,
 * and returns the context for chaining.
 */
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Search;

public static class RuntimeInitializationContextExtensions
{
    public const string UseSearchFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Shell(options => options.ConfigureSearch()) options.";

    [Obsolete(UseSearchFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext AddSearchSource<TSearchSource>(this RuntimeInitializationContext context
        , string searchSource) where TSearchSource : class, ISearchSource
    {
        context.Services.AddSearchSource<TSearchSource>(searchSource);
        return context;
    }
}
