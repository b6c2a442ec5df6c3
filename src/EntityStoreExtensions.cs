/*
 * Collects every entity of a requested type below a given entity in a flat collection, following
 * Parent links downward.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application;

public static class EntityStoreExtensions
{
    public static IEnumerable<TDescendant> FindDescendant<TDescendant>(this IReadOnlyCollection<EntityBase> entities, EntityBase entity)
    {
        ValidationHelper.IsNotNull(entities, nameof(entities));
        ValidationHelper.IsNotNull(entity, nameof(entity));
        
        var list = new List<TDescendant>();
        FillDescendant(entities, list, entity);

        return list;
    }
    
    private static void FillDescendant<TDescendant>(IReadOnlyCollection<EntityBase> store, List<TDescendant> list, EntityBase entity)
    {
        // Each call rescans the whole store for this entity's direct children before recursing
        // into each of them.
        var entities = store.Where(e => e.Parent == entity).ToList();
            
        // Entities not of TDescendant are skipped here but still descended into, so matches under
        // non-matching parents are found.
        list.AddRange(entities.OfType<TDescendant>());
            
        entities.ForEach(e => FillDescendant(store, list, e));
    }
}
