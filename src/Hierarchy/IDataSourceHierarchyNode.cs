namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// Interface representing a data source hierarchy node.
/// </summary>
public interface IDataSourceHierarchyNode
{
    /// <summary>
    /// Gets the data source associated with this hierarchy node.
    /// </summary>
    TimeSeries.DataSource DataSource { get; }
}
