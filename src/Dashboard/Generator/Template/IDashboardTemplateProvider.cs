using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Supplies the template a dashboard is generated from.
/// </summary>
internal interface IDashboardTemplateProvider
{
    /// <summary>
    /// Gets a DashboardTemplate.
    /// </summary>
    /// <returns>A DashboardTemplate.</returns>
    Task<DashboardTemplate> GetTemplateAsync(DashboardGenerationContext context);
}
