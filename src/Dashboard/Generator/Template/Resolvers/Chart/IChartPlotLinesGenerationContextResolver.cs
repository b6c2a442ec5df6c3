/*
 * Expands a chart threshold template within a chart group into plot line generation contexts,
 * given the next free plot line index.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IChartPlotLinesGenerationContextResolver
{
    ICollection<ChartPlotLineGenerationContext> Resolve(ChartThresholdTemplate chartThresholdTemplate, ChartGroupGenerationContext chartGroupGenerationContext, int plotLineNextAvailableIndex);
}
