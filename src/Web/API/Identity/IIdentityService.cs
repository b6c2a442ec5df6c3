/*
 * Read-only access to the current user's identifier and claims principal.
 */
namespace Lordetro.Em2s.Application.Web.API.Identity;

using System.Security.Claims;

public interface IIdentityService
{
    string CurrentUserId { get; }

    ClaimsPrincipal CurrentUser { get; }
}
