// Stand-in for platform types: the configuration entities and the properties attached to them.
// Only what this project calls.
using System.Collections.ObjectModel;

namespace FendaVia.Em2s;

public interface IEntityBase
{
    Guid Id { get; }

    string Name { get; }

    string Description { get; }

    string Mnemonic { get; }
}

public abstract class EntityBase : IEntityBase
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public string Name { get; set; }

    public string Description { get; set; }

    public string Mnemonic { get; set; }

    public EntityBase Parent { get; set; }

    public Collection<AttachedProperty> AttachedProperties { get; set; } = new();

    public bool TryGetAttachedProperty(Type attachedPropertyType, out AttachedProperty attachedProperty)
    {
        attachedProperty = AttachedProperties?.FirstOrDefault(attachedPropertyType.IsInstanceOfType);
        return attachedProperty != null;
    }

    public bool TryGetAttachedProperty<TAttachedProperty>(out TAttachedProperty attachedProperty)
        where TAttachedProperty : AttachedProperty
    {
        var found = TryGetAttachedProperty(typeof(TAttachedProperty), out var property);
        attachedProperty = (TAttachedProperty)property;
        return found;
    }

    public override string ToString() => Name;
}

/// <summary>A property attached to an entity by another module.</summary>
public abstract class AttachedProperty
{
    public EntityBase Owner { get; set; }
}
