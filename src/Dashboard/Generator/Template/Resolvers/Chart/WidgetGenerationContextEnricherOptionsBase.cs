namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

/// <summary>
/// Represents the required parameters used by the <see cref="WidgetRowGenerationContextEnricher"/>
/// and <see cref="WidgetColumnGenerationContextEnricher"/>.
/// </summary>
internal abstract class WidgetGenerationContextEnricherOptionsBase
{
    /// <summary>
    /// Gets the column count.
    /// </summary>
    public int ColumnCount { get; init; }
}
