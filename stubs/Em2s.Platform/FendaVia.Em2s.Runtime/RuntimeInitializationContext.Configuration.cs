// Stand-in for a platform type: the configuration model registrations, recorded for the host.
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Em2s.Runtime;

public partial class RuntimeInitializationContext
{
    /// <summary>The entity types of which a single instance exists.</summary>
    public List<Type> SingletonEntities { get; } = new();

    /// <summary>The attached properties, by the entity type they are attached to.</summary>
    public List<(Type EntityType, Type AttachedPropertyType)> AttachedProperties { get; } = new();

    /// <summary>The attached entities and time series, by the entity type they are attached to.</summary>
    public List<(Type EntityType, AttachedEntityTag Tag, Type AttachedEntityType, Enum DefaultQuantity, Delegate Configure)> AttachedEntities { get; } = new();

    public void RegisterSingletonEntity(Type entityType)
    {
        ValidationHelper.IsNotNull(entityType, nameof(entityType));
        RegisterObject(entityType);
        SingletonEntities.Add(entityType);
    }

    public void RegisterAttachedProperty(Type entityType, Type attachedPropertyType)
    {
        ValidationHelper.IsNotNull(entityType, nameof(entityType));
        ValidationHelper.IsNotNull(attachedPropertyType, nameof(attachedPropertyType));
        AttachedProperties.Add((entityType, attachedPropertyType));
    }

    public void RegisterAttachedEntity<TAttachedEntity>(Type entityType, AttachedEntityTag tag,
        Action<AttachedEntityConfigurationContext<TAttachedEntity>> configure)
    {
        ValidationHelper.IsNotNull(entityType, nameof(entityType));
        AttachedEntities.Add((entityType, tag, typeof(TAttachedEntity), null, configure));
    }

    public void RegisterAttachedScalarTimeSeries(Type entityType, AttachedEntityTag tag, Enum defaultQuantity,
        Action<AttachedEntityConfigurationContext<ScalarTimeSeries>> configure)
    {
        ValidationHelper.IsNotNull(entityType, nameof(entityType));
        AttachedEntities.Add((entityType, tag, typeof(ScalarTimeSeries), defaultQuantity, configure));
    }
}
