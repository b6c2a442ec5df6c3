/*
 * Builds a dashboard page by placing widget groups side by side as columns. For each group, the
 * resolver registered for each widget template's key turns that template into widget contexts. A
 * column enricher then receives those contexts together with the group's span, its starting column
 * and the page's column count. Each enriched context is built into a widget by its own template,
 * null widgets are dropped, and the page takes the entity's name and id and the template's column
 * count.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using System.Collections.Generic;
using System.Linq;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    public class ColumnLayoutPageTemplate : PageTemplateBase
    {
        public ColumnLayoutPageTemplate()
        {
            this.WidgetGroups = new List<WidgetGroupTemplate>();
        }

        public ICollection<WidgetGroupTemplate> WidgetGroups { get; set; }


        public override DashboardPage Build(PageGenerationContext context)
        {
            // One group context, built from the page's attributes, entity and provider, is shared
            // by the widgets of every group.
            var dashboardGenerationWidgetGroupContext = new GenerationContextBuilder<WidgetGroupGenerationContext>()
                .WithAttributes(context.Attributes)
                .WithEntityInstance(context.Entity)
                .WithServiceProvider(context.ServiceProvider)
                .Build();

            // The enricher is fetched once and reused for every group; only the options passed
            // with each call change.
            var widgetGenerationContextEnricher = context.ServiceProvider
                .ResolveDashboardTemplateResolver<IWidgetGenerationContextEnricher>(WidgetColumnGenerationContextEnricher.ResolverKey);

            // Each group is one column WidgetSize wide, placed right of the previous one.
            var widgets = new List<Widget>();
            // Running left edge of the next group; for example, groups sized 4 and 8 get column
            // indexes 0 and then 4, and a third group would start at 12.
            int columnIndex = 0;
            foreach (var widgetGroup in this.WidgetGroups)
            {
                // SelectMany is lazy, so resolvers run only when the enricher enumerates the
                // sequence; each context is paired with the template it came from, so that
                // template builds it later.
                var contexts = widgetGroup.Widgets.SelectMany(template =>
                    context.ServiceProvider.ResolveDashboardTemplateResolver<IWidgetResolver>(template.ResolverKey)
                        .Resolve(template, dashboardGenerationWidgetGroupContext)
                        .Select(widgetContext => (widgetContext, template)));

                var options = new WidgetColumnGenerationContextEnricherOptions
                {
                    ColumnSpan = widgetGroup.WidgetSize,
                    ColumnIndex = columnIndex,
                    ColumnCount = this.ColumnCount
                };
                // Item1 is the widget context and Item2 the template; the null-forgiving operator
                // only quiets the nullable warning once nulls are filtered out.
                widgets.AddRange(widgetGenerationContextEnricher.Enrich(contexts, options)
                    .Select(enriched => enriched.Item2.Build(enriched.Item1))
                    .Where(widget => widget is not null)!);
                columnIndex += widgetGroup.WidgetSize;
            }

            return new DashboardPage { Name = context.Entity.Name, Id = context.Entity.Id, ColumnCount = this.ColumnCount, Widgets = widgets };
        }
    }
}
