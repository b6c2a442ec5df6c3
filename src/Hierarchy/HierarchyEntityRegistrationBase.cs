/*
 * Describes an entity type that takes part in hierarchy cycle checks, optionally together with its
 * subclasses.
 */
using System;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Hierarchy;

public abstract class HierarchyEntityRegistrationBase
{
    internal HierarchyEntityRegistrationBase(Type entityType, bool registerDerivedTypes)
    {
        // Throws ArgumentException unless the type derives from EntityBase; EntityBase itself is
        // rejected because IsSubclassOf is false for the same type.
        ValidationHelper.IsTrue<ArgumentException>(entityType.IsSubclassOf(typeof(EntityBase)));
        EntityType = entityType;
        RegisterDerivedTypes = registerDerivedTypes;
    }

    public Type EntityType { get; }
    public bool RegisterDerivedTypes { get; }

    public bool Match(Type entityType)
    {
        // A registration for type A matches only A when RegisterDerivedTypes is false; when it is
        // true, it also matches any B deriving from A.
        return EntityType == entityType ||
               (RegisterDerivedTypes && entityType.IsSubclassOf(EntityType));
    }
}
