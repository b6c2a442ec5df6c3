/*
 * Carries a hierarchy name, an optional current node id and the two node views a data source reads
 * from, and forwards service lookups to the injected provider.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Hierarchy;

namespace Lordetro.Em2s.Application.TimeSeries;

public class DataSourceInHierarchyContext : IDataSourceInHierarchyContext
{
    private readonly IServiceProvider serviceProvider;

    public DataSourceInHierarchyContext(IServiceProvider serviceProvider, Guid? currentNode = default, string? hierarchyName = null)
    {
        ValidationHelper.IsNotNull(serviceProvider, nameof(serviceProvider));

        this.serviceProvider = serviceProvider;
        // A null name falls back to the workspace hierarchy, the same default the factory uses
        // when loading views.
        HierarchyName = hierarchyName ?? DefaultHierarchyDefinitions.WorkspaceHierarchy;
        CurrentHierarchyNodeId = currentNode;
    }

    public Guid? CurrentHierarchyNodeId { get; }

    public string HierarchyName { get; }

    public HierarchyNodeView CurrentHierarchyNodeView { get; init; } = null!;
    
    public HierarchyNodeView RootHierarchyNodeView { get; init; } = null!;

    public object? GetService(Type serviceType)
    {
        return serviceProvider.GetService(serviceType);
    }
    
    public HierarchyNodeView GetDataSourceHierarchyNodeView(DataSource dataSource)
    {
        // Data sources linked to the hierarchy resolve against the current node; all others
        // resolve against the root.
        return dataSource.IsLinkedToHierarchy ? CurrentHierarchyNodeView : RootHierarchyNodeView;
    }
}
