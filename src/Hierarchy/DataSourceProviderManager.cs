using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// Picks a provider per hierarchy, view and node type from the registrations in the container, and
/// falls back to DefaultDataSourceProvider when none match.
/// </summary>
internal class DataSourceProviderManager : IDataSourceProviderManager
{
    private readonly IServiceProvider serviceProvider;

    public DataSourceProviderManager(IServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Retrieve and return the specific <see cref="DataSourceProviderBase"/> registered for the
    /// <paramref name="hierarchyNodeType"/>, <paramref name="hierarchyName"/> and <paramref name="viewContext"/>
    /// </summary>
    /// <param name="hierarchyName">The name of the hierarchy definition the provider should handle.</param>
    /// <param name="viewContext">The view context of the hierarchy definition the provider should handle.</param>
    /// <param name="hierarchyNodeType">The type of hierarchy node we want the provider for </param>
    /// <returns>The registered <see cref="DataSourceProviderBase"/></returns>
    public DataSourceProviderBase GetDataSourceProvider(string hierarchyName, HierarchyViewContext viewContext, Type hierarchyNodeType)
    {
        // Every registration is read on each call, so providers added at startup are picked up
        // without extra bookkeeping.
        var registrations = serviceProvider.GetServices<DataSourceProviderRegistrationBase>();

        var filteredProviders = registrations.FilteredDataSourceProviders(hierarchyName, hierarchyNodeType, viewContext);

        // The filter puts the best candidate first: an exact node-type match, otherwise the
        // closest base type, with default providers last.
        var chosenProvider = filteredProviders.FirstOrDefault();

        // No matching registration, including an empty container, gives a new built-in default
        // instead of null.
        if (chosenProvider is not { } providerRegistration)
        {
            // Made directly rather than resolved, so this fallback never depends on container
            // registration.
            return new DefaultDataSourceProvider();
        }

        // NB chosenProvider.ProviderType is a Type which is inheriting the DataSourceProvider we need to cast it so C# knows it
        return serviceProvider.GetRequiredService(providerRegistration.ProviderType) as DataSourceProviderBase;
    }
}
