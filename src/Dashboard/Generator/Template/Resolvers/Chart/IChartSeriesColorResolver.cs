/*
 * Picks a series color from the template, a generation context, the series' index in that context
 * and the next free index.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

public interface IChartSeriesColorResolver
{
    string Resolve(ChartSeriesTemplate seriesTemplate, GenerationContextBase generationContext, int seriesIndexInCurrentContext, int chartSeriesNextAvailableIndex);
}
