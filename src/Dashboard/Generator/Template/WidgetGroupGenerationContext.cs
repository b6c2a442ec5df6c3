namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents a generation context for a widget group. This class is used to encapsulate the state of a widget group
/// during the generation process, providing the context for how the widget and its data should be created.
/// </summary>
/// <inheritdoc />
public class WidgetGroupGenerationContext : GenerationContextBase
{
}
