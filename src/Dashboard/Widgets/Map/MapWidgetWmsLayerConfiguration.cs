/*
 * Map layer that points at a WMS service by URL and layer name.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Map;

public class MapWidgetWmsLayerConfiguration : MapWidgetLayerConfigurationBase
{
    public string? Layer { get; set; }

    public string? Url { get; set; }
}
