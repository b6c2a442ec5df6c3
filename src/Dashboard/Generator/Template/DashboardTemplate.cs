/*
 * Holds a dashboard template (attributes, page templates, optional grid options and a time mode)
 * and turns it into a dashboard for one entity. The page context is built once from the dashboard
 * context and shared by every page template.
 */
using System.Collections.Generic;
using System.Xml;
using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    public class DashboardTemplate
    {
        public DashboardTemplate()
        {
            this.Attributes = new Dictionary<string, object>();
            this.Pages = new List<PageTemplateBase>();
        }

        public IDictionary<string, object> Attributes { get; set; }

        public ICollection<PageTemplateBase> Pages { get; set; }

        public GridOptionsTemplateBase GridOptions { get; set; }
        
        public DashboardTimeMode DashboardTimeMode { get; init; }

        public string? ObservedPeriodDuration { get; init; }

        /// <summary>
        /// Builds the dashboard of the context's entity: each page template gives one page, in
        /// order. In period time, ObservedPeriodDuration is an ISO 8601 duration such as "P7D".
        /// </summary>
        public AquavizDashboard Build(DashboardGenerationContext context)
        {
            PageGenerationContext pageGenerationContext = new GenerationContextBuilder<PageGenerationContext>()
                .WithAttributes(context.Attributes)
                .WithEntityInstance(context.Entity)
                .WithServiceProvider(context.ServiceProvider)
                .Build();

            // A null entity gives an empty name, although the page context still receives the null
            // entity; null attribute values become empty strings and other values their ToString
            // text.
            DashboardBuilder builder = DashboardBuilder.Dashboard
                .WithName(context.Entity?.Name ?? string.Empty)
                .WithHierarchyNodeId(context.HierarchyNodeId)
                .WithAttributes(this.Attributes.ToDictionary(a => a.Key, a => a.Value?.ToString() ?? string.Empty));
            // Without grid options, no grid options are passed to the builder.
            if (this.GridOptions != null)
            {
                builder.WithGridOptions(this.GridOptions.Build());
            }

            // Any mode other than PeriodTime falls back to application time, and
            // ObservedPeriodDuration is then ignored.
            if (this.DashboardTimeMode == DashboardTimeMode.PeriodTime)
            {
                try
                {
                    // XmlConvert.ToTimeSpan parses ISO 8601 durations; for example "PT12H" gives
                    // twelve hours.
                    builder.WithPeriodTime(XmlConvert.ToTimeSpan(this.ObservedPeriodDuration ?? string.Empty));
                }
                catch (FormatException ex)
                {
                    // Rethrown as DashboardBuilderException so that the template-based generator
                    // logs it and returns an error dashboard with this message instead of failing.
                    throw new DashboardBuilderException($"The observed period duration '{this.ObservedPeriodDuration}' is not an ISO 8601 duration.", ex);
                }
            }
            else
            {
                builder.WithApplicationTime();
            }

            foreach (PageTemplateBase page in this.Pages)
            {
                builder.AddPage(page.Build(pageGenerationContext));
            }

            return builder.Build();
        }
    }
}
