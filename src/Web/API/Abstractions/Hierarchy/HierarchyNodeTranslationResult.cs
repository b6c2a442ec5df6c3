using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

/// <summary>
/// Represents a node with its translation.
/// </summary>
public class HierarchyNodeTranslationResult
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="hierarchyNode">The base hierarchy node.</param>
    /// <param name="hierarchyNodeModel">The hierarchy node model.</param>
    public HierarchyNodeTranslationResult(HierarchyNode hierarchyNode, HierarchyNodeModel hierarchyNodeModel)
    {
        // Keeps the source node next to its model so later steps can use both.
        HierarchyNode = hierarchyNode;
        HierarchyNodeModel = hierarchyNodeModel;
    }

    /// <summary>
    /// The base hierarchy node.
    /// </summary>
    public HierarchyNode HierarchyNode { get; }

    /// <summary>
    /// The hierarchy node model.
    /// </summary>
    public HierarchyNodeModel HierarchyNodeModel { get; }
}
