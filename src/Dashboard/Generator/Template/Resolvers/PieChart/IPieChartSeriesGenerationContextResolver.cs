/*
 * Expands a pie chart series template into series generation contexts, given the next free index.
 * It works directly within a widget context, not within a chart group as line chart series do.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.PieChart;

internal interface IPieChartSeriesGenerationContextResolver
{
    ICollection<PieChartSeriesGenerationContext> Resolve(PieChartSeriesTemplate pieChartSeriesTemplate, WidgetGenerationContext widgetGenerationContext, int pieChartSeriesNextAvailableIndex);
}
