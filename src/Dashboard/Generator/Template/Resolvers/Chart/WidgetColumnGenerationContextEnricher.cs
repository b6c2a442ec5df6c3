using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

/// <summary>
/// Stacks the widgets of a column group top to bottom from row 0 of the options' column index,
/// each as high as its template and as wide as <see cref="WidgetColumnGenerationContextEnricherOptions.GetWidgetWidth"/>
/// gives. A column that does not fit in the column count cannot be built.
/// </summary>
internal class WidgetColumnGenerationContextEnricher : IWidgetGenerationContextEnricher
{
    /// <summary>
    /// The key this enricher is registered under; the row enricher is the default one.
    /// </summary>
    internal const string ResolverKey = "column";

    public IList<(WidgetGenerationContext, WidgetTemplateBase)> Enrich(IEnumerable<(WidgetGenerationContext, WidgetTemplateBase)> widgetTemplatesWithContexts, WidgetGenerationContextEnricherOptionsBase options)
    {
        var columnOptions = (WidgetColumnGenerationContextEnricherOptions)options;
        if (!columnOptions.IsWithValidOptions())
        {
            throw new DashboardBuilderException(
                $"A column group at column {columnOptions.ColumnIndex} spanning {columnOptions.ColumnSpan} columns does not fit in {columnOptions.ColumnCount} columns.");
        }

        var enriched = widgetTemplatesWithContexts.ToList();
        int rowIndex = 0;
        foreach ((WidgetGenerationContext context, WidgetTemplateBase _) in enriched)
        {
            context.SetPosition(rowIndex, columnOptions.ColumnIndex);
            context.SetSize(columnOptions.GetWidgetWidth(context.Width), context.Height);
            rowIndex += context.Height;
        }

        return enriched;
    }
}
