/*
 * Describes an attached property as template property metadata. Its value getter finds the
 * property on an entity by the property's type.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Entities.Templating;

/// <summary>
/// Represents metadata about a property templated in an entity.
/// </summary>
public class EntityTemplateAttachedPropertyMetadata : EntityTemplatePropertyMetadata
{
    internal EntityTemplateAttachedPropertyMetadata(string propertyName, Type outputType) : base(propertyName, outputType, entity => GetValueOrDefault(entity, outputType))
    {
    }

    private static object GetValueOrDefault(object entity, Type outputType)
    {
        // Any object that is not an EntityBase, including null, yields null.
        if (entity is EntityBase baseEntity)
        {
            // The success flag is discarded, and the out value is returned as it is.
            baseEntity.TryGetAttachedProperty(outputType, out var attachedProperty);
            return attachedProperty!;
        }

        return default!;
    }
}
