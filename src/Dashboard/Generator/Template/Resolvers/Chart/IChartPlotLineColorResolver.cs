/*
 * Picks a plot line color from the threshold template, the line context, the line's index in that
 * context and the next free index.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

public interface IChartPlotLineColorResolver
{
    string Resolve(ChartThresholdTemplate chartThresholdTemplate, ChartPlotLineGenerationContext chartPlotLineGenerationContext, int chartPlotLineIndexInCurrentContext, int chartPlotLineNextAvailableIndex);
}
