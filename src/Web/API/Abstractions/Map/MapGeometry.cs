using NetTopologySuite.Geometries;
using Lordetro.Em2s.Application.Json;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// Spatial representation of a domain entity.
/// </summary>
public class MapGeometry
{
    /// <summary>
    /// The identifier of the geometry.
    /// </summary>
    public Guid Id { get; init; }
    /// <summary>
    /// The name of the geometry.
    /// </summary>
    public string Name { get; init; }
    /// <summary>
    /// The geometry.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(NetTopologySuite.IO.Converters.GeoJsonConverterFactory))]
    public Geometry Geometry { get; init; }
    /// <inheritdoc cref="MapGeometryVisualOptions"/>
    public MapGeometryVisualOptions VisualOptions { get; init; }
    /// <summary>
    /// May be used to identify editable geometries based on rendering properties.
    /// </summary>
    public bool IsReadOnly { get; init; } = true;
}

/// <summary>
/// Base visual options for geometries.
/// </summary>
[JsonConverterWithParameter(typeof(PolymorphicJsonConverter<MapGeometryVisualOptions>), "Type")]
public class MapGeometryVisualOptions
{
    /// <summary>
    /// CSS color of the geometry.
    /// </summary>
    /// <example>#2C36F1</example>
    public string Color { get; init; } = "#343a40";
    /// <summary>
    /// A value between 0(invisible) to 1 (opaque).
    /// </summary>
    public double Opacity { get; init; } = 1.0d;

    /// <summary>
    /// Constructor.
    /// </summary>
    public MapGeometryVisualOptions()
    {
        // Set to the runtime type name to act as the "Type" discriminator, so subclasses like
        // MapLinearGeometryVisualOptions round-trip.
        Type = GetType().Name;
    }

    /// <summary>
    /// Map type.
    /// </summary>
    public string Type { get; }
}
