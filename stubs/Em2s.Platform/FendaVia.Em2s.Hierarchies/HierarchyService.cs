// Stand-in for a platform service: the hierarchies (trees of nodes) by name, and a small in-memory
// implementation holding the hierarchies added to it. Only what this project calls.
using System.Collections.Concurrent;

namespace FendaVia.Em2s.Hierarchies;

/// <summary>A named hierarchy and its root node.</summary>
public class HierarchyDefinition
{
    public HierarchyDefinition(string name, HierarchyNode rootNode)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        ValidationHelper.IsNotNull(rootNode, nameof(rootNode));
        Name = name;
        RootNode = rootNode;
    }

    public string Name { get; }

    public HierarchyNode RootNode { get; }

    public override string ToString() => Name;
}

/// <summary>Gives the hierarchies and their nodes.</summary>
public interface IHierarchyService
{
    /// <summary>The hierarchy of that name, or null.</summary>
    HierarchyDefinition GetDefinition(string hierarchyName);

    /// <summary>The root of the hierarchy as the view shows it.</summary>
    HierarchyNodeView GetRootNode(HierarchyDefinition definition, IHierarchyView view);

    /// <summary>The node with the id (a node id, else an entity id) as the view shows it, or null.</summary>
    HierarchyNodeView GetNode(HierarchyDefinition definition, Guid id, IHierarchyView view);

    /// <summary>The node with the id (a node id, else an entity id) in the whole hierarchy, or null.</summary>
    HierarchyNodeView GetNode(string hierarchyName, Guid id);

    /// <summary>The path to the node of the entity (its ancestors), or null when it is not in the hierarchy.</summary>
    HierarchyPath GetEntityPath(string hierarchyName, Guid entityId);
}

/// <summary>Holds the hierarchies added to it; names are compared ignoring case.</summary>
public class InMemoryHierarchyService : IHierarchyService
{
    private readonly ConcurrentDictionary<string, HierarchyDefinition> definitions = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Adds or replaces the hierarchy of that name; its nodes then belong to it.</summary>
    public HierarchyDefinition AddHierarchy(string hierarchyName, HierarchyNode rootNode)
    {
        var definition = new HierarchyDefinition(hierarchyName, rootNode);
        rootNode.Hierarchy = definition.Name;
        definitions[definition.Name] = definition;
        return definition;
    }

    public HierarchyDefinition GetDefinition(string hierarchyName) =>
        hierarchyName != null && definitions.TryGetValue(hierarchyName, out var definition) ? definition : null;

    public HierarchyNodeView GetRootNode(HierarchyDefinition definition, IHierarchyView view)
    {
        ValidationHelper.IsNotNull(definition, nameof(definition));
        var root = HierarchyNodeView.Create(definition.RootNode);
        return view != null ? view.Filter(root) : root;
    }

    public HierarchyNodeView GetNode(HierarchyDefinition definition, Guid id, IHierarchyView view)
    {
        var root = GetRootNode(definition, view);
        return root?.Find(id) ?? root?.FindEntity(id);
    }

    public HierarchyNodeView GetNode(string hierarchyName, Guid id)
    {
        var definition = GetDefinition(hierarchyName);
        return definition == null ? null : GetNode(definition, id, null);
    }

    public HierarchyPath GetEntityPath(string hierarchyName, Guid entityId)
    {
        var definition = GetDefinition(hierarchyName);
        return definition == null ? null : GetRootNode(definition, null).FindEntity(entityId)?.GetAncestors();
    }
}
