namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// Base class of a map content result.
/// </summary>
public class MapContent
{
    /// <summary>
    /// The map content layers.
    /// </summary>
    public ICollection<MapLayerBase> Layers { get; } = new List<MapLayerBase>();
}
