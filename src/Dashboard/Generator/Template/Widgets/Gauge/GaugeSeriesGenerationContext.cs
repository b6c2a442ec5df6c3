namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Gauge;

/// <summary>
/// Represents a generation context for the data source of a gauge. This class is used to encapsulate the state of the gauge data
/// during the generation process, providing the context for how the data source should be created.
/// </summary>
/// <inheritdoc />
public class GaugeSeriesGenerationContext: WidgetDataSourceGenerationContextBase
{
}
