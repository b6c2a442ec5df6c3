/*
 * Non-generic base so any provider can be asked for a node's DataSource.
 */
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Hierarchy;

public abstract class DataSourceProviderBase
{
    protected internal abstract DataSource? GetDataSourceInternal(HierarchyNode hierarchyNode);
}
