using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// What a filter enriching a hierarchy node writes into: the node's attributes and tags.
/// </summary>
public interface IHierarchyNodeEnrichContext : IHierarchyEnrichContext<ObjectAttributes>
{
}
