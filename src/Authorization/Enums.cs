/*
 * Permission definition kinds, platform roles and platform profiles used by authorization.
 */
namespace Lordetro.Em2s.Application.Authorization;

public enum PermissionDefinitionType : byte
{
    None = 0,
    Application = 1,
    Profile = 2
}

public enum PlatformRoles
{
    User,
    Configurator,
    /// <summary>
    /// The explicit 2 matches Administrator's implicit position, so ConfigurationViewer is 3.
    /// </summary>
    Administrator = 2,
    ConfigurationViewer
}

public enum PlatformProfiles
{
    Viewer,
    DataManager,
    LocalAdmin
}
