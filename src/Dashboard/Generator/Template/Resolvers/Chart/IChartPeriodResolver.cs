/*
 * Derives a chart widget's period from its template and the widget's generation context.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IChartPeriodResolver
{
    ChartPeriod Resolve(ChartWidgetTemplate chartWidgetTemplate, WidgetGenerationContext context);
}
