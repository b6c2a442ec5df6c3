/*
 * Each public Resolve turns one template into a list of generation contexts through Expand,
 * optionally finishing each context with a callback. Expand starts from the parent's entity alone
 * and swaps in a repeat resolver's entities when the template asks for repetition. Every new
 * context takes the parent's attributes and service provider. The overloads that carry colour look
 * up their colour resolver once, before expanding. Their callback passes the position within this
 * template and the caller's next available index plus that position, so colours keep advancing
 * from the caller's index.
 */
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.PieChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.XyChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

/// <summary>
/// Expands a repeatable template into the contexts it is built in: one per entity given by the
/// <see cref="IRepeatContextLevelResolver"/> of the template's ResolverKey when the template has a
/// repeat configuration, otherwise one for the entity of the parent context. Series, plot bands,
/// plot lines and pie series get their colour from the colour resolver of the template's
/// ResolverKey, in the order of the expanded contexts.
/// </summary>
internal class GenerationContextResolver :
    IWidgetResolver,
    IChartGroupsGenerationContextResolver,
    IChartSeriesGenerationContextResolver,
    IChartPlotBandsGenerationContextResolver,
    IChartPlotLinesGenerationContextResolver,
    IPieChartSeriesGenerationContextResolver,
    IXyChartAxisGenerationContextResolver
{
    /// <summary>
    /// All copies of a repeated widget get the same cell and size here, taken straight from the
    /// template.
    /// </summary>
    public ICollection<WidgetGenerationContext> Resolve(WidgetTemplateBase template, GenerationContextBase context) =>
        Expand<WidgetGenerationContext>(template, context, (widgetContext, _) =>
        {
            widgetContext.SetPosition(template.RowIndex, template.ColumnIndex);
            widgetContext.SetSize(template.Width, template.Height);
        });

    /// <summary>
    /// Groups and axes need neither colour nor layout, so no callback is passed.
    /// </summary>
    public ICollection<ChartGroupGenerationContext> Resolve(ChartGroupTemplate chartGroupTemplate, WidgetGenerationContext chartGenerationContext) =>
        Expand<ChartGroupGenerationContext>(chartGroupTemplate, chartGenerationContext);

    public ICollection<ChartSeriesGenerationContext> Resolve(ChartSeriesTemplate chartSeriesTemplate, ChartGroupGenerationContext chartGroupGenerationContext, int chartSeriesNextAvailableIndex)
    {
        // The colour resolver is resolved once per template, not once per context, and is keyed by
        // the template's ResolverKey, so different templates can follow different colour rules.
        var colorResolver = chartGroupGenerationContext.ServiceProvider.ResolveDashboardTemplateResolver<IChartSeriesColorResolver>(chartSeriesTemplate.ResolverKey);
        // With a next available index of 4 and three expanded contexts, the colour resolver
        // receives the index pairs (0, 4), (1, 5) and (2, 6).
        return Expand<ChartSeriesGenerationContext>(chartSeriesTemplate, chartGroupGenerationContext, (context, i) =>
            context.SetSeriesColor(colorResolver.Resolve(chartSeriesTemplate, context, i, chartSeriesNextAvailableIndex + i)));
    }

    public ICollection<ChartPlotBandGenerationContext> Resolve(ChartZoneTemplate chartZoneTemplate, ChartGroupGenerationContext chartGroupGenerationContext, int plotBandNextAvailableIndex)
    {
        // Zones follow the same pattern as series, storing the result as the zone colour that
        // ChartResolver later reads.
        var colorResolver = chartGroupGenerationContext.ServiceProvider.ResolveDashboardTemplateResolver<IChartPlotBandColorResolver>(chartZoneTemplate.ResolverKey);
        return Expand<ChartPlotBandGenerationContext>(chartZoneTemplate, chartGroupGenerationContext, (context, i) =>
            context.SetZoneColor(colorResolver.Resolve(chartZoneTemplate, context, i, plotBandNextAvailableIndex + i)));
    }

    public ICollection<ChartPlotLineGenerationContext> Resolve(ChartThresholdTemplate chartThresholdTemplate, ChartGroupGenerationContext chartGroupGenerationContext, int plotLineNextAvailableIndex)
    {
        // Thresholds store the result as the line colour that ChartResolver reads for the plot
        // line.
        var colorResolver = chartGroupGenerationContext.ServiceProvider.ResolveDashboardTemplateResolver<IChartPlotLineColorResolver>(chartThresholdTemplate.ResolverKey);
        return Expand<ChartPlotLineGenerationContext>(chartThresholdTemplate, chartGroupGenerationContext, (context, i) =>
            context.SetLineColor(colorResolver.Resolve(chartThresholdTemplate, context, i, plotLineNextAvailableIndex + i)));
    }

    public ICollection<PieChartSeriesGenerationContext> Resolve(PieChartSeriesTemplate pieChartSeriesTemplate, WidgetGenerationContext widgetGenerationContext, int pieChartSeriesNextAvailableIndex)
    {
        // Pie series expand under the widget context directly, since they have no chart group.
        var colorResolver = widgetGenerationContext.ServiceProvider.ResolveDashboardTemplateResolver<IPieChartSeriesColorResolver>(pieChartSeriesTemplate.ResolverKey);
        return Expand<PieChartSeriesGenerationContext>(pieChartSeriesTemplate, widgetGenerationContext, (context, i) =>
            context.SetSeriesColor(colorResolver.Resolve(pieChartSeriesTemplate, context, i, pieChartSeriesNextAvailableIndex + i)));
    }

    public ICollection<XyChartAxisGenerationContext> Resolve(XyChartAxisTemplateBase xyAxisTemplate, WidgetGenerationContext widgetGenerationContext) =>
        Expand<XyChartAxisGenerationContext>(xyAxisTemplate, widgetGenerationContext);

    /// <summary>
    /// Gives the contexts of the template in order, each passed to <paramref name="complete"/> with
    /// its index among them.
    /// </summary>
    private static ICollection<TContext> Expand<TContext>(RepeatableTemplateBase template, GenerationContextBase parent,
        Action<TContext, int>? complete = null)
        where TContext : GenerationContextBase, new()
    {
        // By default there is a single context for the parent's entity, so a template without
        // repetition yields exactly one context.
        IEnumerable<EntityBase> entities = [parent.Entity];
        // Repetition needs both the flag and a resolver registered under the template's
        // ResolverKey. When no resolver is found, the template falls back to the parent's entity.
        if (template.HasRepeatConfiguration &&
            parent.ServiceProvider.ResolveDashboardTemplateResolver<IRepeatContextLevelResolver>(template.ResolverKey) is { } repeatResolver)
        {
            // The repeat resolver decides how many entities there are and in what order; an empty
            // result gives an empty list, and the template produces nothing.
            entities = repeatResolver.Resolve(parent, template);
        }

        // Only the entity differs between the contexts built here.
        return entities.Select(entity => new GenerationContextBuilder<TContext>()
                .WithAttributes(parent.Attributes)
                .WithEntityInstance(entity)
                .WithServiceProvider(parent.ServiceProvider)
                .Build())
            .Select((context, index) =>
            {
                // The index is the zero-based position in the expanded sequence. Because ToList
                // runs the pipeline once, each callback runs exactly once per context, before the
                // caller receives the list.
                complete?.Invoke(context, index);
                return context;
            })
            .ToList();
    }
}
