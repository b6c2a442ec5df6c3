using Lordetro.Em2s.Application.TimeSeries;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Hierarchy;

#nullable enable

/// <summary>
/// Used to register a <see cref="DataSourceProvider{THierarchyNode}"/> for a given <see cref="HierarchyViewContext"/>, <see cref="THierarchyNode"/> and <see cref="TProvider"/>
/// </summary>
/// <typeparam name="TProvider">The <see cref="DataSourceProvider{THierarchyNode}"/> to register</typeparam>
/// <typeparam name="THierarchyNode">The <see cref="HierarchyNode"/> corresponding to the root of the <see cref="Hierarchy"/></typeparam>
public class DataSourceProviderRegistration<TProvider, THierarchyNode> : DataSourceProviderRegistrationBase
    where THierarchyNode : HierarchyNode
    where TProvider : DataSourceProvider<THierarchyNode>
{
    /// <inheritdoc />
    public DataSourceProviderRegistration(string viewName, string hierarchyName)
        : base(typeof(TProvider), typeof(THierarchyNode), viewName, hierarchyName)
    {
    }
}

/// <summary>
/// Base for <see cref="DataSourceProviderRegistration{TProvider,THierarchyNode}"/> implementation
/// </summary>
public abstract class DataSourceProviderRegistrationBase
{
    /// <param name="providerType">Type of the <see cref="DataSourceProvider{THierarchyNode}"/> to register</param>
    /// <param name="hierarchyNodeType">The type of the HierarchyNode this provider will be applied to</param>
    /// <param name="viewName">The name of the view this provider will handle</param>
    /// <param name="hierarchyName">The name of the hierarchy this provider will handle</param>
    protected DataSourceProviderRegistrationBase(Type providerType, Type hierarchyNodeType, string viewName, string hierarchyName)
    {
        // Empty names are rejected here; the matching that follows compares these names as
        // strings, so an empty one would never match a view.
        ValidationHelper.IsNotEmpty(hierarchyName, nameof(hierarchyName));
        ValidationHelper.IsNotEmpty(viewName, nameof(viewName));

        HierarchyName = hierarchyName;
        ViewName = viewName;
        ProviderType = providerType;
        HierarchyNodeType = hierarchyNodeType;
        // Providers that implement the default marker interface are sorted after every other
        // candidate of the same fit.
        IsDefault = typeof(IDefaultHierarchyNodeDataSourceProvider).IsAssignableFrom(providerType);
    }

    public string HierarchyName { get; }
    public string ViewName { get; }
    public Type ProviderType { get; }
    public Type HierarchyNodeType { get; }
    internal bool IsDefault { get; }
}
