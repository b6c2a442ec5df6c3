namespace Lordetro.Em2s.Application.Entities.Templating;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collects named value getters for TEntity; Build is internal, so only this assembly turns the
/// builder into metadata.
/// </summary>
public class EntityTemplateMetadataBuilder<TEntity>
{
    private readonly List<EntityTemplatePropertyMetadata> properties = [];

    /// <summary>
    /// Add a property.
    /// </summary>
    /// <param name="propertyName"> The property's name to add. </param>
    /// <param name="func"> The function used to retrieve the value of the property. </param>
    /// <typeparam name="TReturn"> Type type of the returned value. </typeparam>
    /// <returns> The current instance to allow chained call. </returns>
    public EntityTemplateMetadataBuilder<TEntity> WithProperty<TReturn>(string propertyName, Func<TEntity, TReturn> func)
    {
        // The typed getter is wrapped so the metadata can be called with any object without a cast
        // exception.
        var propertyMetaData = new EntityTemplatePropertyMetadata(propertyName, typeof(TReturn), instance => GetValueOrDefault(instance, func));

        this.properties.Add(propertyMetaData);

        return this;
    }

    internal EntityTemplateMetadata Build() => new(typeof(TEntity), this.properties.ToList());

    /// <summary>
    /// An instance that is not a TEntity, including null, yields null, which looks the same as a
    /// getter that returned null.
    /// </summary>
    private static object? GetValueOrDefault<TReturn>(object instance, Func<TEntity, TReturn> typedFunc) =>
        instance is TEntity typedInstance ? typedFunc(typedInstance) : null;
}
