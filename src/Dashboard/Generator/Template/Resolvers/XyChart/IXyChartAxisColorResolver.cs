/*
 * Picks a Y axis color from its template, a generation context and the next free axis index.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.XyChart;

public interface IXyChartAxisColorResolver
{
    string Resolve(XyChartYAxisTemplate xyChartYAxisTemplate, GenerationContextBase generationContext, int axisNextAvailableIndex);
}
