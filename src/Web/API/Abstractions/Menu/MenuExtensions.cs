using Lordetro.Em2s.Application.Authorization;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
/// Extension methods for <see cref="MenuItemBase"/>.
/// </summary>
public static class MenuExtensions
{
    /// <summary>
    /// Gets a value indicating whether the menu item is granted.
    /// </summary>
    /// <returns><see langword="true" /> if the menu item is granted; otherwise <see langword="false" />.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="menuitemBase"/> is null</exception>
    public static async Task<bool> IsGrantedAsync(this MenuItemBase menuitemBase, IAuthorizationChecker authorizationChecker)
    {
        // Permissions and profile permissions must all be granted, checked in order with early
        // exit. For roles, any one is enough, and an empty role list places no restriction.
        ValidationHelper.IsNotNull(menuitemBase, nameof(menuitemBase));

        //must fill all permissions
        foreach (var permission in menuitemBase.Permissions)
        {
            if (!await permission.IsGrantedAsync(authorizationChecker))
                return false;
        }

        //must be confirm all profile permissions
        foreach (var permission in menuitemBase.ProfilePermissions)
        {
            if (!await permission.IsGrantedAsync(authorizationChecker))
                return false;
        }

        //must fill at least one permission on roles
        if (menuitemBase.Roles.Count == 0)
        {
            return true;
        }

        foreach (var role in menuitemBase.Roles)
        {
            if (await authorizationChecker.HasRole(role))
                return true;
        }

        return false;
    }
}
