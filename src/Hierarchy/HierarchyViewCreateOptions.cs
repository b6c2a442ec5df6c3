using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// What a hierarchy view is created for: a hierarchy, and the node the view starts from (null for
/// the whole hierarchy).
/// </summary>
public record HierarchyViewCreateOptions(HierarchyDefinition Definition, Guid? StartingNodeId);
