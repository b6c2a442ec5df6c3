/*
 * Supplies the colours of chart series, plot bands, plot lines, pie series and XY axes through one
 * shared Pick rule. Each Resolve ignores its context argument and passes on only the template's
 * colour list and two indices. One index is the element's position within its own template's
 * expansion; the other is a running index that the caller offsets for each element. The generation
 * context resolver calls these with a running index of its next available index plus the position.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.PieChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.XyChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

/// <summary>
/// The default colours: the template's own colours taken in turn by the index of the element in
/// its context, or, when the template has none, a palette taken in turn by the running index so
/// that the elements of one chart get different colours.
/// </summary>
internal class DefaultColorResolver :
    IChartSeriesColorResolver,
    IChartPlotBandColorResolver,
    IChartPlotLineColorResolver,
    IPieChartSeriesColorResolver,
    IXyChartAxisColorResolver
{
    /// <summary>
    /// The palette has ten entries, and the running index wraps modulo its length, so the eleventh
    /// element without template colours gets the first entry again.
    /// </summary>
    internal static readonly string[] Palette =
    [
        "#1f77b4", "#ff7f0e", "#2ca02c", "#d62728", "#9467bd",
        "#8c564b", "#e377c2", "#7f7f7f", "#bcbd22", "#17becf"
    ];

    public string Resolve(ChartSeriesTemplate seriesTemplate, GenerationContextBase generationContext, int seriesIndexInCurrentContext, int chartSeriesNextAvailableIndex) =>
        Pick(seriesTemplate.Colors, seriesIndexInCurrentContext, chartSeriesNextAvailableIndex);

    public string Resolve(ChartZoneTemplate zoneTemplate, ChartPlotBandGenerationContext chartPlotBandGenerationContext, int chartPlotBandIndexInCurrentContext, int chartPlotBandNextAvailableIndex) =>
        Pick(zoneTemplate.Colors, chartPlotBandIndexInCurrentContext, chartPlotBandNextAvailableIndex);

    public string Resolve(ChartThresholdTemplate chartThresholdTemplate, ChartPlotLineGenerationContext chartPlotLineGenerationContext, int chartPlotLineIndexInCurrentContext, int chartPlotLineNextAvailableIndex) =>
        Pick(chartThresholdTemplate.Colors, chartPlotLineIndexInCurrentContext, chartPlotLineNextAvailableIndex);

    public string Resolve(PieChartSeriesTemplate pieChartSeriesTemplate, GenerationContextBase generationContext, int seriesIndexInCurrentContext, int pieChartSeriesNextAvailableIndex) =>
        Pick(pieChartSeriesTemplate.Colors, seriesIndexInCurrentContext, pieChartSeriesNextAvailableIndex);

    /// <summary>
    /// An axis has no position within a template expansion, so the running index serves as both
    /// indices. Null VisualOptions falls back to the palette.
    /// </summary>
    public string Resolve(XyChartYAxisTemplate xyChartYAxisTemplate, GenerationContextBase generationContext, int axisNextAvailableIndex) =>
        Pick(xyChartYAxisTemplate.VisualOptions?.Colors, axisNextAvailableIndex, axisNextAvailableIndex);

    /// <summary>
    /// Template colours win when there are any. With colours [a, b] and position 3, 3 % 2 = 1 picks
    /// b. A null or empty list uses the palette instead: running index 12 picks Palette[12 % 10],
    /// which is Palette[2]. Both indices must be non-negative, since a negative remainder is not a
    /// valid array index.
    /// </summary>
    private static string Pick(string[]? colors, int indexInCurrentContext, int nextAvailableIndex) =>
        colors is { Length: > 0 }
            ? colors[indexInCurrentContext % colors.Length]
            : Palette[nextAvailableIndex % Palette.Length];
}
