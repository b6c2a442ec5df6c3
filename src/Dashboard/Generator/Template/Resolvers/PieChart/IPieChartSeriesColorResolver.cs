/*
 * Picks a pie chart series color from the template, a generation context, the series' index in
 * that context and the next free index.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.PieChart;

public interface IPieChartSeriesColorResolver
{
    string Resolve(PieChartSeriesTemplate pieChartSeriesTemplate, GenerationContextBase generationContext, int seriesIndexInCurrentContext, int pieChartSeriesNextAvailableIndex);
}
