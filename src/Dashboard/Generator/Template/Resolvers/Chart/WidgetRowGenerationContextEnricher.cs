using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;

/// <summary>
/// Lays the widgets of a row group left to right from column 0 of the options' row index. A widget
/// that does not fit in the column count starts a new row, <see cref="WidgetRowGenerationContextEnricherOptions.RowSpan"/>
/// cells lower. A widget without a width, or wider than the column count, takes the whole row; its
/// height comes from <see cref="WidgetRowGenerationContextEnricherOptions.GetWidgetHeight"/>.
/// </summary>
internal class WidgetRowGenerationContextEnricher : IWidgetGenerationContextEnricher
{
    public IList<(WidgetGenerationContext, WidgetTemplateBase)> Enrich(IEnumerable<(WidgetGenerationContext, WidgetTemplateBase)> widgetTemplatesWithContexts, WidgetGenerationContextEnricherOptionsBase options)
    {
        var rowOptions = (WidgetRowGenerationContextEnricherOptions)options;
        var enriched = widgetTemplatesWithContexts.ToList();
        int rowIndex = rowOptions.RowIndex;
        int columnIndex = 0;
        foreach ((WidgetGenerationContext context, WidgetTemplateBase _) in enriched)
        {
            int width = rowOptions.ColumnCount > 0 && (context.Width <= 0 || context.Width > rowOptions.ColumnCount)
                ? rowOptions.ColumnCount
                : context.Width;
            if (rowOptions.ColumnCount > 0 && columnIndex > 0 && columnIndex + width > rowOptions.ColumnCount)
            {
                rowIndex += rowOptions.RowSpan;
                columnIndex = 0;
            }

            context.SetPosition(rowIndex, columnIndex);
            context.SetSize(width, rowOptions.GetWidgetHeight(context.Height));
            columnIndex += width;
        }

        return enriched;
    }
}
