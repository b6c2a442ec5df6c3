using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using System.Collections.Generic;
using System.Linq;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    /// <summary>
    /// Page template whose widgets are arranged in groups of columns.
    /// </summary>
    public class ColumnLayoutPageTemplate : PageTemplateBase
    {
        public ColumnLayoutPageTemplate()
        {
            this.WidgetGroups = new List<WidgetGroupTemplate>();
        }

        public ICollection<WidgetGroupTemplate> WidgetGroups { get; set; }


        internal override IEnumerable<(WidgetGenerationContext widgetGenerationContext, WidgetTemplateBase widgetTemplate)> ResolveWidgetGenerationContextsAndAssignableOutputQuantities<TDashboardTemplate>(DashboardTemplate dashboardTemplate, GenerationContextBase context)
        {
            // Deferred query; only the first group context is evaluated, by the FirstOrDefault
            // below.
            var widgetGroupGenerationContexts = this.WidgetGroups
                .SelectMany(template => template.ResolveWidgetGenerationContextsAndAssignableOutputQuantities<TDashboardTemplate>(dashboardTemplate, context));

            // Null when there are no groups or none yields a context, and that null is passed on
            // to every widget resolve.
            var dashboardGenerationWidgetGroupContext = widgetGroupGenerationContexts.FirstOrDefault();

            // Looks up the resolver by the concrete page type, so subclasses need a registration
            // of their own.
            var widgetResolver = DashboardConstructionRules<TDashboardTemplate, DashboardTemplate>.ResolverRegistrationsPerTemplate
                .GetWidgetResolver(this.GetType());

            return this.WidgetTemplates.SelectMany(template =>
                widgetResolver.Resolve(template, dashboardGenerationWidgetGroupContext)
                    .Select(context => (context, template)));
        }
    }
}
