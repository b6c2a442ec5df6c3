namespace Lordetro.Em2s.Application.Authorization;

internal static class AuthorizationConstants
{
    /// <summary>
    /// "CoreModule" module name.
    /// </summary>
    public const string CoreModule = "CoreModule";
}
