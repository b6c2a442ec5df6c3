using FendaVia.Em2s;
using Lordetro.Em2s.Application.Authorization;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
/// Base for menu permission expressions.
/// </summary>
public abstract class MenuPermissionsBase
{
    /// <summary>
    /// Checks if the menu permission is granted.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    public abstract Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker);
}

/// <summary>
/// Grants access when any one of its permissions is granted.
/// </summary>
internal sealed class OrOperatorMenuPermissions : MenuPermissionsBase
{
    private readonly List<ApplicationPermission> permissions = new();

    private OrOperatorMenuPermissions(params ApplicationPermission[] applicationpermissions)
    {
        // Copied into a private list, so changing the caller's array afterwards has no effect.
        permissions.AddRange(applicationpermissions);
    }

    /// <summary>
    /// Creates an instance of <see cref="OrOperatorMenuPermissions"/>.
    /// </summary>
    /// <param name="applicationpermissions">The application permissions to be combined with an OR operator.</param>
    public static OrOperatorMenuPermissions Create(params ApplicationPermission[] applicationpermissions)
    {
        ValidationHelper.IsNotNull(applicationpermissions, nameof(applicationpermissions));
        return new OrOperatorMenuPermissions(applicationpermissions);
    }

    /// <inheritdoc />
    public override async Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker)
    {
        // Checked in order, one at a time, and stops at the first grant, so later permissions may
        // never be checked.
        foreach (var applicationPermission in permissions)
        {
            var isGranted = await authorizationChecker.IsGrantedAsync(applicationPermission).ConfigureAwait(false);
            if (isGranted)
            {
                return true;
            }
        }

        // An empty permission list is never granted.
        return false;
    }
}

internal sealed class SingleMenuPermission : MenuPermissionsBase
{
    private readonly ApplicationPermission permission;

    private SingleMenuPermission(ApplicationPermission applicationPermission)
    {
        permission = applicationPermission;
    }

    /// <summary>
    /// Creates an instance of <see cref="SingleMenuPermission"/>.
    /// </summary>
    /// <param name="applicationPermission">The application permission.</param>
    public static SingleMenuPermission Create(ApplicationPermission applicationPermission)
    {
        ValidationHelper.IsNotNull(applicationPermission, nameof(applicationPermission));
        return new SingleMenuPermission(applicationPermission);
    }

    /// <inheritdoc />
    public override Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker)
    {
        // The checker's task is returned as is, so this adds no async state machine.
        return authorizationChecker.IsGrantedAsync(permission);
    }
}
