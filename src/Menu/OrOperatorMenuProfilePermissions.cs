namespace Lordetro.Em2s.Application.Menu;

using System.Collections.Generic;
using System.Threading.Tasks;
using FendaVia.Em2s;
using Authorization;

/// <summary>
///     Represents a set of profile permissions evaluated using the <c>OR</c> logical operator.
///     <para>
///         This class allows access to be granted if at least one of the specified <see cref="ProfilePermission"/> instances
///         satisfies the authorization check. An optional <see cref="MenuProfilePermissionsBase.NodeId"/> can be used to scope the permission check.
///     </para>
///     <para>
///         Use <c>Create</c> methods to instantiate this class with one or more <see cref="ProfilePermission"/>s and optionally a node ID.
///     </para>
/// </summary>
internal sealed class OrOperatorMenuProfilePermissions : MenuProfilePermissionsBase
{
    /// <summary>
    /// Checked in insertion order; the first permission that is granted decides the result.
    /// </summary>
    private readonly List<ProfilePermission> profilePermissions = [];

    /// <summary>
    ///     Initializes a new instance of the <see cref="OrOperatorMenuProfilePermissions"/> class using
    ///     the specified profile permissions and optional node ID.
    /// </summary>
    /// <param name="nodeId">The optional identifier of the node to perform the permission check against.</param>
    /// <param name="profilePermissions">One or more <see cref="ProfilePermission"/> instances to be evaluated using the <c>OR</c> operator.</param>
    private OrOperatorMenuProfilePermissions(Guid? nodeId = null, params ProfilePermission[] profilePermissions)
    {
        // An empty array is accepted, and IsGrantedAsync then denies access.
        this.profilePermissions.AddRange(profilePermissions);
        NodeId = nodeId;
    }

    /// <summary>
    /// Creates a new instance of <see cref="OrOperatorMenuProfilePermissions"/> using the specified profile permissions.
    /// </summary>
    /// <param name="profilePermissions">One or more <see cref="ProfilePermission"/> instances to be evaluated with the <c>OR</c> operator.</param>
    /// <returns>A new instance of <see cref="OrOperatorMenuProfilePermissions"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="profilePermissions"/> is <c>null</c>.</exception>
    public static OrOperatorMenuProfilePermissions Create(params ProfilePermission[] profilePermissions)
    {
        ValidationHelper.IsNotNull(profilePermissions, nameof(profilePermissions));

        // A null node id means each permission is checked as a plain profile permission.
        return new OrOperatorMenuProfilePermissions(null, profilePermissions);
    }

    /// <summary>
    /// Creates a new instance of <see cref="OrOperatorMenuProfilePermissions"/> using the specified node ID and profile permissions.
    /// </summary>
    /// <param name="nodeId">The ID of the node on which the permissions are evaluated.</param>
    /// <param name="profilePermissions">One or more <see cref="ProfilePermission"/> instances to be evaluated with the <c>OR</c> operator.</param>
    /// <returns>A new instance of <see cref="OrOperatorMenuProfilePermissions"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="profilePermissions"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">Thrown if <paramref name="nodeId"/> is not a valid identifier.</exception>
    public static OrOperatorMenuProfilePermissions Create(Guid nodeId, params ProfilePermission[] profilePermissions)
    {
        ValidationHelper.IsNotNull(profilePermissions, nameof(profilePermissions));
        // Rejects an invalid node id before any node-scoped check can be built from it.
        ValidationHelper.IsValidId(nodeId, nameof(nodeId));

        return new OrOperatorMenuProfilePermissions(nodeId, profilePermissions);
    }

    /// <inheritdoc/>
    public override async Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker)
    {
        // Stops at the first grant. With A denied and B granted, the result is true after two
        // checks and any later permissions are not checked.
        foreach (ProfilePermission profilePermission in profilePermissions)
        {
            // With a node id every permission is checked only against that node; a plain profile
            // permission is not used as a fallback.
            if (NodeId is not null)
            {
                if (!await authorizationChecker.IsGrantedAsync(profilePermission, new SecurableHierarchyNode(NodeId.Value)))
                {
                    continue;
                }

                return true;
            }

            if (await authorizationChecker.HasProfilePermission(profilePermission))
            {
                return true;
            }
        }

        // Also reached when the list is empty, so an empty OR denies access.
        return false;
    }
}
