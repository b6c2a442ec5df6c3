using System;

namespace Lordetro.Em2s.Application.Entities.Templating;

/// <summary>
/// Provides metadata about entity types used in hierarchy templating.
/// </summary>
public interface IEntityTemplateMetadataProvider
{
    /// <summary>
    /// Gets descriptors for entities of the specified type.
    /// </summary>
    EntityTemplateMetadata GetEntityMetadata(Type entityType);
}
