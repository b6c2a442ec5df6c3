namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents options for resolving dashboard template resolvers.
/// </summary>
internal class DashboardTemplateResolversResolutionsOptions : DashboardTemplateResolversOptionsBase
{
    /// <param name="dashboardResolverType">The type of the dashboard resolver</param>
    /// <param name="resolverKey">The resolver key</param>
    public DashboardTemplateResolversResolutionsOptions(
        Type dashboardResolverType,
        string? resolverKey = null)
        : base(dashboardResolverType, resolverKey)
    {
    }
}
