/*
 * Turns a chart threshold template into the plot lines for one line context, drawn on the axis
 * with the given index.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IChartPlotLineResolver
{
    ChartValuePlotLine[] Resolve(ChartThresholdTemplate chartThresholdTemplate, ChartPlotLineGenerationContext chartPlotLineGenerationContext, int axisIndex);
}
