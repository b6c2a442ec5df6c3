/*
 * Notification template with a title, content, content type and string attributes; all are
 * init-only and null unless assigned.
 */
namespace Lordetro.Em2s.Application.Notification.Template;

public class NotificationTemplate
{
    public string Title { get; init; } = default!;
    public string Content { get; init; } = default!;
    public string ContentType { get; init; } = default!;

    public IDictionary<string, string> Attributes { get; init; } = default!;
}
