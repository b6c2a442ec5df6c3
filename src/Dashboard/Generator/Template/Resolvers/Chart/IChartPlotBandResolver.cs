/*
 * Turns a chart zone template into the plot bands for one band context, drawn on the axis with the
 * given index.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IChartPlotBandResolver
{
    ChartValuePlotBand[] Resolve(ChartZoneTemplate chartZoneTemplate, ChartPlotBandGenerationContext chartPlotBandGenerationContext, int axisIndex);
}
