/*
 * Looks up permission, profile and role definitions by name; the plural lookups take any number of
 * names as a filter.
 */
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Authorization;

public interface IAuthorizationProvider
{
    Task<PermissionDefinition> GetPermissionAsync(string permission);

    Task<ProfileDefinition> GetProfileAsync(string profile);

    Task<ProfileDefinition[]> GetProfilesAsync(params string[] filter);

    Task<RoleDefinition> GetRoleAsync(string role);

    Task<RoleDefinition[]> GetRolesAsync(params string[] filter);
}
