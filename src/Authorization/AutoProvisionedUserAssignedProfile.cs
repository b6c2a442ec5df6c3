namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// This class provide information about user profile and workspace to where user should be added.
/// It cannot be constructed outside of the <see cref="AutoProvisionedUserContext"/> class.
/// </summary>
public class AutoProvisionedUserAssignedProfile
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AutoProvisionedUserAssignedProfile"/> class.
    /// </summary>
    /// <param name="profile">The profile.</param>
    /// <param name="hierarchyNodeId">The hierarchy node identifier.</param>
    /// <param name="hierarchyNodeName">Name of the hierarchy node.</param>
    internal AutoProvisionedUserAssignedProfile(Enum profile, Guid hierarchyNodeId, string hierarchyNodeName)
    {
        // Stored as given with no null or range check; a null profile or name would fail only
        // where it is later read. The constructor is internal, so callers in other assemblies get
        // instances only through AddProfile.
        Profile = profile;
        HierarchyNodeId = hierarchyNodeId;
        HierarchyNodeName = hierarchyNodeName;
    }

    /// <summary>
    /// Gets the hierarchy node identifier.
    /// </summary>
    public Guid HierarchyNodeId { get; }

    /// <summary>
    /// Gets the profile.
    /// </summary>
    public Enum Profile { get; }

    /// <summary>
    /// Gets the name of the hierarchy node.
    /// </summary>
    public string HierarchyNodeName { get; }
}
