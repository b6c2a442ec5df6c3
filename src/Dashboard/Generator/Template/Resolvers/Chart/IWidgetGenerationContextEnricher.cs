/*
 * Takes widget contexts paired with their templates and returns an enriched list of such pairs,
 * shaped by the given enricher options.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

internal interface IWidgetGenerationContextEnricher
{
    IList<(WidgetGenerationContext, WidgetTemplateBase)> Enrich(IEnumerable<(WidgetGenerationContext, WidgetTemplateBase)> widgetTemplatesWithContexts, WidgetGenerationContextEnricherOptionsBase options);
}
