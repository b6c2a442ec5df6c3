namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents a generation context for a page group.
/// </summary>
/// <inheritdoc />
public class PageGenerationContext : GenerationContextBase
{
}
