using Lordetro.Em2s.Application.TimeSeries;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// Provide the <see cref="DataSource"/> corresponding to an <see cref="HierarchyNode"/> instance.<br/>
/// Extend it to create your specific provider implementation.<br/>
/// Inheriting classes need registration in order to be used at runtime.
/// </summary>
public abstract class DataSourceProvider<THierarchyNode> : DataSourceProviderBase
    where THierarchyNode : HierarchyNode
{
    /// <summary>
    /// Returns the <see cref="DataSource"/> corresponding to <paramref name="node"/>
    /// </summary>
    /// <param name="node">The node we want to retrieve a <see cref="DataSource"/> for.</param>
    /// <returns>The <see cref="DataSource"/> corresponding to <paramref name="node"/> or <see langword="null"/> if none apply</returns>
    protected abstract DataSource? GetDataSource(THierarchyNode node);

    /// <summary>
    /// A node of another type yields null instead of throwing, so the manager can hand this
    /// provider nodes that do not match its declared type.
    /// </summary>
    protected internal override DataSource? GetDataSourceInternal(HierarchyNode hierarchyNode)
    {
        // Subclasses of THierarchyNode pass this check, which is what lets a provider registered
        // for a base node type serve derived nodes.
        if (hierarchyNode is not THierarchyNode castedNode)
        {
            return null;
        }

        return GetDataSource(castedNode);
    }
}
