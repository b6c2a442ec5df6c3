namespace Lordetro.Em2s.Application.MessageArea;

/// <summary>
///     Represents possible severities for system message area notifications.
/// </summary>
public enum NotificationSeverity
{
    /// <summary>
    ///     Notification containing an information. Can be displayed using a blue band ton the top of the page.
    /// </summary>
    Information = 0,

    /// <summary>
    ///     Warning notification. Can be displayed using a yellow band ton the top of the page.
    /// </summary>
    Warning = 1,

    /// <summary>
    ///     Critical notification. Can be displayed using a red band ton the top of the page.
    /// </summary>
    Critical = 2
}
