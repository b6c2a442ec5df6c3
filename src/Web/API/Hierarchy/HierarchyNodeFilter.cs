using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Defines the base of an hierarchy nodes filter.
/// </summary>
public abstract class HierarchyNodeFilterBase
{
    /// <summary>
    /// Enrich the hierarchy node.
    /// </summary>
    /// <param name="node">The node to enhance.</param>
    /// <param name="context">The filter enrich context.</param>
    protected internal abstract void EnrichNode(HierarchyNode node, IHierarchyNodeEnrichContext context);

    /// <summary>
    /// Enrich the hierarchy node datasource.
    /// </summary>
    /// <param name="node">The hierarchy node.</param>
    /// <param name="context">The datasource enrich context.</param>
    protected internal virtual void EnrichDataSource(HierarchyNode node, IDataSourceEnrichContext context)
    {
    }
}

/// <summary>
/// Defines the base of an hierarchy node filter of type <typeparamref name="THierarchyNode"/>.
/// </summary>
public abstract class HierarchyNodeFilter<THierarchyNode> : HierarchyNodeFilterBase where THierarchyNode : HierarchyNode
{
    /// <inheritdoc />
    protected internal override void EnrichNode(HierarchyNode hierarchyNode, IHierarchyNodeEnrichContext context)
    {
        // Nodes of other types are ignored, so a typed filter can be run over a mixed tree.
        if (hierarchyNode is THierarchyNode node)
        {
            OnEnrichNode(node, context);
        }
    }

    /// <summary>
    /// Enrich the hierarchy node.
    /// </summary>
    /// <param name="node">The hierarchy node.</param>
    /// <param name="context">The filter enrich context.</param>
    protected virtual void OnEnrichNode(THierarchyNode node, IHierarchyNodeEnrichContext context)
    {
    }
}

/// <summary>
/// Defines the base of an hierarchy node filter of type <typeparamref name="THierarchyNode"/>.
/// </summary>
public abstract class
    HierarchyNodeDataSourceFilter<THierarchyNode, TDataSource> : HierarchyNodeFilter<THierarchyNode>
    where THierarchyNode : HierarchyNode where TDataSource : DataSource
{
    /// <inheritdoc />
    protected internal override void EnrichDataSource(HierarchyNode node, IDataSourceEnrichContext context)
    {
        // Enriches only when the node type, the data-source interface and the data-source type all
        // match. Anything else is ignored.
        if (node is THierarchyNode typedNode)
            if (typedNode is IDataSourceHierarchyNode dataSourceNode)
                if (dataSourceNode.DataSource is TDataSource dataSource)
                    OnEnrichDataSource(typedNode, dataSource, context);
    }

    /// <summary>
    /// Enrich the data source of an hierarchy node.
    /// </summary>
    /// <param name="node">The hierarchy node.</param>
    /// <param name="dataSource">The datasource.</param>
    /// <param name="context">The datasource enrich context.</param>
    protected virtual void OnEnrichDataSource(THierarchyNode node, TDataSource dataSource, IDataSourceEnrichContext context)
    {
    }
}
