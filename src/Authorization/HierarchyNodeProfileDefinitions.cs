namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Associate set of profiles to an <see cref="SecurableHierarchyNode" />.
/// </summary>
public class HierarchyNodeProfileDefinitions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="HierarchyNodeProfileDefinitions" /> class.
    /// </summary>
    /// <param name="nodeId">The node unique identifier.</param>
    /// <param name="profiles">The profiles.</param>
    public HierarchyNodeProfileDefinitions(Guid nodeId, params ProfileDefinition[] profiles)
    {
        // Profiles is never null: an explicit null array becomes empty. Duplicate profile
        // definitions are kept as given.
        NodeId = nodeId;
        Profiles = profiles ?? Array.Empty<ProfileDefinition>();
    }

    /// <summary>
    /// Gets the node identifier.
    /// </summary>
    public Guid NodeId { get; }

    /// <summary>
    /// Gets the profiles.
    /// </summary>
    public ProfileDefinition[] Profiles { get; }
}
