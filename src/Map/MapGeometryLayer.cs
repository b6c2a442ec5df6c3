namespace Lordetro.Em2s.Application.Map;

using Web.API.Abstractions.Map;

/// <summary>
///     Represents a map layer containing geometry features such as points, lines, or polygons.
///     </summary>
public class MapGeometryLayer : MapLayerBase
{
    /// <summary>
    ///     The geometries that belong to the layer.
    ///     </summary>
    public ICollection<MapGeometry> Geometries { get; } = [];
}
