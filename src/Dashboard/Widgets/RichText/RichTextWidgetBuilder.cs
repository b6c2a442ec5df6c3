/*
 * Builds a rich text widget one cell in size, whose configuration holds content set through
 * WithDisplayContent.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.RichText;

public class RichTextWidgetBuilder : WidgetBuilder
{
    private RichTextWidgetBuilder()
    {
        Widget.WidgetTypeName = RichTextWidgetConfiguration.WidgetTypeName;
        Widget.Configuration = new RichTextWidgetConfiguration();
        // The chained assignment sets both values to 1, overriding WidgetBuilder's 2 by 2 default.
        Widget.GridPosition.Cols = Widget.GridPosition.Rows = 1;
    }

    public static RichTextWidgetBuilder RichTextWidget => new();

    public RichTextWidgetBuilder WithDisplayContent(string displayContent)
    {
        ((RichTextWidgetConfiguration)Widget.Configuration!).DisplayContent = displayContent;
        return this;
    }
}
