/*
 * Gets a dashboard's name and resolves its template into the page generation context that
 * IWidgetGroupResolver consumes.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

internal interface IDashboardResolver
{
    string GetDashboardName(DashboardTemplate dashboardTemplate, DashboardGenerationContext context);

    PageGenerationContext Resolve(DashboardTemplate template, DashboardGenerationContext context);
}
