using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Hierarchy.Model.IDataModeling;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents a template for creating a page with a row layout, where each item within a row can represent widgets.
/// </summary>
public class RowLayoutPageTemplate : PageTemplateBase
{
    /// <summary>
    /// Initializes a new instance of the RowLayoutPageTemplate class.
    /// </summary>
    public RowLayoutPageTemplate()
    {
        WidgetGroups = new List<WidgetGroupTemplate>();
    }

    /// <summary>
    /// Gets or sets a collection of widget group templates that belong to this page group. Each widget group
    /// is resolved in its own context and added to the page group.
    /// </summary>
    public ICollection<WidgetGroupTemplate> WidgetGroups { get; init; }

    /// <summary>
    /// Builds the widgets for one row in the order given and skips any template whose builder
    /// returns null.
    /// </summary>
    private static List<Widget> GetWidgetsOnGroup(IList<(WidgetGenerationContext WidgetGenerationContext, WidgetTemplateBase template)> enrichedContexts)
    {
        List<Widget> widgetsOnGroup = new List<Widget>();
        foreach ((WidgetGenerationContext widgetGenerationContext, WidgetTemplateBase template) in enrichedContexts)
        {
            Widget? widget = template.Build(widgetGenerationContext);
            if (widget is not null)
            {
                widgetsOnGroup.Add(widget);
            }
        }

        return widgetsOnGroup;
    }

    private IList<(WidgetGenerationContext WidgetGenerationContext, WidgetTemplateBase template)> EnrichContexts(
        WidgetGroupTemplate widgetGroup,
        IWidgetGenerationContextEnricher widgetGenerationContextEnricher,
        IEnumerable<(WidgetGenerationContext WidgetGenerationContext, WidgetTemplateBase template)> contexts,
        int rowIndex)
    {
        // The group's WidgetSize is passed as the row span, and the page column count is passed so
        // the enricher can lay widgets across rows.
        WidgetRowGenerationContextEnricherOptions enrichmentOptions = new WidgetRowGenerationContextEnricherOptions
        {
            RowSpan = widgetGroup.WidgetSize,
            ColumnCount = ColumnCount,
            RowIndex = rowIndex
        };
        return widgetGenerationContextEnricher.Enrich(contexts, enrichmentOptions);
    }

    public override DashboardPage Build(PageGenerationContext context)
    {
        List<Widget> widgets = new List<Widget>();

        #region Row

        int rowIndex = 0;
        // Groups are sorted by the Order value in their repeat configuration, and groups without
        // one count as 0. The value is parsed as an int, so a non-numeric Order throws. OrderBy is
        // stable, so groups with equal keys keep their declared order.
        foreach (WidgetGroupTemplate widgetGroup in WidgetGroups.OrderBy(x => x.RepeatConfiguration.ContainsKey(YamlConfigurationKeys.Order) ? int.Parse(x.RepeatConfiguration[YamlConfigurationKeys.Order].ToString()!) : 0))
        {
            #region WidgetGroupGenerationContext        

            List<(WidgetGenerationContext WidgetGenerationContext, WidgetTemplateBase template)> widgetsSequence = new();

            // Each group gets a fresh context built from the page's attributes, entity and
            // provider, so groups do not share any state.
            WidgetGroupGenerationContext dashboardGenerationWidgetGroupContext = new GenerationContextBuilder<WidgetGroupGenerationContext>()
                .WithAttributes(context.Attributes)
                .WithEntityInstance(context.Entity)
                .WithServiceProvider(context.ServiceProvider)
                .Build();

            IWidgetGenerationContextEnricher widgetGenerationContextEnricher =
                context.ServiceProvider.ResolveDashboardTemplateResolver<IWidgetGenerationContextEnricher>(
                    resolverKey: null);

            foreach (WidgetTemplateBase template in widgetGroup.Widgets)
            {
                // The widget resolver is picked per template by its ResolverKey. One template can
                // expand to several widget contexts, for example when it repeats.
                IWidgetResolver widgetResolver =
                    context.ServiceProvider.ResolveDashboardTemplateResolver<IWidgetResolver>(template.ResolverKey);
                // Each resolved context is paired with the template it came from so the right
                // template builds each context after enrichment.
                var widgetContexts = widgetResolver.Resolve(template, dashboardGenerationWidgetGroupContext).Select(context => (context, template));
                widgetsSequence.AddRange(widgetContexts);
            }

            #endregion

            // rowIndex carries on from earlier groups, so a group's rows start where the previous
            // group ended.
            IList<(WidgetGenerationContext WidgetGenerationContext, WidgetTemplateBase template)> enrichedContexts =
                EnrichContexts(widgetGroup, widgetGenerationContextEnricher, widgetsSequence, rowIndex);

            // rowIndex moves by the group's WidgetSize for each distinct row the enricher produced.
            // For example, a group of size 2 laid on rows 0 and 2 moves the next group to row 4.
            foreach (IGrouping<int, (WidgetGenerationContext WidgetGenerationContext, WidgetTemplateBase template)> group in
                     enrichedContexts.GroupBy(t => t.WidgetGenerationContext.RowIndex).OrderBy(t => t.Key))
            {
                List<Widget> widgetsOnWidgetGroup = GetWidgetsOnGroup(group.ToList());
                widgets.AddRange(widgetsOnWidgetGroup);
                rowIndex += widgetGroup.WidgetSize;
            }
        }

        #endregion

        // All rows from all groups are flattened into one widget list on the page.
        return new DashboardPage { Name = context.Entity.Name, Id = context.Entity.Id, ColumnCount = ColumnCount, Widgets = widgets };
    }
}
