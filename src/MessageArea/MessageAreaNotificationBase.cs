namespace Lordetro.Em2s.Application.MessageArea;

/// <summary>
///     Represents the base functionality of a message area notification used across the EM2S system to display
///     informational, warning, or error messages to users.
/// </summary>
public abstract class MessageAreaNotificationBase
{
    /// <summary>
    ///     Gets the unique identifier for a message area notification.
    /// </summary>
    public Guid Id { get; protected set; }

    /// <summary>
    ///     Gets end date of the notification.
    /// </summary>
    public DateTime EndDate { get; protected set; }

    /// <summary>
    ///     Gets the notification severity (e.g., Info, Warning, Error).
    /// </summary>
    public NotificationSeverity Severity { get; protected set; } = NotificationSeverity.Information;
}
