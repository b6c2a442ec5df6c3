using System;
using Microsoft.AspNetCore.Http;

namespace Lordetro.Em2s.Application.Foundation.Hosting;

/// <summary>
///     Provides logic used to resolve the identity authority from incoming http requests.
/// </summary>
public interface IIdentityAuthorityResolver
{
    /// <summary>
    ///     Gets the identity authority from a request.
    /// </summary>
    /// <param name="request">
    ///     Request.
    /// </param>
    /// <returns>
    ///     Identity authority. Null if no such information is attached to the request.
    /// </returns>
    Uri? GetAuthority(HttpRequest request);
}
