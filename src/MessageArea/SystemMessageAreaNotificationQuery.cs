namespace Lordetro.Em2s.Application.MessageArea;

/// <summary>
///     Represents a query used to select system message area notifications based on various filters such as
///     identifier and collection of definition keys.
///     </summary>
public class SystemMessageAreaNotificationQuery
{
    /// <summary>
    ///     Gets or sets the time used for filtering the notifications.
    ///     </summary>
    public DateTime? Time { get; init; }

    /// <summary>
    ///     Gets or sets the optional unique identifier of the notification.
    ///     </summary>
    public Guid? Id { get; init; }

    /// <summary>
    ///     Gets or sets the optional unique identifier of the hierarchy node.
    ///     </summary>
    public Guid? HierarchyNodeId { get; init; }

    /// <summary>
    ///     Gets or sets the optional collection of message definition keys used for filtering notifications.
    /// </summary>
    public IReadOnlyCollection<string>? DefinitionKeys { get; init; }

    /// <summary>
    ///     Gets or sets the optional dynamic attributes associated with the notification.
    ///     </summary>
    /// <remarks>
    ///     Dictionary of name-value pairs providing additional metadata for the notification.
    /// </remarks>
    public IReadOnlyDictionary<string, string>? Attributes { get; init; }
}
