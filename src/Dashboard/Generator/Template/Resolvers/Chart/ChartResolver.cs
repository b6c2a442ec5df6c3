/*
 * Turns the parts of a chart template into chart model objects. The period is copied field by
 * field, converting only its two period types. Each threshold becomes at most one plot line and
 * each zone at most one plot band. Both share ResolvePosition and ResolveLabel. The colour of a
 * line or band is not chosen here: it is read from the generation context, where the generation
 * context resolver's colour callback stored it.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

/// <summary>
/// Resolves the period of a chart from its template, and the plot lines and bands of its
/// thresholds and zones: a numeric position gives its value, a time-series position the scalar
/// data source its data-source resolver gives. A position that does not resolve gives no line or
/// band.
/// </summary>
internal class ChartResolver : IChartPeriodResolver, IChartPlotLineResolver, IChartPlotBandResolver
{
    /// <summary>
    /// Durations and the forecast flag are copied as they are, and only the period types go through
    /// ChartWidgetTemplateHelper.Convert. The generation context is not used.
    /// </summary>
    public ChartPeriod Resolve(ChartWidgetTemplate chartWidgetTemplate, WidgetGenerationContext context) =>
        new()
        {
            PeriodDuration = chartWidgetTemplate.PeriodDuration,
            PeriodType = ChartWidgetTemplateHelper.Convert(chartWidgetTemplate.PeriodType),
            ForecastPeriodDuration = chartWidgetTemplate.ForecastPeriodDuration,
            ForecastPeriodType = ChartWidgetTemplateHelper.Convert(chartWidgetTemplate.ForecastPeriodType),
            ShowForecastZone = chartWidgetTemplate.ShowForecastZone
        };

    /// <summary>
    /// Returning an array lets an unresolved threshold contribute nothing, as an empty array rather
    /// than null.
    /// </summary>
    public ChartValuePlotLine[] Resolve(ChartThresholdTemplate chartThresholdTemplate, ChartPlotLineGenerationContext chartPlotLineGenerationContext, int axisIndex)
    {
        // The value is either the template's number or a data source object; it is null when the
        // position is absent, of another kind, or its resolver is missing or yields nothing.
        object? value = ResolvePosition(chartThresholdTemplate.Value, chartPlotLineGenerationContext);
        if (value is null)
        {
            return [];
        }

        return
        [
            new ChartValuePlotLine
            {
                // The axis index is passed through from the caller; this resolver never chooses
                // the axis.
                AxisIndex = axisIndex,
                Color = chartPlotLineGenerationContext.LineColor,
                DashStyle = ChartWidgetTemplateHelper.Convert(chartThresholdTemplate.DashStyle),
                Label = ResolveLabel(chartThresholdTemplate.Label, chartPlotLineGenerationContext),
                LineWidth = chartThresholdTemplate.LineWidth,
                Value = value
            }
        ];
    }

    /// <summary>
    /// A zone needs both ends: with Min numeric 10 and Max unresolved, no band is produced rather
    /// than a half-open one.
    /// </summary>
    public ChartValuePlotBand[] Resolve(ChartZoneTemplate chartZoneTemplate, ChartPlotBandGenerationContext chartPlotBandGenerationContext, int axisIndex)
    {
        object? start = ResolvePosition(chartZoneTemplate.Min, chartPlotBandGenerationContext);
        object? end = ResolvePosition(chartZoneTemplate.Max, chartPlotBandGenerationContext);
        if (start is null || end is null)
        {
            return [];
        }

        return
        [
            new ChartValuePlotBand
            {
                AxisIndex = axisIndex,
                Color = chartPlotBandGenerationContext.ZoneColor,
                Label = ResolveLabel(chartZoneTemplate.Label, chartPlotBandGenerationContext),
                Start = start,
                End = end
            }
        ];
    }

    /// <summary>
    /// The data-source resolver is looked up by the data source's runtime class name, so a new
    /// data-source type needs a resolver under exactly that name. The null-conditional calls turn a
    /// missing resolver, or a missing result, into null.
    /// </summary>
    private static object? ResolvePosition(PlotLineBandPositionBase? position, WidgetDataSourceGenerationContextBase context) =>
        position switch
        {
            PlotLineBandNumericPosition numeric => numeric.Value,
            PlotLineBandTimeSeriesPosition { DataSource: not null } timeSeries => context.ServiceProvider
                .ResolveDashboardTemplateResolver<IWidgetDataSourceResolver>(timeSeries.DataSource.GetType().Name)
                ?.Resolve(context, timeSeries.DataSource)?.DataSource,
            _ => null
        };

    /// <summary>
    /// Placeholders in the label, such as {Name}, are filled from the context's entity.
    /// </summary>
    private static string ResolveLabel(string? label, GenerationContextBase context) =>
        context.GetService<IDashboardTemplatedStringResolver>().Resolve(label, context.Entity);
}
