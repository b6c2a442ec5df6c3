using System.Diagnostics.CodeAnalysis;

using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Define the hierarchical permissions available for Enversion platform.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "Static Data. DO NOT take into account for code coverage")]
public static class PlatformHierarchicalPermissions
{
    /// <summary>
    /// Define the workspace access permission.
    /// </summary>
    public static readonly ProfilePermission WorkspaceAccess = ProfilePermission.Create("CoreModule", nameof(WorkspaceAccess), LocalizableString.FromResource(() => AuthorizationResources.WorkspaceAccessPermission));

    /// <summary>
    /// Define the view data permission.
    /// </summary>
    public static readonly ProfilePermission ViewData = ProfilePermission.Create("CoreModule", nameof(ViewData), LocalizableString.FromResource(() => AuthorizationResources.ViewDataPermission), WorkspaceAccess);

    /// <summary>
    /// Define the data validation permission.
    /// </summary>
    public static readonly ProfilePermission DataValidation = ProfilePermission.Create("CoreModule", nameof(DataValidation), LocalizableString.FromResource(() => AuthorizationResources.DataValidationPermission), WorkspaceAccess);

    /// <summary>
    /// Define the data administration permission.
    /// </summary>
    public static readonly ProfilePermission DataAdministration = ProfilePermission.Create("CoreModule", nameof(DataAdministration), LocalizableString.FromResource(() => AuthorizationResources.DataAdministrationPermission), WorkspaceAccess);

    /// <summary>
    /// Define the time series manual data entry permission.
    /// </summary>
    public static readonly ProfilePermission TimeSeriesManualDataEntry = ProfilePermission.Create("CoreModule", nameof(TimeSeriesManualDataEntry), LocalizableString.FromResource(() => AuthorizationResources.ManualDataEntryPermission), WorkspaceAccess);

    /// <summary>
    /// Define the dashboard access permission.
    /// </summary>
    public static readonly ProfilePermission DashboardAccess = ProfilePermission.Create("CoreModule", nameof(DashboardAccess), LocalizableString.FromResource(() => AuthorizationResources.DashboardAccessPermission));

    /// <summary>
    /// Define the dashboard edition permission.
    /// </summary>
    public static readonly ProfilePermission DashboardEdition = ProfilePermission.Create("CoreModule", nameof(DashboardEdition), LocalizableString.FromResource(() => AuthorizationResources.DashboardEditionPermission));

    /// <summary>
    /// Define the permission for we can edit workspace public views.
    /// </summary>
    public static readonly ProfilePermission WorkspacePublicViewsEdition = ProfilePermission.Create("CoreModule", nameof(WorkspacePublicViewsEdition), LocalizableString.FromResource(() => AuthorizationResources.ManagerPublicViewsPermission), WorkspaceAccess);

    /// <summary>
    /// Define the permission of local user administrator.
    /// </summary>
    public static readonly ProfilePermission ManageUser = ProfilePermission.Create("CoreModule", nameof(ManageUser), LocalizableString.FromResource(() => AuthorizationResources.UserManagerPermission));

    /// <summary>
    /// Define the permission to view entity comment.
    /// </summary>
    public static readonly ProfilePermission ViewEntityComment = ProfilePermission.Create("CoreModule", nameof(ViewEntityComment), LocalizableString.FromResource(() => AuthorizationResources.ViewEntityCommentPermission));

    /// <summary>
    /// Define the permission to manage entity comment.
    /// </summary>
    public static readonly ProfilePermission ManageEntityComment = ProfilePermission.Create("CoreModule", nameof(ManageEntityComment), LocalizableString.FromResource(() => AuthorizationResources.ManageEntityCommentPermission));

    /// <summary>
    /// Define the permission for creating or updating entities from workspace.
    /// </summary>
    public static readonly ProfilePermission ConfigureEntityFromWorkspace = ProfilePermission.Create("CoreModule", nameof(ConfigureEntityFromWorkspace), LocalizableString.FromResource(() => AuthorizationResources.ConfigureEntityFromWorkspacePermission));

    /// <summary>
    /// Define the acquisition and ingestion of external data permission.
    /// </summary>
    public static readonly ProfilePermission AcquisitionAccess = ProfilePermission.Create("CoreModule", nameof(AcquisitionAccess), LocalizableString.FromResource(() => AuthorizationResources.AcquisitionAccessPermission));
}
