/*
 * Lists a map widget's layers, each a polymorphically serialized layer configuration.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Map;

public class MapWidgetConfiguration
{
    public ICollection<MapWidgetLayerConfigurationBase> LayersConfiguration { get; set; }
}
