/*
 * Base for map layer configurations; the constructor stores the runtime class name in Type, the
 * property name passed to the polymorphic converter.
 */
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Map;

[JsonConverterWithParameter(typeof(PolymorphicJsonConverter<MapWidgetLayerConfigurationBase>), "Type")]
public abstract class MapWidgetLayerConfigurationBase
{
    protected MapWidgetLayerConfigurationBase()
    {
        Type = GetType().Name;
    }

    public string? Id { get; set; }

    public string? Name { get; set; }

    /// <summary>
    /// Get-only and set from GetType, so renaming a subclass changes its serialized Type value.
    /// </summary>
    public string Type { get; }
}
