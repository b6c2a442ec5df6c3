using Lordetro.Em2s.Application.Authorization;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
/// Helps to create and manage menu permissions with a AND operator
/// </summary>
internal sealed class AndOperatorMenuPermissions : MenuPermissionsBase
{
    private readonly List<ApplicationPermission> permissions = new List<ApplicationPermission>();

    /// <summary>
    /// The array is copied, so later changes to the caller's array have no effect.
    /// </summary>
    private AndOperatorMenuPermissions(params ApplicationPermission[] permissions)
    {
        this.permissions.AddRange(permissions);
    }

    /// <summary>
    /// Create menu permissions with a AND operator
    /// </summary>
    /// <param name="permissions">Permissions definition</param>
    /// <returns>A new instance of menu permissions</returns>
    /// <exception cref="ArgumentNullException"><paramref name="permissions"/> is null</exception>
    public static AndOperatorMenuPermissions Create(params ApplicationPermission[] permissions)
    {
        ValidationHelper.IsNotNull(permissions, nameof(permissions));

        return new AndOperatorMenuPermissions(permissions);
    }

    public override async Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker)
    {
        // Checks run in order and stop at the first denial, so later checks are never awaited. An
        // empty list is granted.
        foreach (var permission in permissions)
        {
            if (await authorizationChecker.IsGrantedAsync(permission) == false)
                return false;

        }

        return true;
    }
}
