/*
 * Holds content for the HTML-WIDGET type; the content starts as null.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.RichText;

public class RichTextWidgetConfiguration
{
    public const string WidgetTypeName = "HTML-WIDGET";
    public string DisplayContent { get; set; } = default;
}
