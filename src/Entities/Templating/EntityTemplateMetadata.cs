namespace Lordetro.Em2s.Application.Entities.Templating;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Define a metadata of an entity properties.
/// </summary>
public class EntityTemplateMetadata
{
    /// <summary>
    /// Keyed by PropertyName with the default string comparer, so lookups are ordinal and
    /// case-sensitive.
    /// </summary>
    private readonly Dictionary<string, EntityTemplatePropertyMetadata> properties;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityTemplateMetadata"/> class.
    /// </summary>
    /// <param name="type"> The entity type. </param>
    /// <param name="properties"> The set of property metadata. </param>
    internal EntityTemplateMetadata(System.Type type, IReadOnlyCollection<EntityTemplatePropertyMetadata> properties)
    {
        this.Type = type;

        // ToDictionary throws if two properties share a name, so a builder that adds the same name
        // twice fails here.
        this.properties = properties.ToDictionary(property => property.PropertyName);
    }

    /// <summary>
    /// Gets the entity type.
    /// </summary>
    public System.Type Type { get; }

    /// <summary>
    /// Gets the properties.
    /// </summary>
    public IReadOnlyCollection<EntityTemplatePropertyMetadata> Properties => this.properties.Values;

    /// <summary>
    /// Get a property defined by name.
    /// </summary>
    /// <param name="propertyName"> The name of the property to get. </param>
    /// <returns> An instance of <see cref="EntityTemplatePropertyMetadata"/> if found, <see langword="null"/> otherwise. </returns>
    public EntityTemplatePropertyMetadata? GetProperty(string propertyName)
    {
        // An unknown name returns null instead of throwing; a null name still throws from
        // TryGetValue.
        _ = this.properties.TryGetValue(propertyName, out EntityTemplatePropertyMetadata? property);
        return property;
    }
}
