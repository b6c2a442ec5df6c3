/*
 * Keeps entity types in insertion order; internal code adds them, and they are exposed as a
 * read-only collection.
 */
using System;
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

public class DynamicReportEntityTypeFilterOptions
{
    private readonly List<EntityTypeFilter> entityTypes = [];
    
    public IReadOnlyCollection<EntityTypeFilter> EntityTypes => entityTypes;
    
    internal void Add(Type entityType)
    {
        // Repeated types are kept, not rejected.
        entityTypes.Add(new EntityTypeFilter(entityType));
    }

    public record EntityTypeFilter(Type EntityType);
}
