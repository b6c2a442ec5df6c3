/*
 * Rendered notification output with a title, content and content type, each null unless set in an
 * initializer.
 */
namespace Lordetro.Em2s.Application.Notification.Template;

public class NotificationRender
{
    public string Title { get; init; } = default!;
    public string Content { get; init; } = default!;
    public string ContentType { get; init; } = default!;
}
