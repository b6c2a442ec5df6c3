using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// What a filter enriching a node's data source writes into: the data source's attributes and tags.
/// </summary>
public interface IDataSourceEnrichContext : IHierarchyEnrichContext<SimpleAttributes>
{
}
