using Lordetro.Em2s.Application.Json;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// Base for map layer sources.
/// </summary>
[JsonConverterWithParameter(typeof(PolymorphicJsonConverter<MapContentSourceBase>), "Type")]
public abstract class MapContentSourceBase
{
    /// <summary>
    /// Base for map layer sources.
    /// </summary>
    protected MapContentSourceBase()
    {
        // Set to the runtime type name, so the polymorphic converter reads it back as the "Type"
        // discriminator.
        Type = GetType().Name;
    }

    /// <summary>
    /// Map type.
    /// </summary>
    public string Type { get; }
}
