namespace Lordetro.Em2s.Application.Menu;

using Authorization;

/// <summary>
///     Represents the base class for evaluating access permissions for a menu item
///     based on user profile permissions within an EM2S application hierarchy.
/// </summary>
public abstract class MenuProfilePermissionsBase
{
    /// <summary>
    ///     Asynchronously determines whether access is granted based on the provided
    ///     authorization checker and the configured profile permissions and, optionally,
    ///     a specific hierarchy node in which the profile permission must be granted.
    /// </summary>
    /// <param name="authorizationChecker">The service used to perform permission checks.</param>
    /// <returns>
    ///     <c>true</c> if the user is authorized for the specified profile permissions within
    ///     the associated node context; otherwise, <c>false</c>.
    /// </returns>
    public abstract Task<bool> IsGrantedAsync(IAuthorizationChecker authorizationChecker);

    /// <summary>
    ///     Gets or sets the optional identifier of the node to evaluate the permissions.
    /// </summary>
    public Guid? NodeId { get; init; }
}
