using FendaVia.Em2s;

using Lordetro.Em2s.Application.Authorization;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Provide helper method to verify user permissions either synchronously or not from a <see cref="IAuthorizationChecker"/>.
/// </summary>
public static class AuthorizationCheckerHelper
{
    /// <summary>
    /// Verify if user can enter time series data manually from hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can enter time series data manually from the provided node; otherwise false </returns>
    [Obsolete("Use async alternative, multiple sync over async call are costly.")]
    public static bool CanEnterTimeSeriesDataInWorkspace(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => AsyncHelper.RunSynchronously(() => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.TimeSeriesManualDataEntry, hierarchyNodeId));

    /// <summary>
    /// Verify if user can enter time series data manually from hierarchy node (Asynchronously).
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can enter time series data manually from the provided node; otherwise false </returns>
    public static Task<bool> CanEnterTimeSeriesDataInWorkspaceAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.TimeSeriesManualDataEntry, hierarchyNodeId);

    /// <summary>
    /// Verify if user can access Data Administration tool from hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can access to the Data Administration tool; otherwise false </returns>
    [Obsolete("Use async alternative, multiple sync over async call are costly.")]
    public static bool CanAccessDataAdministrationTool(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => AsyncHelper.RunSynchronously(() => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DataAdministration, hierarchyNodeId));

    /// <summary>
    /// Verify if user can access Data Administration tool from hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can access to the Data Administration tool; otherwise false </returns>
    public static Task<bool> CanAccessDataAdministrationToolAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DataAdministration, hierarchyNodeId);

    /// <summary>
    /// Verify if user can edit and validate time series data (complete, update and delete records) from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can edit time series data manually from this node; otherwise false </returns>
    [Obsolete("Use async alternative, multiple sync over async call are costly.")]
    public static bool CanEditAndValidateTimeSeriesData(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => AsyncHelper.RunSynchronously(() => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DataValidation, hierarchyNodeId));

    /// <summary>
    /// Verify if user can edit and validate time series data (complete, update and delete records) from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can edit time series data manually from this node; otherwise false </returns>
    public static Task<bool> CanEditAndValidateTimeSeriesDataAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DataValidation, hierarchyNodeId);

    /// <summary>
    /// Verify if user can access a dashboard from a hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can access the dashboard from the one of the parent requested node; otherwise false </returns>
    [Obsolete("Use async alternative, multiple sync over async call are costly.")]
    public static bool CanAccessDashboard(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => AsyncHelper.RunSynchronously(() => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DashboardAccess, hierarchyNodeId));

    /// <summary>
    /// Verify if user can access a dashboard from a hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can access the dashboard from the one of the parent requested node; otherwise false </returns>
    public static Task<bool> CanAccessDashboardAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DashboardAccess, hierarchyNodeId);

    /// <summary>
    /// Verify if user can edit a dashboard from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can edit the dashboard from the one of the parent requested node; otherwise false </returns>
    [Obsolete("Use async alternative, multiple sync over async call are costly.")]
    public static bool CanEditDashboard(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => AsyncHelper.RunSynchronously(() => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DashboardEdition, hierarchyNodeId));

    /// <summary>
    /// Verify if user can edit a dashboard from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user can edit the dashboard from the one of the parent requested node; otherwise false </returns>
    public static Task<bool> CanEditDashboardAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.DashboardEdition, hierarchyNodeId);

    /// <summary>
    /// Verify if user can manage public default views from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user has User Manager permission otherwise false. </returns>
    [Obsolete("Use async alternative, multiple sync over async call are costly.")]
    public static bool CanManageWorkspacePublicViews(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => AsyncHelper.RunSynchronously(() => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.WorkspacePublicViewsEdition, hierarchyNodeId));

    /// <summary>
    /// Verify if user can manage public default views from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user has User Manager permission otherwise false. </returns>
    public static Task<bool> CanManageWorkspacePublicViewsAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.WorkspacePublicViewsEdition, hierarchyNodeId);

    /// <summary>
    /// Verify if user can view time series data from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user has User Manager permission otherwise false. </returns>
    [Obsolete("Use async alternative, multiple sync over async call are costly.")]
    public static bool CanViewTimeSeriesData(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => AsyncHelper.RunSynchronously(() => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.ViewData, hierarchyNodeId));

    /// <summary>
    /// Verify if user can view time series data from the hierarchy node.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user has User Manager permission otherwise false. </returns>
    public static Task<bool> CanViewTimeSeriesDataAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.ViewData, hierarchyNodeId);

    /// <summary>
    /// Verify if user can view comment entity.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user has permission otherwise false. </returns>
    public static Task<bool> CanViewEntityCommentAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.ViewEntityComment, hierarchyNodeId);

    /// <summary>
    /// Verify if user can manage comment entity.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user has permission otherwise false. </returns>
    public static Task<bool> CanManageEntityCommentAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.ManageEntityComment, hierarchyNodeId);

    /// <summary>
    /// Verify if user can configure entity from workspace.
    /// </summary>
    /// <param name="authorizationChecker">The authorization checker.</param>
    /// <param name="hierarchyNodeId">The hierarchy node id.</param>
    /// <returns>true if user has permission otherwise false. </returns>
    public static Task<bool> CanConfigureEntitiesFromWorkspaceAsync(this IAuthorizationChecker authorizationChecker, Guid hierarchyNodeId) => authorizationChecker.IsGrantedAsync(PlatformHierarchicalPermissions.ConfigureEntityFromWorkspace, hierarchyNodeId);
}
