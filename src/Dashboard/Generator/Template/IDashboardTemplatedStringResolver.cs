/*
 * Resolves a templated string against an entity and returns the resulting text.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

public interface IDashboardTemplatedStringResolver
{
    string Resolve(string input, IEntityBase entity);
}
