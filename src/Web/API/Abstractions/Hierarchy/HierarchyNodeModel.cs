using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.Extensions;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

/// <summary>
/// Represents a node in a hierarchy.
/// </summary>
public class HierarchyNodeModel
{
    /// <summary>
    /// Backing field, so the Type setter can enforce that the value is never blank.
    /// </summary>
    private string type;
    private readonly List<HierarchyNodeModel> children = new();

    /// <summary>
    /// JsonInclude with a private setter lets deserialization fill in attributes that callers can
    /// otherwise only add to.
    /// </summary>
    [JsonInclude] public ObjectAttributes Attributes { get; private set; } = new();

    [JsonInclude] public Tags Tags { get; private set; } = new();

    /// <summary>
    /// Construct an instance of a hierarchy node model object.
    /// </summary>
    /// <param name="id">The unique id of the node.</param>
    /// <param name="name">The name of the node.</param>
    /// <param name="type">The type of the node.</param>
    [JsonConstructor]
    public HierarchyNodeModel(Guid id, string name, string type)
    {
        Id = id;
        Name = name;
        Type = type;
        // Assigned through the property first so a blank type throws. Writing the field again has
        // no extra effect.
        this.type = type;
        // A read-only view over the private list, so only AddChild can change the children.
        Children = new ReadOnlyCollection<HierarchyNodeModel>(children);
    }

    /// <summary>
    /// Construct an instance of a hierarchy node model object.
    /// </summary>
    /// <param name="hierarchyNode">Hierarchy node.</param>
    public HierarchyNodeModel(HierarchyNode hierarchyNode)
        : this(hierarchyNode.Id, hierarchyNode.Name, "Node")
    {
        // Set from the source node, though AddChild later forces it to true.
        HasChildren = hierarchyNode.HasChildren;
    }

    /// <summary>
    /// Construct an instance of a hierarchy node model object.
    /// </summary>
    /// <param name="hierarchyNode">Hierarchy node.</param>
    public HierarchyNodeModel(EntityHierarchyNode hierarchyNode)
        : this((HierarchyNode)hierarchyNode)
    {
        // With no entity, EntityId is Guid.Empty, and the node is no link node.
        EntityId = hierarchyNode.Entity?.Id ?? default;
        Description = hierarchyNode.Entity?.Description;
        // Scalar time series entities get their own type. Anything else, or a null entity, counts
        // as Entity.
        Type = hierarchyNode.Entity is ScalarTimeSeries ? "ScalarDoubleTimeSeries" : "Entity";
        TypeName = hierarchyNode.TypeName;
    }

    /// <summary>
    /// Construct an instance of a hierarchy node model object.
    /// </summary>
    /// <param name="hierarchyNode">Hierarchy node.</param>
    public HierarchyNodeModel(WorkspaceEntityHierarchyNode hierarchyNode)
        : this((HierarchyNode)hierarchyNode)
    {
        // Repeats what the base constructor already set, except that Name may be replaced by its
        // display-name form.
        Id = hierarchyNode.Id;
        Name = BuildNodeName(hierarchyNode.Name, hierarchyNode.EntityPropertyDisplayName);
        EntityId = hierarchyNode.Entity?.Id ?? default;
        Description = hierarchyNode.Entity?.Description;
        Type = hierarchyNode.Entity is ScalarTimeSeries ? "ScalarDoubleTimeSeries" : "Entity";
        TypeName = hierarchyNode.TypeName;
    }

    /// <summary>
    /// List of children hierarchy nodes.
    /// </summary>
    [JsonInclude]
    public IReadOnlyCollection<HierarchyNodeModel> Children { get; private set; }

    /// <summary>
    /// Datasource.
    /// </summary>
    public DataSource DataSource { get; set; }

    /// <summary>
    /// Description of the node.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// The entity id.
    /// </summary>
    public Guid EntityId { get; set; }

    /// <summary>
    /// Returns the value indicating of the node id refers to an entity.
    /// </summary>
    [JsonInclude]
    public bool IsLinkNode => EntityId != Guid.Empty && !EntityId.Equals(Id);

    /// <summary>
    /// Indicates if the node has some children nodes.
    /// </summary>
    [JsonInclude]
    public bool HasChildren { get; private set; }

    /// <summary>
    /// Name of the ICSS class of an icon.
    /// </summary>
    public string IconCssClass { get; set; }

    /// <summary>
    /// Node Id.
    /// </summary>
    [JsonInclude]
    public Guid Id { get; private set; }

    /// <summary>
    /// Node Name.
    /// </summary>
    [JsonInclude]
    public string Name { get; private set; }

    /// <summary>
    /// The name of the parent node of a workspace node.
    /// </summary>
    public string ParentName { get; set; }

    public string RelevantParentName { get; set; }

    public string Mnemonic { get; set; }

    /// <summary>
    /// Path of the entity in the hierarchy.
    /// </summary>
    public string Path { get; set; }

    /// <summary>
    /// Type name of the entity.
    /// </summary>
    public string TypeName { get; set; }

    /// <summary>
    /// Type of the node.
    /// </summary>
    public string Type
    {
        get => type;
        set
        {
            ValidationHelper.IsNotNullOrWhiteSpace(value, nameof(Type));
            type = value;
        }
    }

    /// <summary>
    /// Sets if the node has children.
    /// </summary>
    /// <param name="hasChildren"> True if the node has children, false otherwise.</param>
    /// <returns><see cref="HierarchyNodeModel"/></returns>
    public HierarchyNodeModel WithHasChildren(bool hasChildren)
    {
        HasChildren = hasChildren;
        return this;
    }

    /// <summary>
    /// Identifies the node as a datasource (leaf).
    /// </summary>
    /// <param name="dataSource">The data source of the node</param>
    /// <returns><see cref="HierarchyNodeModel"/></returns>
    public HierarchyNodeModel WithDataSource(DataSource dataSource)
    {
        ValidationHelper.IsNotNull(dataSource, nameof(dataSource));
        DataSource = dataSource;
        return this;
    }

    /// <summary>
    /// Sets the type of the node.
    /// </summary>
    /// <param name="type">The node type.</param>
    /// <returns><see cref="HierarchyNodeModel"/></returns>
    /// <remarks>There is no guarantee about type unicity between different enums.</remarks>
    [Obsolete("Use Type property setter instead. There is no guarantee about key uniqueness between different enums.")]
    public HierarchyNodeModel SetType(Enum type)
    {
        ValidationHelper.IsNotNull(type, nameof(type));
        Type = type.ToString();
        return this;
    }

    /// <summary>
    /// Sets the type of the node.
    /// </summary>
    /// <param name="type">The node type.</param>
    /// <returns><see cref="HierarchyNodeModel"/></returns>
    [Obsolete("Use Type property setter instead.")]
    public HierarchyNodeModel SetType(string type)
    {
        Type = type;
        return this;
    }

    /// <summary>
    /// Sets an arbitrary attribute on the node.
    /// </summary>
    /// <param name="name">The attribute name.</param>
    /// <param name="value">The attribute value.</param>
    /// <returns><see cref="HierarchyNodeModel"/></returns>
    public HierarchyNodeModel WithAttribute(string name, object value)
    {
        Attributes.Add(name, value);
        return this;
    }

    /// <summary>
    /// Add some tags to the hierarchy node.
    /// </summary>
    public HierarchyNodeModel WithTags(params string[] tags)
    {
        Tags.AddRange(tags);
        return this;
    }

    /// <summary>
    /// Add a tag to the hierarchy node.
    /// </summary>
    public HierarchyNodeModel WithTag(string tag)
    {
        Tags.Add(tag);
        return this;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // A null Path is shown as "_", for example "Pump => _".
        return $"{Name} => {Path ?? "_"}";
    }

    internal HierarchyNodeModel AddChild(HierarchyNodeModel node)
    {
        ValidationHelper.IsNotNull(node, nameof(node));
        // Adding a child always sets HasChildren, even if WithHasChildren(false) was called
        // earlier.
        HasChildren = true;
        children.Add(node);
        return this;
    }

    private static string BuildNodeName(LocalizableString hierarchyNodeName,
        LocalizableString hierarchyNodeLocalizableDisplayName)
    {
        // Without a display name the plain node name is kept.
        if (hierarchyNodeLocalizableDisplayName == null)
            return hierarchyNodeName;
        // Compared as text, so names that only differ in localization still count as the same.
        if (!hierarchyNodeName.ToString().Equals(hierarchyNodeLocalizableDisplayName.ToString()))
        {
            // For example, display name "Flow" on node "P1" gives "[Flow] P1".
            return $"[{hierarchyNodeLocalizableDisplayName}] {hierarchyNodeName}";
        }

        return hierarchyNodeName;
    }
}
