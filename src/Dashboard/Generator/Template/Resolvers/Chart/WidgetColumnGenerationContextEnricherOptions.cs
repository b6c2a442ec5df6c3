namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

/// <summary>
/// Represents the required parameters used by <see cref="WidgetColumnGenerationContextEnricher"/>.
/// </summary>
internal class WidgetColumnGenerationContextEnricherOptions : WidgetGenerationContextEnricherOptionsBase
{
    /// <summary>
    /// Gets the column span.
    /// </summary>
    public int ColumnSpan { get; init; }

    /// <summary>
    /// Gets the column index.
    /// </summary>
    public int ColumnIndex { get; init; }

    /// <summary>
    /// True when the span starting at the column index fits inside the grid, e.g. index 8 with span
    /// 4 fits a 12-column grid (12 &lt;= 12) while index 9 does not (13 &gt; 12).
    /// </summary>
    public bool IsWithValidOptions() {
        return ColumnIndex + ColumnSpan <= ColumnCount;
    }

    /// <summary>
    /// Determines the width of the widget according to defined column span and column index options.
    /// </summary>
    /// <param name="widgetTemplateWidth">The width value defined on the widget template.</param>
    /// <returns>The width of the widget.</returns>
    public int GetWidgetWidth(int widgetTemplateWidth) {
        // A non-positive template width, or one at least as wide as the span, takes the whole
        // span; e.g. with a span of 6, widths 0 and 8 both give 6 while 4 stays 4.
        if (widgetTemplateWidth is <= 0 || widgetTemplateWidth >= ColumnSpan) {
            return ColumnSpan;
        }

        return widgetTemplateWidth;
    }
}
