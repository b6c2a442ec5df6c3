/*
 * Picks a plot band color from the zone template, the band context, the band's index in that
 * context and the next free index.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

public interface IChartPlotBandColorResolver
{
    string Resolve(ChartZoneTemplate zoneTemplate, ChartPlotBandGenerationContext chartPlotBandGenerationContext, int chartPlotBandIndexInCurrentContext, int chartPlotBandNextAvailableIndex);
}
