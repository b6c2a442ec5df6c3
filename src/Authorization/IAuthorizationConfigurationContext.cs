using System;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Service for registering all permissions.
/// </summary>
public interface IAuthorizationConfigurationContext
{
    /// <summary>
    /// Profiles carry ProfilePermissions, while roles carry ApplicationPermissions; the two kinds
    /// are kept apart.
    /// </summary>
    void AddProfile(Enum profile, LocalizableString displayName, params ProfilePermission[] permissions);

    void AddRole(Enum role, LocalizableString displayName, params ApplicationPermission[] permissions);

    /// <summary>
    /// Adds permissions to a profile; the role overload does the same for roles.
    /// </summary>
    void GrantPermissionsForProfile(Enum profile, params ProfilePermission[] permissions);

    void GrantPermissionsForRole(Enum role, params ApplicationPermission[] permissions);

    /// <summary>
    /// Registers a permission to be managed.
    /// </summary>
    void RegisterPermission(ProfilePermission permission);
}
