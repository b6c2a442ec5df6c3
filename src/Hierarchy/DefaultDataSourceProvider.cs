using Lordetro.Em2s.Application.TimeSeries;
using Force.DeepCloner;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// Implements the default <see cref="DataSourceProvider{THierarchyNode}"/> to use when no user-defined providers are found.
/// Handling <see cref="HierarchyNode"/>
/// </summary>
internal class DefaultDataSourceProvider : DataSourceProvider<HierarchyNode>, IDefaultHierarchyNodeDataSourceProvider
{
    /// <summary>
    /// Used when no registered provider matches; the manager builds it directly as the fallback.
    /// </summary>
    protected override DataSource? GetDataSource(HierarchyNode node)
    {
        // A data source stored on the node comes first, and it is deep-cloned so callers cannot
        // change the node's own instance.
        if (node is IDataSourceHierarchyNode { DataSource: not null } dataSourceHierarchyNode)
        {
            return dataSourceHierarchyNode.DataSource.DeepClone();
        }

        // Entity nodes holding a scalar time series get a data source wrapped around that series.
        if (node is EntityHierarchyNode { Entity: ScalarTimeSeries timeSeries })
        {
            return new ScalarTimeSeriesDataSource(timeSeries);
        }

        // Any other node has no data source.
        return null;
    }
}
