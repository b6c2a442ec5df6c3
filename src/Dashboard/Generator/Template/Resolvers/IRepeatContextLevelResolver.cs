/*
 * Lists the entities that a repeatable template repeats over within a generation context.
 */
using System.Collections.Generic;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

public interface IRepeatContextLevelResolver
{
    IEnumerable<EntityBase> Resolve(GenerationContextBase context, RepeatableTemplateBase template);
}
