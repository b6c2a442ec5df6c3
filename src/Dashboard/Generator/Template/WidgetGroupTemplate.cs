using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents a template to create a group of widgets. This class is used to configure a dashboard page 
/// when using a RowLayout, defining the group of widgets.
/// </summary>
public class WidgetGroupTemplate : RepeatableTemplateBase
{
    /// <summary>
    /// Initializes a new instance of the WidgetGroupTemplate class.
    /// </summary>
    public WidgetGroupTemplate()
    {
        // Starts empty so a group with no widgets adds no rows instead of failing on a null
        // collection.
        Widgets = new List<WidgetTemplateBase>();
    }

    /// <summary>
    /// Gets or sets a collection of widget templates that belong to this widget group. Each widget is resolved
    /// in its own context and added to the widget group container.
    /// </summary>
    public ICollection<WidgetTemplateBase> Widgets { get; set; }

    /// <summary>
    /// Gets or sets the widget size for this group. This is the represents the size of the widget if the
    /// Dashboard is based on a WidgetRowLayout grid. At generation time, this value will be propagated to 
    /// the <see cref="WidgetTemplateBase.Height"/> of each widget defined in <see cref="Widgets"/>.
    /// </summary>
    public int WidgetSize { get; set; }
}
