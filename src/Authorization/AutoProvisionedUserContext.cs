using System.Collections.ObjectModel;
using System.Security.Claims;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// This class contains information from token to provision user in ERM.
/// User is created if profile granted by external authentication in one of hierarchy node.
/// </summary>
public class AutoProvisionedUserContext
{
    /// <summary>
    /// Both lists grow only through AddRole and AddProfile. Duplicates are kept, so adding the same
    /// profile twice on one node yields two entries.
    /// </summary>
    private readonly Collection<AutoProvisionedUserAssignedProfile> assignedProfiles = new();
    private readonly Collection<Enum> assignedRoles = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoProvisionedUserContext"/> class.
    /// </summary>
    /// <param name="user">The security principal.</param>
    public AutoProvisionedUserContext(ClaimsPrincipal user)
    {
        // The principal is cloned so later changes to the caller's ClaimsPrincipal do not show up
        // here. A null user throws at this call.
        User = user.Clone();
        // The read-only wrappers are views over the private lists, not copies, so profiles added
        // after construction appear in AssignedProfiles.
        AssignedProfiles = new ReadOnlyCollection<AutoProvisionedUserAssignedProfile>(assignedProfiles);
        AssignedRoles = new ReadOnlyCollection<Enum>(assignedRoles);
    }

    /// <summary>
    /// Gets the assigned profiles.
    /// </summary>
    public IReadOnlyCollection<AutoProvisionedUserAssignedProfile> AssignedProfiles { get; }

    /// <summary>
    /// Gets the assigned roles.
    /// </summary>
    public IReadOnlyCollection<Enum> AssignedRoles { get; }

    /// <summary>
    /// Gets the security principal.
    /// </summary>
    public ClaimsPrincipal User { get; }

    /// <summary>
    /// Grant user the requested role to use ERM (nothing more in Environment Manager 2.0).
    /// 0 to n roles can be added.
    /// </summary>
    /// <param name="role">The role.</param>
    /// <returns>The current instance.</returns>
    public AutoProvisionedUserContext AddRole(Enum role)
    {
        assignedRoles.Add(role);
        return this;
    }

    /// <summary>
    /// Grant user the requested profile for this duration in the provided hierarchy node.
    /// 0 to n profiles can be added.
    /// </summary>
    /// <param name="profile">The profile.</param>
    /// <param name="hierarchyNodeId">The hierarchy node identifier.</param>
    /// <param name="hierarchyNodeName">Name of the hierarchy node.</param>
    /// <returns>The current instance.</returns>
    public AutoProvisionedUserContext AddProfile(Enum profile, Guid hierarchyNodeId, string hierarchyNodeName)
    {
        // No null check on hierarchyNodeName, and no check that the node exists; the entry is only
        // recorded for whoever consumes AssignedProfiles.
        assignedProfiles.Add(new AutoProvisionedUserAssignedProfile(profile, hierarchyNodeId, hierarchyNodeName));
        return this;
    }
}
