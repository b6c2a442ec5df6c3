using Microsoft.AspNetCore.Authorization;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// This attribute provide a more convenient way to define permission verification directly from a profile, a role or a permission name.
/// </summary>
/// <seealso cref="AuthorizeAttribute" />
[AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
public class GrantAttribute : AuthorizeAttribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GrantAttribute" /> class.
    /// </summary>
    /// <param name="authorization">The profile you want to verify.</param>
    public GrantAttribute(PlatformProfiles authorization)
        : base(authorization.ToString())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GrantAttribute" /> class.
    /// </summary>
    /// <param name="authorization">The role you want to verify.</param>
    public GrantAttribute(PlatformRoles authorization)
        : base(authorization.ToString())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GrantAttribute" /> class.
    /// </summary>
    /// <param name="permission">The name of the permission to check.</param>
    public GrantAttribute(string permission)
        : base(permission)
    {
    }
}
