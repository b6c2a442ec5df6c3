using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Provides methods for filtering a hierarchy node on a specific node
/// </summary>
public class NodeHierarchyExtractor : IHierarchyView
{
    private readonly Guid? startingNodeId;
    private readonly Action<IList<Guid>> callback;

    /// <summary>
    /// Creates an <see cref="IHierarchyView"/> that returns an hierarchy starting from the root
    /// </summary>
    /// <param name="callback">The callback containing the resulting node ids</param>
    public NodeHierarchyExtractor(Action<IList<Guid>> callback)
    {
        ValidationHelper.IsNotNull(callback, nameof(callback));
        this.callback = callback;
    }

    /// <summary>
    /// Creates an <see cref="IHierarchyView"/> that returns an hierarchy starting from a specific point
    /// </summary>
    /// <param name="startingNodeId">The id of the node to start with</param>
    /// <param name="callback">The callback containing the resulting node ids</param>
    public NodeHierarchyExtractor(Guid startingNodeId, Action<IList<Guid>> callback)
    {
        ValidationHelper.IsNotNull(callback, nameof(callback));
        this.startingNodeId = startingNodeId;
        this.callback = callback;
    }

    /// <inheritdoc/>
    public HierarchyNodeView Filter(HierarchyNodeView root)
    {
        // Depth-first pre-order walk that collects ids from the starting node down, or from the
        // root when no start id is given.
        var resultIds = new List<Guid>();
        var stack = new Stack<HierarchyNodeView>();
        stack.Push(root);

        var startAdding = !startingNodeId.HasValue;

        while (stack.Count > 0)
        {
            var node = stack.Pop();

            // When the start node is found the stack is cleared, so siblings and the rest of the
            // tree are dropped and only its subtree is walked. A start id that never matches
            // yields an empty id list and returns the original root.
            if (node.Id == startingNodeId)
            {
                startAdding = true;
                root = node;
                stack.Clear();
            }

            if (startAdding)
            {
                resultIds.Add(node.Id);
            }

            // Children are pushed in reverse so they pop in their original order; for children A,
            // B, C the ids come out A, its subtree, then B, then C.
            foreach (var child in node.Children.AsEnumerable().Reverse())
            {
                stack.Push(child);
            }
        }

        // The callback runs once with the collected ids before the filtered view is returned.
        callback(resultIds);
        return new HierarchyNodeView(root.Node, root.Children);
    }
}
