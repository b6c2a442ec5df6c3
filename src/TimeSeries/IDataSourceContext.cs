/*
 * Two layered contexts: the hierarchy one gives hierarchy name, current and root node views and a
 * node view per data source; the full one adds a time and a snapshot flag.
 */
using System;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.TimeSeries;

public interface IDataSourceInHierarchyContext : IServiceProvider
{
    /// <summary>
    /// Nullable, so there may be no current node.
    /// </summary>
    Guid? CurrentHierarchyNodeId { get; }

    string HierarchyName { get; }

    HierarchyNodeView CurrentHierarchyNodeView { get; }
    HierarchyNodeView RootHierarchyNodeView { get; }

    HierarchyNodeView GetDataSourceHierarchyNodeView(DataSource dataSource);
}

public interface IDataSourceContext : IDataSourceInHierarchyContext
{
    DateTime Time { get; }
    bool IsSnapshotTime { get; }
}
