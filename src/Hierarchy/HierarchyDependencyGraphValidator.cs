/*
 * A configuration version validation step: it asks the hierarchy dependency graph for cycles in
 * the context's entity store and copies every error message of every cycle into the context.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;

namespace Lordetro.Em2s.Application.Hierarchy;

public class HierarchyDependencyGraphValidator : IConfigurationVersionValidator
{
    private readonly IHierarchyDependencyGraph hierarchyDependencyGraph;

    public HierarchyDependencyGraphValidator(IHierarchyDependencyGraph hierarchyDependencyGraph)
    {
        this.hierarchyDependencyGraph = hierarchyDependencyGraph;
    }

    public void Validate(IConfigurationVersionValidationContext context)
    {
        var cycles = hierarchyDependencyGraph.FindCycles(context.EntityStore);
        if (cycles.Count > 0)
        {
            foreach (var cycle in cycles)
            {
                foreach (var error in cycle.Errors)
                {
                    // Only the message text is passed on; the error type and the object the result
                    // refers to are dropped.
                    context.AddError(error.Message);
                }
            }
        }
    }
}
