namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Provides extension methods for <see cref="IAuthorizationChecker"/> interface.
/// </summary>
public static class AuthorizationCheckerExtensions
{
    /// <summary>
    /// Returns true if the current user has the <see cref="PlatformRoles.Administrator"/> role.
    /// </summary>
    /// <param name="authorizationChecker">An <see cref="IAuthorizationChecker"/> instance.</param>
    /// <returns>True or False based on if the current user has the <see cref="PlatformRoles.Administrator"/> role.</returns>
    public static Task<bool> IsCurrentUserAdmin(this IAuthorizationChecker authorizationChecker) {
        // Checks only the administrator role, so a user with equivalent permissions but not that
        // role returns false.
        return authorizationChecker.HasRole(PlatformRoles.Administrator);
    }
}
