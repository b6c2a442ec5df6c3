// Stand-in for platform types: the nodes of a hierarchy (a tree), and the views of a tree that the
// hierarchy service hands out. Only what this project calls.
namespace FendaVia.Em2s.Hierarchies;

/// <summary>A node of a hierarchy, with its children.</summary>
public class HierarchyNode
{
    private readonly List<HierarchyNode> children = new();
    private string hierarchy;

    public HierarchyNode(LocalizableString name, Guid? id = null)
    {
        Name = name;
        Id = id ?? Guid.NewGuid();
    }

    public HierarchyNode(LocalizableString name, IReadOnlyList<HierarchyNode> children, Guid? id = null)
        : this(name, id)
    {
        foreach (var child in (children ?? Array.Empty<HierarchyNode>()).ToList())
        {
            AppendChild(child);
        }
    }

    public Guid Id { get; }

    public LocalizableString Name { get; }

    public IReadOnlyList<HierarchyNode> Children => children;

    public bool HasChildren => children.Count > 0;

    /// <summary>Text values attached to the node, by name.</summary>
    public IDictionary<string, string> Attributes { get; } = new Dictionary<string, string>(StringComparer.Ordinal);

    /// <summary>The name of the hierarchy the node belongs to, taken from its parent when not set on it.</summary>
    public string Hierarchy
    {
        get => hierarchy ?? Parent?.Hierarchy;
        internal set => hierarchy = value;
    }

    public HierarchyNode Parent { get; private set; }

    /// <summary>The nearest ancestor standing for an entity, else the parent.</summary>
    public HierarchyNode RelevantParent
    {
        get
        {
            for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                if (ancestor is EntityHierarchyNode)
                {
                    return ancestor;
                }
            }

            return Parent;
        }
    }

    /// <summary>Adds <paramref name="child"/> as the last child; this node becomes its parent.</summary>
    public void AppendChild(HierarchyNode child)
    {
        ValidationHelper.IsNotNull(child, nameof(child));
        if (ReferenceEquals(child, this))
        {
            throw new ArgumentException("A node cannot be its own child.", nameof(child));
        }

        child.Parent = this;
        children.Add(child);
    }

    public override string ToString() => Name;
}

/// <summary>A node standing for an entity; its id is the entity's id.</summary>
public class EntityHierarchyNode : HierarchyNode
{
    public EntityHierarchyNode(EntityBase entity)
        : base(LocalizableString.FromString(entity?.Name), entity?.Id)
    {
        Entity = entity;
    }

    public EntityBase Entity { get; }

    /// <summary>The name of the entity's type.</summary>
    public string TypeName => Entity?.GetType().Name;
}

/// <summary>A nameless root holding nodes that have no common parent.</summary>
public class VirtualRootHierarchyNode : HierarchyNode
{
    public VirtualRootHierarchyNode(IReadOnlyList<HierarchyNode> children)
        : base(LocalizableString.FromString(string.Empty), children, Guid.Empty)
    {
    }
}

/// <summary>A node as a view of a hierarchy shows it: with the children the view keeps.</summary>
public class HierarchyNodeView
{
    public HierarchyNodeView(HierarchyNode node, IReadOnlyList<HierarchyNodeView> children)
    {
        ValidationHelper.IsNotNull(node, nameof(node));
        Node = node;
        Children = children ?? Array.Empty<HierarchyNodeView>();
        foreach (var child in Children)
        {
            child.Parent = this;
        }
    }

    /// <summary>The view of <paramref name="node"/> with all its descendants.</summary>
    public static HierarchyNodeView Create(HierarchyNode node)
    {
        ValidationHelper.IsNotNull(node, nameof(node));
        return new HierarchyNodeView(node, node.Children.Select(Create).ToList());
    }

    public HierarchyNode Node { get; }

    public Guid Id => Node.Id;

    public LocalizableString Name => Node.Name;

    /// <summary>The view of the parent, null for the root of the view.</summary>
    public HierarchyNodeView Parent { get; private set; }

    public IReadOnlyList<HierarchyNodeView> Children { get; }

    /// <summary>This view or the descendant whose node has the id, or null.</summary>
    public HierarchyNodeView Find(Guid id) => SelfAndDescendants().FirstOrDefault(v => v.Id == id);

    /// <summary>This view or the descendant whose node stands for the entity, or null.</summary>
    public HierarchyNodeView FindEntity(Guid entityId) =>
        SelfAndDescendants().FirstOrDefault(v => v.Node is EntityHierarchyNode { Entity: not null } e && e.Entity.Id == entityId);

    /// <summary>The ancestors, from the top one down to the parent; nameless virtual roots are left out.</summary>
    public HierarchyPath GetAncestors()
    {
        var ancestors = new List<HierarchyNodeView>();
        for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
        {
            if (ancestor.Node is not VirtualRootHierarchyNode)
            {
                ancestors.Insert(0, ancestor);
            }
        }

        return new HierarchyPath(ancestors);
    }

    public override string ToString() => Name;

    private IEnumerable<HierarchyNodeView> SelfAndDescendants()
    {
        var stack = new Stack<HierarchyNodeView>();
        stack.Push(this);
        while (stack.Count > 0)
        {
            var view = stack.Pop();
            yield return view;
            for (var i = view.Children.Count - 1; i >= 0; i--)
            {
                stack.Push(view.Children[i]);
            }
        }
    }
}

/// <summary>A path of nodes in a hierarchy, from the top one down.</summary>
public class HierarchyPath
{
    public HierarchyPath(IReadOnlyList<HierarchyNodeView> nodes)
    {
        Nodes = nodes ?? Array.Empty<HierarchyNodeView>();
    }

    public IReadOnlyList<HierarchyNodeView> Nodes { get; }

    /// <summary>The names of the nodes joined by " > ", for example "Site > Building".</summary>
    public string FullName => string.Join(" > ", Nodes.Select(n => (string)n.Name));

    public override string ToString() => FullName;
}

/// <summary>Keeps, changes or drops nodes of a hierarchy.</summary>
public interface IHierarchyView
{
    HierarchyNodeView Filter(HierarchyNodeView root);
}
