namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

/// <summary>
/// Represents the required parameters used by <see cref="WidgetRowGenerationContextEnricher"/>.
/// </summary>
internal class WidgetRowGenerationContextEnricherOptions : WidgetGenerationContextEnricherOptionsBase
{
    /// <summary>
    /// Gets the row span.
    /// </summary>
    public int RowSpan { get; init; }

    /// <summary>
    /// Gets the row index.
    /// </summary>
    public int RowIndex { get; init; }

    /// <summary>
    /// Determines the height of the widget according to defined row span and row index options.
    /// </summary>
    /// <param name="widgetTemplateHeight">The height value defined on the widget template.</param>
    /// <returns>The height of the widget.</returns>
    public int GetWidgetHeight(int widgetTemplateHeight) {
        // A non-positive template height, or one at least as tall as the span, takes the whole
        // span; e.g. with a span of 3, heights -1 and 5 both give 3 while 2 stays 2.
        if (widgetTemplateHeight is <= 0 || widgetTemplateHeight >= RowSpan) {
            return RowSpan;
        }

        return widgetTemplateHeight;
    }
}
