using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents a template for creating a dashboard page with a fixed layout, where each widget can be positioned
/// at specific coordinates using custom column and row coordinates.
/// </summary>
public class FixedLayoutPageTemplate : PageTemplateBase
{
    /// <summary>
    /// Initializes a new instance of the FixedLayoutPageTemplate class.
    /// </summary>
    public FixedLayoutPageTemplate()
    {
        // Starts with an empty list so a page with no widgets builds an empty page rather than
        // failing on a null collection.
        Widgets = new List<WidgetTemplateBase>();
    }

    /// <summary>
    /// Gets or sets a collection of widget templates that belong to this page group. Each widget is resolved
    /// in its own context and added to the page group.
    /// </summary>
    public ICollection<WidgetTemplateBase> Widgets { get; set; }

    public override DashboardPage Build(PageGenerationContext context)
    {
        // Widget templates are built in collection order, each with its own context. Templates
        // whose builder returns null are dropped, so the page can hold fewer widgets than the
        // template lists.
        List<Widget> widgets =
            Widgets.Select(widget => widget.Build(CreateWidgetGenerationContext(context, widget)))
                .Where(widget => widget != null)
                .ToList()!;

        // The page takes its name and id from the entity in the context, so every page built for
        // one entity shares that entity's identity.
        return new DashboardPage { Name = context.Entity.Name, Id = context.Entity.Id, ColumnCount = ColumnCount, Widgets = widgets };
    }

    /// <summary>
    /// Copies the page's attributes, entity and service provider into a fresh widget context.
    /// Position and size come straight from the template, with no enrichment step.
    /// </summary>
    private static WidgetGenerationContext CreateWidgetGenerationContext(PageGenerationContext context, WidgetTemplateBase widget)
    {
        WidgetGenerationContext widgetGenerationContext = new GenerationContextBuilder<WidgetGenerationContext>()
            .WithAttributes(context.Attributes)
            .WithEntityInstance(context.Entity)
            .WithServiceProvider(context.ServiceProvider)
            .Build();

        // SetPosition takes the row first and then the column, which is the reverse of the order
        // WithPosition uses later.
        widgetGenerationContext.SetPosition(widget.RowIndex, widget.ColumnIndex);
        widgetGenerationContext.SetSize(widget.Width, widget.Height);

        return widgetGenerationContext;
    }
}
