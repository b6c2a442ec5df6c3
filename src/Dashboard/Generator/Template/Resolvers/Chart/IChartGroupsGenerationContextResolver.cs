/*
 * Expands a chart group template, within a widget's generation context, into a collection of chart
 * group generation contexts.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IChartGroupsGenerationContextResolver
{
    ICollection<ChartGroupGenerationContext> Resolve(ChartGroupTemplate chartGroupTemplate, WidgetGenerationContext chartGenerationContext);
}
