namespace Lordetro.Em2s.Application.Menu;

using System.Collections.Generic;
using System.Threading.Tasks;
using FendaVia.Em2s;
using Authorization;

/// <summary>
///     Represents a collection of profile permissions evaluated using the <c>AND</c> operator.
///     <para>
///     This class is used to grant access only if all specified profile permissions are satisfied.
///     Optionally, access can be conditioned on a specific hierarchy node.
///     </para>
/// </summary>
internal sealed class AndOperatorMenuProfilePermissions : MenuProfilePermissionsBase
{
    /// <summary>
    /// Checked in insertion order; the first permission that is denied decides the result.
    /// </summary>
    private readonly List<ProfilePermission> profilePermissions = [];

    /// <summary>
    ///     Initializes a new instance of the <see cref="AndOperatorMenuProfilePermissions"/> class
    ///     using a sequence of profile permissions and an optional node identifier.
    /// </summary>
    /// <param name="nodeId">The optional identifier of the node to check for node-specific permissions.</param>
    /// <param name="profilePermissions">
    ///     One or more <see cref="ProfilePermission"/> instances to be evaluated with the <c>AND</c> operator.
    /// </param>
    private AndOperatorMenuProfilePermissions(Guid? nodeId, params ProfilePermission[] profilePermissions)
    {
        // An empty array is accepted and leaves the list empty, in which case IsGrantedAsync
        // grants access.
        this.profilePermissions.AddRange(profilePermissions);
        NodeId = nodeId;
    }

    /// <summary>
    ///     Creates a new instance of <see cref="AndOperatorMenuProfilePermissions"/> using
    ///     the specified profile permissions.
    /// </summary>
    /// <param name="profilePermissions">One or more <see cref="ProfilePermission"/> instances.</param>
    /// <returns>A new instance of <see cref="AndOperatorMenuProfilePermissions"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="profilePermissions"/> is <c>null</c>.</exception>
    public static AndOperatorMenuProfilePermissions Create(params ProfilePermission[] profilePermissions)
    {
        ValidationHelper.IsNotNull(profilePermissions, nameof(profilePermissions));

        // A null node id means each permission is checked as a plain profile permission.
        return new AndOperatorMenuProfilePermissions(null, profilePermissions);
    }

    /// <summary>
    ///     Creates a new instance of <see cref="AndOperatorMenuProfilePermissions"/> using
    ///     the specified node ID and profile permissions.
    /// </summary>
    /// <param name="nodeId">The ID of the node where permissions are evaluated.</param>
    /// <param name="profilePermissions">One or more <see cref="ProfilePermission"/> instances.</param>
    /// <returns>A new instance of <see cref="AndOperatorMenuProfilePermissions"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if <paramref name="profilePermissions"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">Thrown if <paramref name="nodeId"/> is invalid.</exception>
    public static AndOperatorMenuProfilePermissions Create(Guid nodeId, params ProfilePermission[] profilePermissions)
    {
        ValidationHelper.IsNotNull(profilePermissions, nameof(profilePermissions));
        // Rejects an invalid node id so that a node-scoped check is never made against it.
        ValidationHelper.IsValidId(nodeId, nameof(nodeId));

        return new AndOperatorMenuProfilePermissions(nodeId, profilePermissions);
    }

    /// <inheritdoc/>
    public override async Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker)
    {
        // Stops at the first denial, so later permissions are not checked. With A granted and B
        // denied, the result is false after two checks.
        foreach (ProfilePermission profilePermission in profilePermissions)
        {
            // With a node id, every permission is checked against that node instead of as a plain
            // profile permission; the two kinds of check are never mixed.
            if (NodeId is not null)
            {
                if (!await authorizationChecker.IsGrantedAsync(profilePermission, new SecurableHierarchyNode(NodeId.Value)))
                {
                    return false;
                }

                continue;
            }

            if (!await authorizationChecker.HasProfilePermission(profilePermission))
            {
                return false;
            }
        }

        // Also reached when the list is empty, so an empty AND grants access.
        return true;
    }
}
