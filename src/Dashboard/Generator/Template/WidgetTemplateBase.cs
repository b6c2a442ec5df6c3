using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the base for an element on the dashboard such as a chart, data grid or any widget.
/// </summary>
public abstract class WidgetTemplateBase : RepeatableTemplateBase
{
    /// <summary>
    /// Gets or sets the widget column index.
    /// </summary>
    public int ColumnIndex { get; set; }
    
    /// <summary>
    /// Gets or sets the widget height.
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Gets or sets the widget name.
    /// </summary>
    public string? Name { get; set; }
    
    /// <summary>
    /// Gets or sets the widget description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the widget row index.
    /// </summary>
    public int RowIndex { get; set; }
    
    /// <summary>
    /// Gets or sets the widget width.
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// Builds the widget based on the provided context.
    /// </summary>
    /// <param name="context">The generation context.</param>
    /// <returns>The built widget</returns>
    public Widget? Build(WidgetGenerationContext context)
    {
        // Looked up with GetService, so if the resolver is missing this throws a null reference on
        // its first use.
        IDashboardTemplatedStringResolver textResolver = context.GetService<IDashboardTemplatedStringResolver>();

        // When CreateBuilder returns null, Build returns null and the caller skips the widget.
        // Position and size come from the context, not from the template's own fields, so the
        // enricher's values win.
        return CreateBuilder(context)
            ?.WithName(textResolver.Resolve(Name, context.Entity))
            .WithDescription(Description)
            .WithPosition(context.ColumnIndex, context.RowIndex)
            .WithSize(context.Width, context.Height)
            .Build();
    }

    /// <summary>
    /// Create a builder.
    /// </summary>
    /// <param name="context">The widget.</param>
    /// <returns>Created builder.</returns>
    public abstract WidgetBuilder CreateBuilder(WidgetGenerationContext context);
}
