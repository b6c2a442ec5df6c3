/*
 * Expands a widget template, within any generation context, into the widget generation contexts it
 * produces.
 */
using System.Collections.Generic;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

internal interface IWidgetResolver
{
    ICollection<WidgetGenerationContext> Resolve(WidgetTemplateBase template, GenerationContextBase context);
}
