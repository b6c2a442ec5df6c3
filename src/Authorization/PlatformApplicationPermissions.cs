using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Define the application permissions available for Enversion platform role.
/// </summary>
public static class PlatformApplicationPermissions
{
    /// <summary>
    /// Permission defining if user can access configurator in read only.
    /// </summary>
    public static readonly ApplicationPermission AccessConfiguratorInReadOnlyMode = ApplicationPermission.Create("CoreModule", nameof(AccessConfiguratorInReadOnlyMode), LocalizableString.FromResource(() => AuthorizationResources.AccessConfiguratorInReadOnlyModePermission));

    /// <summary>
    /// Permission defining if user can manage workspace public views.
    /// </summary>
    public static readonly ApplicationPermission ManagerPublicViews = ApplicationPermission.Create("CoreModule", nameof(ManagerPublicViews), LocalizableString.FromResource(() => AuthorizationResources.ManagerPublicViewsPermission));

    /// <summary>
    /// Permission defining if user can access audit logs
    /// </summary>
    public static readonly ApplicationPermission AccessAuditLogs = ApplicationPermission.Create("CoreModule", nameof(AccessAuditLogs), LocalizableString.FromResource(() => AuthorizationResources.AccessAuditLogPermission));

    /// <summary>
    /// Permission defining if user can access to configurator in Edition mode.
    /// </summary>
    public static readonly ApplicationPermission AccessConfiguratorInEdition = ApplicationPermission.Create("CoreModule", nameof(AccessConfiguratorInEdition), LocalizableString.FromResource(() => AuthorizationResources.AccessConfiguratorInEditionPermission), AccessConfiguratorInReadOnlyMode);
}
