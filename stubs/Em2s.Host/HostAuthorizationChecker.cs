// Stand-in for the platform's authorization checker of the caller: it answers from the host's
// in-memory catalogue for the signed-in user, whose role claims name the roles and profiles held.
// Sign-in is not rebuilt, so no one is signed in and nothing is granted.
using System.Security.Claims;
using Lordetro.Em2s.Application.Authorization;
using Microsoft.AspNetCore.Http;

namespace FendaVia.Em2s.Runtime.Hosting;

public class HostAuthorizationChecker(IHttpContextAccessor httpContextAccessor, IAuthorizationProvider provider) : IAuthorizationChecker
{
    public async Task<bool> IsGrantedAsync(ApplicationPermission permission) =>
        (await provider.GetRolesAsync()).Any(r => Holds(r.Name) && r.Permissions.Any(p => p.Id == permission.Id));

    /// <summary>The catalogue gives profiles to users, not per node: the node is not looked at.</summary>
    public Task<bool> IsGrantedAsync(ProfilePermission permission, SecurableHierarchyNode node) => HasProfilePermission(permission);

    public async Task<bool> HasProfilePermission(ProfilePermission profilePermission) =>
        (await provider.GetProfilesAsync()).Any(p => Holds(p.Name) && p.Permissions.Any(x => x.Id == profilePermission.Id));

    public Task<bool> HasProfileDefinition(ProfileDefinition profileDefinition) => Task.FromResult(Holds(profileDefinition.Name));

    public Task<bool> HasRole(RoleDefinition role) => Task.FromResult(Holds(role.Name));

    public Task<bool> HasRole(Enum role) => Task.FromResult(Holds(role.ToString()));

    private bool Holds(string name)
    {
        ClaimsPrincipal user = httpContextAccessor.HttpContext?.User;
        return user?.Identity?.IsAuthenticated == true && user.IsInRole(name);
    }
}
