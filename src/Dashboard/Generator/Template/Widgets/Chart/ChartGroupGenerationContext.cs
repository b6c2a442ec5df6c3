namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
/// Represents a generation context for a chart group. This class is used to encapsulate the state of a chart group
/// during the generation process, providing the context for how the chart and its data should be created.
/// </summary>
/// <inheritdoc />
public class ChartGroupGenerationContext : GenerationContextBase
{
}
