// Stand-in for platform types of the configuration model that modules extend. Only what this project calls.
using FendaVia.Em2s.Execution;

namespace FendaVia.Em2s.Configuration;

/// <summary>A property attached to entities of type <typeparamref name="TEntity"/>.</summary>
public abstract class AttachedProperty<TEntity> : AttachedProperty where TEntity : IEntityBase
{
}

/// <summary>Identifies an entity or a time series attached to another entity.</summary>
public class AttachedEntityTag
{
    public AttachedEntityTag(string name)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        Name = name;
    }

    public string Name { get; }

    public override string ToString() => Name;
}

/// <summary>Configures the entity attached to an owner entity when the owner is created.</summary>
public class AttachedEntityConfigurationContext<TAttachedEntity>
{
    public AttachedEntityConfigurationContext(EntityBase owner, TAttachedEntity attachedEntity)
    {
        Owner = owner;
        AttachedEntity = attachedEntity;
    }

    public EntityBase Owner { get; }

    public TAttachedEntity AttachedEntity { get; }
}

/// <summary>Gives the entities an entity depends on.</summary>
public interface IEntityDependenciesProvider
{
    IEnumerable<EntityBase> GetDependencies(EntityBase entity);
}

/// <summary>Completes a configuration version automatically.</summary>
public interface IConfigurationVersionAutoConfigurator
{
}

/// <summary>Checks a configuration version before it is applied.</summary>
public interface IConfigurationVersionValidator
{
    void Validate(IConfigurationVersionValidationContext context);
}

/// <summary>What a validator reads and where it reports its errors.</summary>
public interface IConfigurationVersionValidationContext
{
    /// <summary>The entities of the version being validated.</summary>
    IEntityStore EntityStore { get; }

    void AddError(string message);
}

/// <summary>Gives the entities of the configuration by id.</summary>
public interface IConfigurationRepository
{
    /// <summary>The entity with the id, or null.</summary>
    EntityBase Get(Guid id);
}

/// <summary>A version of the configuration.</summary>
public class ConfigurationVersion
{
}

/// <summary>Marks a property whose value is stored with the configuration.</summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class ConfigurationPersistableAttribute : Attribute
{
}
