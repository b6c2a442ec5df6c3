/*
 * Checks, asynchronously, application permissions, profile permissions on a securable hierarchy
 * node, profiles and roles; none of these methods take a user.
 */
using System;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Authorization;

public interface IAuthorizationChecker
{
    Task<bool> IsGrantedAsync(ApplicationPermission permission);

    Task<bool> IsGrantedAsync(ProfilePermission permission, SecurableHierarchyNode node);

    Task<bool> HasProfilePermission(ProfilePermission profilePermission);

    Task<bool> HasProfileDefinition(ProfileDefinition profileDefinition);

    Task<bool> HasRole(RoleDefinition role);

    /// <summary>
    /// This overload takes a role as an enum value, such as a PlatformRoles member, rather than as
    /// a RoleDefinition.
    /// </summary>
    Task<bool> HasRole(Enum role);
}
