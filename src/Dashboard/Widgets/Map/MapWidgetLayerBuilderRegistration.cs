/*
 * Pairs a layer type id with a builder Type. The constructor validates both arguments and rejects
 * any type not assignable to IMapWidgetLayerBuilder; after that the get-only properties cannot
 * change.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Map;

internal class MapWidgetLayerBuilderRegistration
{
    public MapWidgetLayerBuilderRegistration(string layerTypeId, Type mapContentLayerBuilder) 
    {
        ValidationHelper.IsNotNullOrWhiteSpace(layerTypeId, nameof(layerTypeId));
        ValidationHelper.IsNotNull(mapContentLayerBuilder, nameof(mapContentLayerBuilder));

        // IsAssignableFrom is also true for the interface type itself and for interfaces derived
        // from it, not only for implementing classes.
        if (!typeof(IMapWidgetLayerBuilder).IsAssignableFrom(mapContentLayerBuilder))
        {
            throw new ArgumentException($"Type {mapContentLayerBuilder.FullName} is not implementing {nameof(IMapWidgetLayerBuilder)}");
        }

        LayerTypeId = layerTypeId;
        Builder = mapContentLayerBuilder;
    }

    public string LayerTypeId { get; }
    public Type Builder { get; }
}
