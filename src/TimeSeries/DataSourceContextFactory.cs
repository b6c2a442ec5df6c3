/*
 * Builds data source contexts whose hierarchy node views are already resolved. Both Create
 * overloads call GetUserHierarchyNodeView. It loads the named hierarchy definition, or the
 * workspace default, and builds a view of it. It returns the root node and the requested node, and
 * uses the root when no node id is given. The results are set through init properties on the new
 * context, so the context itself never loads the hierarchy.
 */
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

namespace Lordetro.Em2s.Application.TimeSeries;

public class DataSourceContextFactory
{
    private readonly IServiceProvider serviceProvider;
    private readonly IHierarchyService hierarchyService;
    private readonly IHierarchyViewFactory hierarchyViewFactory;
    
    public DataSourceContextFactory(
        IServiceProvider serviceProvider,
        IHierarchyService hierarchyService,
        IHierarchyViewFactory hierarchyViewFactory)
    {
        this.serviceProvider = serviceProvider;
        this.hierarchyService = hierarchyService;
        this.hierarchyViewFactory = hierarchyViewFactory;
    }

    public IDataSourceContext Create(DateTime time, Guid? currentNode, bool isSnapshotTime, string? hierarchyName = null)
    {
        var (rootHierarchyNodeView, currentHierarchyNodeView) = GetUserHierarchyNodeView(currentNode, hierarchyName);
        
        // Passing hierarchyName unchanged lets the context apply the same default name that the
        // lookup above used.
        return new DataSourceContext(serviceProvider, time, currentNode, isSnapshotTime, hierarchyName)
        {
            CurrentHierarchyNodeView = currentHierarchyNodeView,
            RootHierarchyNodeView = rootHierarchyNodeView,
        };
    }
    
    public IDataSourceInHierarchyContext Create(Guid? currentNode, string? hierarchyName = null)
    {
        var (rootHierarchyNodeView, currentHierarchyNodeView) = GetUserHierarchyNodeView(currentNode, hierarchyName);
        
        return new DataSourceInHierarchyContext(serviceProvider, currentNode, hierarchyName)
        {
            CurrentHierarchyNodeView = currentHierarchyNodeView,
            RootHierarchyNodeView = rootHierarchyNodeView,
        };
    }

    private (HierarchyNodeView rootHierarchyNodeView, HierarchyNodeView currentHierarchyNodeView) GetUserHierarchyNodeView(Guid? currentNode, string? hierarchyName = null)
    {
        // Load the configured hierarchy
        var hierarchyDefinitionName = hierarchyName ?? DefaultHierarchyDefinitions.WorkspaceHierarchy;
        var hierarchyDefinition = hierarchyService.GetDefinition(hierarchyDefinitionName);
        if (hierarchyDefinition is null)
        {
            // A name that matches no definition stops creation here, before any view is built.
            throw new HierarchyNotFoundException(string.Format(BuildingBlocksResources.HierarchyNotFoundException, hierarchyDefinitionName));
        }

        var hierarchyView = hierarchyViewFactory.Create(new HierarchyViewCreateOptions(hierarchyDefinition, null));

        var rootHierarchyNode = hierarchyService.GetRootNode(hierarchyDefinition, hierarchyView);

        // With no node id the current node is the root, so a context without a node still has both
        // views set.
        HierarchyNodeView? currentHierarchyNode = currentNode is not null
            ? hierarchyService.GetNode(hierarchyDefinition, currentNode.Value, hierarchyView)
            : rootHierarchyNode;
        if (currentHierarchyNode is null)
        {
            // An unknown node id throws here; with no id, a missing root lands here too.
            throw new HierarchyNotFoundException(string.Format(BuildingBlocksResources.NodeNotFoundException, currentNode));
        }

        return (rootHierarchyNode!, currentHierarchyNode!);
    }
}
