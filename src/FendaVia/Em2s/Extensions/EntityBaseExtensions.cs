/*
 * Extension helpers for entities: filtering a store's entities by exact or derived type, and
 * walking up an entity's parent chain. GetParent resolves a single step. It uses the direct Parent
 * link if set; otherwise it reads a reflected data-member property named "ParentReference" and
 * returns its loaded instance or looks its id up in the configuration repository. FirstParent
 * repeats that step until the predicate matches or the chain ends. The overloads without a
 * repository follow only Parent links.
 */
using System.Reflection;

using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Execution;

namespace FendaVia.Em2s.Extensions;

public static class EntityBaseExtensions
{
    public static IEnumerable<T> Get<T>(this IEntityStore entityStore, bool returnDerivedTypes)
        where T : EntityBase
    {
        // With returnDerivedTypes false, only entities whose runtime type is exactly T are kept,
        // so subclasses of T are dropped; with true, every non-null entity from GetAll<T> is kept.
        return entityStore.GetAll<T>()
                          .Where(f => returnDerivedTypes ? f is not null : typeof(T) == f.GetType())
                          .AsEnumerable();
    }

    public static TParentType? FirstParentOfType<TParentType>(this EntityBase childEntity, IConfigurationRepository configurationRepository)
        where TParentType : EntityBase =>
        childEntity.FirstParent(e => e is TParentType, configurationRepository) as TParentType;

    public static EntityBase? GetParent(this EntityBase entity, IConfigurationRepository configurationRepository)
    {
        if (entity.Parent != null)
        {
            return entity.Parent;
        }

        // SingleOrDefault throws if more than one property passes both filters and gives null when
        // none does.
        var parentReference = GetDataMemberProperties(entity)
                              .Where(p => IsReference(p.PropertyType))
                              .Where(property => property.Name == "ParentReference")
                              .Select(property => (IEntityReference)property.GetValue(entity, null))
                              .SingleOrDefault();

        if (parentReference == null)
        {
            return null;
        }

        if (parentReference.Instance != null)
        {
            return parentReference.Instance as EntityBase;
        }

        // A reference holding neither an instance nor an id yields null without querying the
        // repository.
        return parentReference.Id is null ? null : configurationRepository.Get(parentReference.Id.Value);
    }

    public static EntityBase? FirstParent(this EntityBase childEntity, Func<EntityBase, bool> predicate, IConfigurationRepository configurationRepository)
    {
        // Search the first parent which satisfies to the predicate
        var currentEntity = childEntity.GetParent(configurationRepository);
        // The child itself is never tested; the search starts from its parent.
        while (currentEntity is not null && !predicate(currentEntity))
        {
            currentEntity = currentEntity.GetParent(configurationRepository);
        }

        return currentEntity;
    }

    public static TParentType? FirstParentOfType<TParentType>(this EntityBase childEntity)
        where TParentType : EntityBase =>
        FirstParent(childEntity, e => e is TParentType) as TParentType;

    /// <summary>
    /// This follows only the in-memory Parent property, so parents held by reference id are not
    /// reached.
    /// </summary>
    public static EntityBase? FirstParent(EntityBase childEntity, Func<EntityBase, bool> predicate)
    {
        // Search the first parent which satisfies to the predicate
        var currentEntity = childEntity.Parent;
        while (currentEntity is not null && !predicate(currentEntity))
        {
            currentEntity = currentEntity.Parent;
        }

        return currentEntity;
    }

    public static bool IsReference(this Type type) => typeof(IEntityReference).IsAssignableFrom(type);

    public static ICollection<PropertyInfo> GetDataMemberProperties(object entity)
        => ReflectionHelper.GetProperties(entity.GetType())
                           .Where(p => p.IsDataMember())
                           .ToList();
}
