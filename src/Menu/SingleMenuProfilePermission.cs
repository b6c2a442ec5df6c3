namespace Lordetro.Em2s.Application.Menu;

using System.Threading.Tasks;
using FendaVia.Em2s;
using Authorization;

/// <summary>
///     Represents a menu item access control mechanism based on a single profile permission,
///     optionally scoped to a specific hierarchy node.
///     <para>
///     This class encapsulates a single <see cref="ProfilePermission"/> and can be used
///     to determine whether a user is granted access to a given menu item.
///     </para>
/// </summary>
internal sealed class SingleMenuProfilePermission : MenuProfilePermissionsBase
{
    /// <summary>
    /// Never null when built through Create, because both factories check it.
    /// </summary>
    private readonly ProfilePermission profilePermission;

    /// <summary>
    ///     Initializes a new instance of the <see cref="SingleMenuProfilePermission"/> class
    ///     using a single profile permission and an optional node identifier.
    /// </summary>
    /// <param name="profilePermission">The profile permission to evaluate.</param>
    /// <param name="nodeId">The optional node ID for contextual permission checks.</param>
    private SingleMenuProfilePermission(ProfilePermission profilePermission, Guid? nodeId = null)
    {
        // The constructor does no checks itself; the Create methods validate their arguments
        // before calling it.
        this.profilePermission = profilePermission;
        NodeId = nodeId;
    }

    /// <summary>
    ///     Creates a new instance of <see cref="SingleMenuProfilePermission"/> using
    ///     the specified profile permission.
    /// </summary>
    /// <param name="profilePermission">The profile permission to use for access control.</param>
    /// <returns>A new <see cref="SingleMenuProfilePermission"/> instance.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="profilePermission"/> is <c>null</c>.</exception>
    public static SingleMenuProfilePermission Create(ProfilePermission profilePermission)
    {
        ValidationHelper.IsNotNull(profilePermission, nameof(profilePermission));

        return new SingleMenuProfilePermission(profilePermission);
    }

    /// <summary>
    ///     Creates a new instance of <see cref="SingleMenuProfilePermission"/> using
    ///     the specified profile permission and node identifier.
    /// </summary>
    /// <param name="profilePermission">The profile permission to use for access control.</param>
    /// <param name="nodeId">The ID of the node where permission checks are evaluated.</param>
    /// <returns>A new <see cref="SingleMenuProfilePermission"/> instance.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="profilePermission"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">Thrown if <paramref name="nodeId"/> is invalid.</exception>
    public static SingleMenuProfilePermission Create(ProfilePermission profilePermission, Guid nodeId)
    {
        ValidationHelper.IsNotNull(profilePermission, nameof(profilePermission));
        ValidationHelper.IsValidId(nodeId, nameof(nodeId));

        // Only a valid node id reaches the node-scoped branch of IsGrantedAsync.
        return new SingleMenuProfilePermission(profilePermission, nodeId);
    }

    /// <inheritdoc/>
    public override async Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker)
    {
        // A node id turns this into a node-scoped check; without one only the profile permission
        // is checked.
        if (NodeId is not null)
        {
            // The node-scoped check replaces the plain profile check; the plain check is not run
            // as well.
            if (!await authorizationChecker.IsGrantedAsync(profilePermission, new SecurableHierarchyNode(NodeId.Value)))
            {
                return false;
            }

            return true;
        }

        if (!await authorizationChecker.HasProfilePermission(profilePermission))
        {
            return false;
        }

        return true;
    }
}
