namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

/// <summary>
/// Represents a generation context for an XY chart axis. This class is used to encapsulate the state of an XY chart 
/// axis during the generation process, providing the context for how the axis and its data should be created.
/// </summary>
/// <inheritdoc />
public class XyChartAxisGenerationContext: WidgetDataSourceGenerationContextBase
{
}
