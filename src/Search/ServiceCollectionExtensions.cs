/*
 * Registers a search source by adding its type as a transient service and recording that type in
 * SearchSourceProviderOptions under the source name; empty names are rejected.
 */
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Search;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddSearchSource<TSearchSource>(this IServiceCollection services,
        string searchSource) where TSearchSource : class, ISearchSource
    {
        ValidationHelper.IsNotEmpty(searchSource, nameof(searchSource));
        services.AddTransient<TSearchSource>();
        // Named configure actions run in registration order, so registering one name twice leaves
        // the later type.
        services.Configure<SearchSourceProviderOptions>(searchSource, option => option.SourceType = typeof(TSearchSource));

        return services;
    }
}
