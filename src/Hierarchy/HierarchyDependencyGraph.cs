/*
 * Builds a parent-to-child graph from the entities whose runtime types match a navigation or root
 * registration, then reports each cycle found in that graph as a validation result. FindCycles
 * passes the graph from FillDependencyGraph to GraphAlgorithms.FindCycles. Each cycle becomes an
 * ObjectValidationResults tied to the cycle's first node, with an error message naming the first
 * and last nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FendaVia.Em2s;
using FendaVia.Em2s.Collections;

namespace Lordetro.Em2s.Application.Hierarchy;

internal class HierarchyDependencyGraph : IHierarchyDependencyGraph
{
    private readonly HierarchyEntityRegistrationBase[] entityRegistrations;

    public HierarchyDependencyGraph(IEnumerable<HierarchyNavigationEntityRegistration> hierarchyNavigationEntityRegistration,
        IEnumerable<HierarchyRootEntityRegistration> hierarchyRootEntityRegistration)
    {
        // The cast gives Concat one common element type, and ToArray enumerates both injected
        // sequences once, so each Match lookup runs over an array.
        entityRegistrations = hierarchyNavigationEntityRegistration.Cast<HierarchyEntityRegistrationBase>()
            .Concat(hierarchyRootEntityRegistration).ToArray();
    }

    public IReadOnlyCollection<ObjectValidationResults> FindCycles(IReadOnlyCollection<EntityBase> entities)
    {
        List<ObjectValidationResults> result = new List<ObjectValidationResults>();
        foreach (var cycle in GraphAlgorithms.FindCycles(FillDependencyGraph(entities)))
        {
            // FirstOrDefault with ?. handles an empty cycle: the result then refers to a null
            // object and both names become empty strings.
            var firstCycleNode = cycle.Nodes.FirstOrDefault()?.Value;
            var lastCycleNode = cycle.Nodes.LastOrDefault()?.Value;
            result.Add(new ObjectValidationResults(firstCycleNode, new[]
            {
                new ObjectValidationError(ObjectValidationErrorType.Error,
                    string.Format(BuildingBlocksResources.EntityDependencyCycleFound, firstCycleNode?.Name ?? string.Empty,
                        lastCycleNode?.Name ?? string.Empty))
            }));
        }

        return result.ToReadOnlyCollection();
    }

    private Graph<EntityBase, EntityBase> FillDependencyGraph(IEnumerable<EntityBase> entities)
    {
        var result = new Graph<EntityBase, EntityBase>();

        var nodesById = new Dictionary<Guid, Node<EntityBase, EntityBase>>();

        foreach (var entity in entities)
        {
            var hasMatchingRegistration = entityRegistrations.Any(r => r.Match(entity.GetType()));
            if (hasMatchingRegistration)
            {
                var node = result.AddNode(entity);
                // Dictionary.Add throws if two matching entities share an Id.
                nodesById.Add(entity.Id, node);
            }
        }

        foreach (var node in result.Nodes)
        {
            // An edge is added only when the parent is also a matched entity, so entities whose
            // parent is unregistered or absent cannot be part of a cycle. The lookup on the node's
            // own Id succeeds for every node added above.
            if (node.Value.Parent != null && nodesById.TryGetValue(node.Value.Parent.Id, out var parentNode) && nodesById.TryGetValue(node.Value.Id, out var currentNode))
            {
                // Edges point from the parent to the child.
                result.AddEdge(parentNode, currentNode);
            }
        }

        return result;
    }
}
