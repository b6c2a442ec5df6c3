/*
 * Expands a chart series template within a chart group into series generation contexts, given the
 * next free series index.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IChartSeriesGenerationContextResolver
{
    ICollection<ChartSeriesGenerationContext> Resolve(ChartSeriesTemplate chartSeriesTemplate, ChartGroupGenerationContext chartGroupGenerationContext, int chartSeriesNextAvailableIndex);
}
