using Lordetro.Em2s.Application.Json;
using Lordetro.Em2s.Application.Map;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// Base class for the representation of a named marker with a linked location.
/// </summary>
[JsonConverterWithParameter(typeof(PolymorphicJsonConverter<MapMarkerBase>), "Type")]
public abstract class MapMarkerBase
{
    protected MapMarkerBase()
    {
        // Set to the runtime type name, which serializes as the "Type" discriminator, for example
        // EntityMapMarker.
        Type = GetType().Name;
    }

    /// <summary>
    /// Marker identifier.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 2D coordinates of the marker.
    /// </summary>
    public GeoLocation Location { get; set; }

    /// <summary>
    /// Icon type of the marker.
    /// </summary>
    public string MarkerType { get; set; }

    /// <summary>
    /// Marker name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// CSS class of the marker icon.
    /// Apply only for <see cref="MarkerType"/> built-in.
    /// </summary>
    public string IconCssClass { get; set; }

    /// <summary>
    /// Color of the marker icon.
    /// Apply only for <see cref="MarkerType"/> built-in.
    /// </summary>
    public string Color { get; set; }

    /// <summary>
    /// Map type.
    /// </summary>
    public string Type { get; }
}

/// <summary>
/// Map layer that display markers.
/// </summary>
public class MapMarkerLayer : MapLayerBase
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public MapMarkerLayer()
    {
    }

    /// <summary>
    /// Flag that inform the map service to enable or disable the clustering capabilities of marker layers.
    /// </summary>
    public bool EnableClustering { get; set; }

    /// <summary>
    /// Clustering options to be used to allow marker grouping.
    /// </summary>
    public MapClusteringOptions ClusteringOptions { get; set; }

    /// <summary>
    /// Marker collection.
    /// </summary>
    public ICollection<MapMarkerBase> Markers { get; } = new List<MapMarkerBase>();
}
