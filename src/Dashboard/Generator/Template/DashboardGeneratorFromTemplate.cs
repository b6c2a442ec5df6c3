/*
 * Generates a dashboard by asking a factory for a template provider suited to the context,
 * fetching the template asynchronously and building it. A DashboardBuilderException from fetching
 * or building is logged and turned into an error dashboard for the same hierarchy node, carrying
 * the exception's message; other exceptions propagate.
 */
using Microsoft.Extensions.Logging;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using System;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    internal class DashboardGeneratorFromTemplate : IDashboardGenerator
    {
        private readonly IDashboardTemplateProviderFactory dashboardTemplateProviderFactory;

        private readonly ILogger<DashboardGeneratorFromTemplate> logger;

        public DashboardGeneratorFromTemplate(IDashboardTemplateProviderFactory dashboardTemplateProviderFactory, ILogger<DashboardGeneratorFromTemplate> logger)
        {
            this.dashboardTemplateProviderFactory = dashboardTemplateProviderFactory;
            this.logger = logger;
        }

        public async Task<AquavizDashboard> GenerateAsync(DashboardGenerationContext context)
        {
            // The provider is created outside the try, so an exception raised here is not
            // converted into an error dashboard.
            var templateProvider = this.dashboardTemplateProviderFactory.Create(context);

            try
            {
                var templateResult = await templateProvider.GetTemplateAsync(context);
                return templateResult.Build(context);
            }
            catch (DashboardBuilderException ex)
            {
                this.logger.LogError(ex, ex.Message);
                return DashboardBuilder.Dashboard.WithHierarchyNodeId(context.HierarchyNodeId).BuildError(ex.Message);
            }
        }
    }
}
