/*
 * Expands a chart zone template within a chart group into plot band generation contexts, given the
 * next free plot band index.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IChartPlotBandsGenerationContextResolver
{
    ICollection<ChartPlotBandGenerationContext> Resolve(ChartZoneTemplate chartZoneTemplate, ChartGroupGenerationContext chartGroupGenerationContext, int plotBandNextAvailableIndex);
}
