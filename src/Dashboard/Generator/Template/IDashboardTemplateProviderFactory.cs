/*
 * Picks a dashboard template provider for a given generation context.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

internal interface IDashboardTemplateProviderFactory
{
    IDashboardTemplateProvider Create(DashboardGenerationContext context);
}
