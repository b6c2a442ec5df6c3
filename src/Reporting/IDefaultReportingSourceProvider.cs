using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.TimeSeries;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Provides the default reporting source for hierarchy nodes.
/// </summary>
public interface IDefaultReportingSourceProvider : IDefaultHierarchyNodeDataSourceProvider
{
    /// <summary>
    /// Returns the default <see cref="DataSource"/> to use for the specified hierarchy node.
    /// </summary>
    /// <param name="hierarchyNode">The hierarchy node.</param>
    /// <returns></returns>
    DataSource GetDataSource(HierarchyNode hierarchyNode);
}
