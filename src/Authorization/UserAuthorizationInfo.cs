using System.Security.Claims;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Gives the ability to check and get user's authorization information
/// </summary>
public class UserAuthorizationInfo
{
    #region Constructors

    private UserAuthorizationInfo(ClaimsPrincipal user)
    {
        User = user;
    }

    #endregion

    #region Properties

    public HierarchyNodeProfileDefinitions[] Profiles { get; private set; }

    public RoleDefinition[] Roles { get; private set; }

    public ClaimsPrincipal User { get; }

    /// <summary>
    /// True as soon as any assigned role is an admin role; false when there are no roles.
    /// </summary>
    public bool IsAdministrator => Roles.Any(r => r.IsAdminRole);

    #endregion Properties

    #region factory methods

    /// <summary>
    /// Creates a new instance of <see cref="UserAuthorizationInfo" />.
    /// </summary>
    /// <param name="user">the authenticated user</param>
    public static UserAuthorizationInfo Create(ClaimsPrincipal user, RoleDefinition[] roles = null, HierarchyNodeProfileDefinitions[] profiles = null)
    {
        // Null role or profile arrays become empty arrays, so callers can enumerate them without
        // null checks.
        return new UserAuthorizationInfo(user)
        {
            Roles = roles ?? Array.Empty<RoleDefinition>(),
            Profiles = profiles ?? Array.Empty<HierarchyNodeProfileDefinitions>()
        };
    }

    #endregion factory methods

    #region methods

    public bool HasRole(RoleDefinition role)
    {
        // Membership is by role id, as profiles and permissions are compared.
        return Roles.Any(r => r.Id == role.Id);
    }

    #endregion methods
}
