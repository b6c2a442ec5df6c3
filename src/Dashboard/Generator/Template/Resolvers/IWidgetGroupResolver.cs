/*
 * Expands a widget group template on a page into its widget group generation contexts.
 */
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

internal interface IWidgetGroupResolver
{
    ICollection<WidgetGroupGenerationContext> Resolve(WidgetGroupTemplate widgetGroupTemplate, PageGenerationContext context);
}
