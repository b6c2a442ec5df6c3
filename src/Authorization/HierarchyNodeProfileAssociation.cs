namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Define the profiles associated to a node.
/// When receiving this information from the client, the node ID has to be provided, but other information is not taken into account.
/// When this class is used to provide profiles of current user, every properties are filled.
/// </summary>
public class HierarchyNodeProfileAssociation
{
    /// <remarks>
    /// Used for JSON deserialization.
    /// </remarks>
    public HierarchyNodeProfileAssociation()
        : this(Guid.Empty, Array.Empty<string>())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HierarchyNodeProfileAssociation"/> class.
    /// </summary>
    /// <param name="nodeId">The node unique identifier.</param>
    /// <param name="profiles">The profiles of a user or permissible actions.</param>
    public HierarchyNodeProfileAssociation(Guid nodeId, params string[] profiles)
    {
        // Profiles falls back to an empty array when null is passed explicitly. A call with no
        // profiles already yields an empty array through params.
        NodeId = nodeId;
        Profiles = profiles ?? Array.Empty<string>();
        // ManageableProfiles starts empty here and is filled only through the copy constructor or
        // an init setter.
        ManageableProfiles = Array.Empty<string>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HierarchyNodeProfileAssociation" /> class by copying another one.
    /// </summary>
    /// <param name="association">The association from which profiles are copied.</param>
    public HierarchyNodeProfileAssociation(HierarchyNodeProfileAssociation association)
        : this(association.NodeId, association.Profiles)
    {
        // The copy shares the source's Profiles and ManageableProfiles arrays rather than cloning
        // them, so writing to an element in one is seen in the other.
        NodeDisplayName = association.NodeDisplayName;
        ManageableProfiles = association.ManageableProfiles;
    }

    /// <summary>
    /// Gets the node identifier.
    /// </summary>
    public Guid NodeId { get; init; }

    /// <summary>
    /// Gets the node display name.
    /// </summary>
    public string? NodeDisplayName { get; init; }

    /// <summary>
    /// Gets the profiles.
    /// </summary>
    public string[] Profiles { get; init; }

    /// <summary>
    /// Gets the assignable profiles (i.e. that could be given to another user by the current one).
    /// </summary>
    public string[] ManageableProfiles { get; init; }
}
