namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// WMS layer listed in map configuration service.
/// </summary>
public class MapWmsLayer : MapLayerBase
{
    /// <summary>
    /// The name of the WMS layer.
    /// </summary>
    public string Layer { get; set; }

    /// <summary>
    /// The url of the WMS layer.
    /// </summary>
    public string Url { get; set; }
}
