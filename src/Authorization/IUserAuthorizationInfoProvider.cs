/*
 * Builds authorization info for a claims principal, then uses it to get a user's profile
 * permissions on a hierarchy node.
 */
using System.Security.Claims;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Authorization;

public interface IUserAuthorizationInfoProvider
{
    public Task<UserAuthorizationInfo> GetUserAuthorizationInfoAsync(ClaimsPrincipal user);

    public ProfilePermission[] GetUserEntityProfiles(SecurableHierarchyNode node, UserAuthorizationInfo userAuthorizationInfo);
}
