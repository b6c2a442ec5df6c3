using Lordetro.Em2s.Application.Json;
using Lordetro.Em2s.Application.Map;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// Base class of a map layer.
/// </summary>
[JsonConverterWithParameter(typeof(PolymorphicJsonConverter<MapLayerBase>), "Type")]
public abstract class MapLayerBase
{
    protected MapLayerBase()
    {
        // Set to the runtime type name, which the polymorphic converter uses as the "Type"
        // discriminator.
        Type = GetType().Name;
    }

    /// <summary>
    /// Read-only and created here, so every layer has a legend and callers fill it in instead of
    /// replacing it.
    /// </summary>
    public MapLegend Legend { get; } = new MapLegend();

    /// <summary>
    /// The layer identifier.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// The layer name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Map type.
    /// </summary>
    public string Type { get; }

    /// <summary>
    /// Visible by default?
    /// </summary>
    public bool? Visible { get; set; }
}
