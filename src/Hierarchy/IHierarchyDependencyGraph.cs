/*
 * Looks for dependency cycles among entities, returning validation results.
 */
using System.Collections.Generic;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Hierarchy;

public interface IHierarchyDependencyGraph
{
    IReadOnlyCollection<ObjectValidationResults> FindCycles(IReadOnlyCollection<EntityBase> entities);
}
