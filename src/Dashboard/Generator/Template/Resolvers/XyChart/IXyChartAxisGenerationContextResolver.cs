/*
 * Expands an XY chart axis template within a widget context into axis generation contexts; it
 * takes the base axis template type rather than the Y axis one.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.XyChart;

internal interface IXyChartAxisGenerationContextResolver
{
    ICollection<XyChartAxisGenerationContext> Resolve(XyChartAxisTemplateBase xyAxisTemplate, WidgetGenerationContext widgetGenerationContext);
}
