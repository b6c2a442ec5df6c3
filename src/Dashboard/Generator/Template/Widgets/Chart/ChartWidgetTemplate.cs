/*
 * Turns a chart widget template into a chart widget builder, or into null when the widget should
 * be hidden. CreateBuilder resolves the time period and builds the display options, then walks
 * each group template. A resolver expands each group template into group contexts, and for each
 * context BuildAxes fills a fresh group builder axis by axis with series, a vertical axis,
 * threshold plot lines and zone plot bands. Series, plot line and plot band indexes run on across
 * all axes of one group context and restart at zero for the next. A series whose data source
 * cannot be resolved either drops only that series or, if its data source hides when not
 * configured, drops the whole group context.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
///     Represents a chart widget
/// </summary>
public class ChartWidgetTemplate : WidgetTemplateBase
{
    public ChartWidgetTemplate()
    {
        // Groups starts empty so the LINQ checks in CreateBuilder do not run on null when the
        // template sets no groups.
        Groups = Array.Empty<ChartGroupTemplate>();
    }

    /// <summary>
    ///     The groups configuration
    /// </summary>
    public ChartGroupTemplate[] Groups { get; init; }

    /// <summary>
    ///     The widget title
    /// </summary>
    public string? Label { get; init; }

    /// <summary>
    ///     The historical period duration
    /// </summary>
    public int PeriodDuration { get; init; }

    /// <summary>
    ///     The historical period unit
    /// </summary>
    public ChartPeriodTemplateType PeriodType { get; init; }

    /// <summary>
    ///     The forecast period duration
    /// </summary>
    public int ForecastPeriodDuration { get; init; }

    /// <summary>
    ///     The forecast period unit
    /// </summary>
    public ChartPeriodTemplateType ForecastPeriodType { get; init; }

    /// <summary>
    ///     Determines whether the forecast zone should be displayed
    /// </summary>
    public bool ShowForecastZone { get; init; }

    /// <summary>
    ///     Chart display options
    /// </summary>
    public ChartOptionsTemplate? ChartOptions { get; init; }

    /// <summary>
    /// Returns null to drop the widget, a bare builder with only the time horizons when no series
    /// is configured, or a full builder with title, options and groups.
    /// </summary>
    public override WidgetBuilder? CreateBuilder(WidgetGenerationContext context)
    {
        // Counts series across all axes of all groups in the template itself, before any context
        // resolution; with none and HideIfNotConfigured set, the widget is dropped without
        // resolving the period.
        if (!Groups.SelectMany(o => o.Axes).SelectMany(a => a.Series).Any() && HideIfNotConfigured)
        {
            return null;
        }
        
        // The resolved period, not the template's own period fields, drives both horizons, the
        // time unit and the forecast zone option below.
        ChartPeriod chartPeriod = context.GetService<IChartPeriodResolver>().Resolve(this, context);

        // Same empty check as above, reached only when the widget is not set to hide: the chart is
        // still emitted, but with no title, options or groups.
        if (!Groups.SelectMany(o => o.Axes).SelectMany(a => a.Series).Any())
        {
            return ChartWidgetBuilder.ChartWidget
                .WithObservedHorizonSeconds(chartPeriod.PeriodType, chartPeriod.PeriodDuration)
                .WithForecastHorizonSeconds(chartPeriod.ForecastPeriodType, chartPeriod.ForecastPeriodDuration)
                .WithTimeUnit(chartPeriod.PeriodType);
        }
        
        ChartOptions chartOptions = BuildChartOptions(chartPeriod);
        // The same string resolver is reused for the widget title, axis titles and series labels.
        IDashboardTemplatedStringResolver dashboardTemplatedStringResolver = context.GetService<IDashboardTemplatedStringResolver>();
        // The title is resolved against the widget context's entity, while series labels later use
        // each series context's own entity.
        ChartWidgetBuilder chartWidgetBuilder = ChartWidgetBuilder.ChartWidget
            .WithTitle(dashboardTemplatedStringResolver.Resolve(Label, context.Entity))
            .WithChartOptions(chartOptions)
            .WithObservedHorizonSeconds(chartPeriod.PeriodType, chartPeriod.PeriodDuration)
            .WithForecastHorizonSeconds(chartPeriod.ForecastPeriodType, chartPeriod.ForecastPeriodDuration)
            .WithTimeUnit(chartPeriod.PeriodType);
        
        // Empty when every group template resolves to no contexts or every context is skipped;
        // kept groups may still hold no series.
        ChartGroupConfiguration[] chartGroups = BuildChartGroups(context, dashboardTemplatedStringResolver);

        // If every group was skipped (hidden when empty, or a missing data source set to hide),
        // the widget is dropped only when it hides if not configured.
        if (!chartGroups.Any() && HideIfNotConfigured)
        {
            return null;
        }

        return chartWidgetBuilder.AddChartGroups(chartGroups);
    }

    /// <summary>
    /// With no ChartOptions on the template, only ShowForecastZone is set and every other option
    /// keeps the default builder's value; otherwise each flag is copied and each enum is mapped
    /// through ChartWidgetTemplateHelper.Convert.
    /// </summary>
    private ChartOptions BuildChartOptions(ChartPeriod chartPeriod)
    {
        if (ChartOptions != null)
        {
            // In both branches ShowForecastZone comes from the resolved period, not from
            // ChartOptions.
            return ChartOptionsBuilder.DefaultChartOptionsBuilder.WithEnableChartWindow(ChartOptions.EnableChartWindow)
                                      .WithEnableTimeCrosshair(ChartOptions.EnableTimeCrosshair)
                                      .WithEnableTooltip(ChartOptions.EnableTooltip)
                                      .WithEnableValueCrosshair(ChartOptions.EnableValueCrosshair)
                                      .WithEnableZoom(ChartOptions.EnableZoom)
                                      .WithOverviewVisibility(ChartWidgetTemplateHelper.Convert(ChartOptions.OverviewVisibility))
                                      .WithShowAxis(ChartOptions.ShowAxis)
                                      .WithShowCrosshairLabelInTimeAxis(ChartOptions.ShowCrosshairLabelInTimeAxis)
                                      .WithShowForecastZone(chartPeriod.ShowForecastZone)
                                      .WithShowInvalidData(ChartOptions.ShowInvalidData)
                                      .WithShowLegend(ChartOptions.ShowLegend)
                                      .WithEnableLegendContextInformation(ChartOptions.EnableLegendContextInformation)
                                      .WithShowRealTimeValueInLegend(ChartOptions.ShowRealTimeValueInLegend)
                                      .WithZoomControlsAlign(ChartWidgetTemplateHelper.Convert(ChartOptions.ZoomControlsAlign))
                                      .WithZoomControlsMode(ChartWidgetTemplateHelper.Convert(ChartOptions.ZoomControlsMode))
                                      .WithZoomControlsPosition(ChartWidgetTemplateHelper.Convert(ChartOptions.ZoomControlsPosition))
                                      .Build();
        }

        return ChartOptionsBuilder.DefaultChartOptionsBuilder.WithShowForecastZone(chartPeriod.ShowForecastZone)
                                  .Build();
    }

    /// <summary>
    /// Adds, for each axis template in order, its series, one vertical axis, its threshold plot
    /// lines and its zone plot bands to the group builder. Returns true as soon as an axis reports
    /// a missing data source that must hide, which tells the caller to discard this group context;
    /// anything added for earlier axes stays in the builder that the caller then drops.
    /// </summary>
    private bool BuildAxes(ChartGroupGenerationContext context, ChartGroupTemplate groupTemplate, ChartGroupBuilder chartGroupBuilder, IDashboardTemplatedStringResolver dashboardTemplatedStringResolver)
    {
        // axisIndex ties series, plot lines and plot bands to the vertical axis added in the same
        // pass, because axes are added in loop order. The three running indexes continue across
        // axes: if the first axis yields 3 series, the second axis's series start at index 3.
        var axisIndex = 0;
        var chartSeriesNextAvailableIndex = 0;
        var plotBandNextAvailableIndex = 0;

        var plotLineNextAvailableIndex = 0;

        foreach (var axisTemplate in groupTemplate.Axes)
        {
            // The series are built first, so a hide signal returns before anything for this axis
            // is added to the builder.
            var (hideSeriesIfNoData, nextSeriesIndex, chartSeriesConfigurations) = BuildChartSeriesConfigurations(context, axisTemplate, dashboardTemplatedStringResolver, axisIndex,
                                                                                                                  chartSeriesNextAvailableIndex);

            if (hideSeriesIfNoData)
            {
                return true;
            }

            chartGroupBuilder.AddSeries(chartSeriesConfigurations.ToArray());

            // The resolved axis name serves as both the visible title and the quantity id, so two
            // axes whose names resolve alike share that id.
            string title = dashboardTemplatedStringResolver.Resolve(axisTemplate.Name, context.Entity);
            ChartVerticalAxisConfiguration vAxisConfiguration = ChartVerticalAxisBuilder.ChartVerticalAxis
                .WithTitle(title)
                .WithQuantityId(title)
                .WithAutoScale(axisTemplate.IsAutoScale)
                .WithMaximum(axisTemplate.AutoScaleMax)
                .WithMinimum(axisTemplate.AutoScaleMin)
                .WithIsCenteredOnData(axisTemplate.IsCentered)
                .WithIsLogarithmic(axisTemplate.IsLogarithmic)
                .WithIsReverseAxis(axisTemplate.IsReversed)
                .WithStaking(ChartWidgetTemplateHelper.Convert(axisTemplate.Stacking))
                .Build();

            chartGroupBuilder.AddVerticalAxis(vAxisConfiguration);

            // Plot lines and plot bands keep separate counters, and each call returns the index
            // that follows the last item it produced.
            var (plotLineLastAvailableIndex, plotLines) = BuildChartValuePlotLines(axisTemplate, context, axisIndex, plotLineNextAvailableIndex);

            chartGroupBuilder.AddValuePlotLines(plotLines.ToArray());

            var (plotBandLastAvailableIndex, plotBands) = BuildChartValuePlotBands(axisTemplate, context, axisIndex, plotBandNextAvailableIndex);
            chartGroupBuilder.AddValuePlotBands(plotBands.ToArray());

            axisIndex++;
            plotLineNextAvailableIndex = plotLineLastAvailableIndex;
            plotBandNextAvailableIndex = plotBandLastAvailableIndex;
            chartSeriesNextAvailableIndex = nextSeriesIndex;
        }

        // False means this group context completed, even if every axis produced no series.
        return false;
    }

    /// <summary>
    /// Each group template may yield zero, one or several group configurations, one per group
    /// context its resolver returns; for example, templates resolving to 3 and 1 contexts give up
    /// to 4 configurations, in that order.
    /// </summary>
    private ChartGroupConfiguration[] BuildChartGroups(WidgetGenerationContext context, IDashboardTemplatedStringResolver dashboardTemplatedStringResolver)
    {
        var groupConfigurations = new List<ChartGroupConfiguration>();

        foreach (ChartGroupTemplate groupTemplate in Groups)
        {
            ICollection<ChartGroupGenerationContext> groupChartContexts = context.GetService<IChartGroupsGenerationContextResolver>().Resolve(groupTemplate, context);
            groupConfigurations.AddRange(BuildChartGroupsFromChartGroupContext(groupTemplate, groupChartContexts, dashboardTemplatedStringResolver));
        }

        // The order is template order, then the resolver's context order within each template.
        return groupConfigurations.ToArray();
    }

    /// <summary>
    /// Every context of one template gets the same height, zero alignment and grid line settings;
    /// only the axis contents differ between contexts.
    /// </summary>
    private ChartGroupConfiguration[] BuildChartGroupsFromChartGroupContext(ChartGroupTemplate groupTemplate, IEnumerable<ChartGroupGenerationContext> groupsContexts,
                                                                            IDashboardTemplatedStringResolver dashboardTemplatedStringResolver)
    {
        var groupConfigurations = new List<ChartGroupConfiguration>();

        foreach (ChartGroupGenerationContext groupContext in groupsContexts)
        {
            ChartGroupBuilder chartGroupBuilder = ChartGroupBuilder.ChartGroup
                .WithGroupHeight(ChartWidgetTemplateHelper.Convert(groupTemplate.HeightType))
                .WithPixelGroupHeight(groupTemplate.CustomHeight)
                .WithIsZerosAlignment(groupTemplate.IsZeroAligned)
                .WithVerticalGridLines(ChartWidgetTemplateHelper.Convert(groupTemplate.VerticalGridLinesType))
                .WithHorizontalGridLines(ChartWidgetTemplateHelper.Convert(groupTemplate.HorizontalGridLinesType));

            // A missing data source marked to hide drops only this group context, and other
            // contexts of the same template still build.
            if (BuildAxes(groupContext, groupTemplate, chartGroupBuilder, dashboardTemplatedStringResolver))
            {
                continue;
            }

            // A group left with no series after skipped data sources is dropped only if its group
            // template hides when not configured; otherwise the empty group is kept.
            if (!chartGroupBuilder.HasAnySeries() && groupTemplate.HideIfNotConfigured)
            {
                continue;
            }

            groupConfigurations.Add(chartGroupBuilder.Build());
        }

        return groupConfigurations.ToArray();
    }

    /// <summary>
    /// Builds the series of one axis by expanding each series template into the series contexts its
    /// resolver returns. Returns the hide flag, the next free series index and the built
    /// configurations; on the hide path the incoming index comes back unchanged with an empty list.
    /// </summary>
    private (bool HideSeriesIfNoData, int NextSeriesIndex, List<ChartSeriesConfiguration> ChartSeriesConfigurations) BuildChartSeriesConfigurations(ChartGroupGenerationContext context,
                                                                                                                                                    ChartAxisTemplate axisTemplate,
                                                                                                                                                    IDashboardTemplatedStringResolver
                                                                                                                                                        dashboardTemplatedStringResolver,
                                                                                                                                                    int axisIndex,
                                                                                                                                                    int chartSeriesNextAvailableIndex)
    {
        IChartSeriesGenerationContextResolver chartSeriesGenerationContextResolver = context.GetService<IChartSeriesGenerationContextResolver>();

        var chartSeriesConfigurations = new List<ChartSeriesConfiguration>();
        // i is the running series index; it is passed to the series context resolver and advanced
        // only for series that are actually built.
        int i = chartSeriesNextAvailableIndex;
        foreach (ChartSeriesTemplate serie in axisTemplate.Series)
        {
            ICollection<ChartSeriesGenerationContext> serieGenerationContexts =
                chartSeriesGenerationContextResolver.Resolve(serie, context, i);
            
            // The data source resolver is chosen by the runtime type name of the series data
            // source and may be null, which is treated like an unresolved data source for every
            // context of this series.
            IWidgetDataSourceResolver? widgetDataSourceResolver = context.ServiceProvider
                .ResolveDashboardTemplateResolver<IWidgetDataSourceResolver>(serie.DataSource.GetType().Name);
            

            foreach (ChartSeriesGenerationContext serieGenerationContext in serieGenerationContexts)
            {
                WidgetScalarDataSource? widgetScalarDataSource = widgetDataSourceResolver?.Resolve(serieGenerationContext, serie.DataSource);

                if (widgetScalarDataSource is null)
                {
                    // When the data source does not hide if not configured, only this context is
                    // skipped and it consumes no index.
                    if (!serie.DataSource.HideIfNotConfigured)
                    {
                        continue;
                    }

                    // Otherwise the whole axis result is discarded, including series already built
                    // from earlier templates, and the caller drops the group context.
                    return (true, chartSeriesNextAvailableIndex, new List<ChartSeriesConfiguration>(0));
                }

                // Labels are resolved per series context, so each expanded series can get its own
                // text; a null or empty result falls back to the time series name.
                string? serieLabel = dashboardTemplatedStringResolver.Resolve(serie.Label, serieGenerationContext.Entity);

                if (string.IsNullOrEmpty(serieLabel))
                {
                    serieLabel = widgetScalarDataSource.TimeSeries.Name;
                }

                // The display name and the legend name share the label; the context info is the
                // name of the time series parent, or null when it has none. The color is the
                // series context's SeriesColor, null unless SetSeriesColor was called.
                ChartSeriesBuilder serieBuilder = ChartSeriesBuilder.ChartSeries
                    .WithDisplayName(serieLabel)
                    .WithDisplayNameInLegend(serieLabel)
                    .WithAxisIndex(axisIndex)
                    .WithShowInLegend(serie.ShowInLegend)
                    .WithDataSource(widgetScalarDataSource.DataSource)
                    .WithHideByDefault(serie.HideByDefault)
                    .WithDefaultSeriesContextInfo(widgetScalarDataSource.TimeSeries.Parent?.Name)
                    .WithVisualOptions(new ChartSeriesVisualOptions
                                       {
                                           Color = serieGenerationContext.SeriesColor,
                                           DashStyle = ChartWidgetTemplateHelper.Convert(serie.DashStyle),
                                           LineWidth = serie.LineWidth,
                                           Marker = ChartWidgetTemplateHelper.Convert(serie.Marker),
                                           Opacity = serie.Opacity,
                                           Type = ChartWidgetTemplateHelper.Convert(serie.SeriesType)
                                       });

                chartSeriesConfigurations.Add(serieBuilder.Build());

                // For example, starting at 3 with two contexts where one builds and one is
                // skipped, the method returns 4.
                i++;
            }
        }

        // i goes back as the next free index, so the next axis's series continue numbering from
        // it.
        return (false, i, chartSeriesConfigurations);
    }

    /// <summary>
    /// Expands each zone template into plot band contexts, then each context into zero or more plot
    /// bands on the given axis. The counter grows by the number of bands produced, not by the
    /// number of contexts: starting at 2, a zone whose contexts produce 1 and 3 bands returns 6,
    /// the index the next axis starts from.
    /// </summary>
    private (int LastAvailableIndex, IEnumerable<ChartValuePlotBand> ChartValuePlotBands) BuildChartValuePlotBands(ChartAxisTemplate axisTemplate, ChartGroupGenerationContext context, int axisIndex, int plotBandNextAvailableIndex)
    {
        IChartPlotBandsGenerationContextResolver plotBandsGenerationContextResolver = context.GetService<IChartPlotBandsGenerationContextResolver>();
        IChartPlotBandResolver plotBandResolver = context.GetService<IChartPlotBandResolver>();

        var chartValuePlotBands = new List<ChartValuePlotBand>();
        int i = plotBandNextAvailableIndex;
        foreach (ChartZoneTemplate zone in axisTemplate.Zones)
        {
            // Receives the index of the next band this group context will produce.
            ICollection<ChartPlotBandGenerationContext> plotBandsGenerationContexts = plotBandsGenerationContextResolver.Resolve(zone, context, i);

            foreach (ChartPlotBandGenerationContext plotBandsGenerationContext in plotBandsGenerationContexts)
            {
                ChartValuePlotBand[] valuePlotBands = plotBandResolver.Resolve(zone, plotBandsGenerationContext, axisIndex);
                chartValuePlotBands.AddRange(valuePlotBands);
                i += valuePlotBands.Length;
            }
        }

        return (i, chartValuePlotBands);
    }

    /// <summary>
    /// Mirrors BuildChartValuePlotBands for thresholds: each threshold expands into plot line
    /// contexts, each context into zero or more plot lines, and the counter advances by the number
    /// of lines produced.
    /// </summary>
    private (int LastAvailableIndex, IEnumerable<ChartValuePlotLine> ChartValuePlotLines) BuildChartValuePlotLines(ChartAxisTemplate axisTemplate, ChartGroupGenerationContext context, int axisIndex, int plotLineNextAvailableIndex)
    {
        IChartPlotLinesGenerationContextResolver plotLinesGenerationContextResolver = context.GetService<IChartPlotLinesGenerationContextResolver>();
        IChartPlotLineResolver plotLineResolver = context.GetService<IChartPlotLineResolver>();

        var chartValuePlotLines = new List<ChartValuePlotLine>();
        int i = plotLineNextAvailableIndex;

        foreach (ChartThresholdTemplate threshold in axisTemplate.Thresholds)
        {
            // Receives the index of the next plot line this group context will produce.
            ICollection<ChartPlotLineGenerationContext> plotLinesGenerationContexts = plotLinesGenerationContextResolver.Resolve(threshold, context, i);
            foreach (ChartPlotLineGenerationContext plotLinesGenerationContext in plotLinesGenerationContexts)
            {
                ChartValuePlotLine[] valuePlotLines = plotLineResolver.Resolve(threshold, plotLinesGenerationContext, axisIndex);
                chartValuePlotLines.AddRange(valuePlotLines);
                i += valuePlotLines.Length;
            }
        }

        return (i, chartValuePlotLines);
    }
}
