using System.Collections.Immutable;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.MessageArea;

/// <summary>
///     Represents a system-wide message area notification generated from a predefined notification definition.
///     </summary>
public sealed class SystemMessageAreaNotification : MessageAreaNotificationBase
{

    /// <summary>
    ///     Gets the collection of parameters used to format the localized notification message.
    ///     These values are injected into the message template defined by <see cref="MessageAreaNotificationDefinition.Message"/>.
    /// </summary>
    public IReadOnlyList<object> Parameters { get; private set; } = Array.Empty<object>();

    /// <summary>
    ///     Gets a collection of key-value pairs representing additional dynamic message attributes.
    ///     These attributes can be used selectively by clients. 
    /// </summary>
    public IReadOnlyDictionary<string, string> Attributes { get; private set; } = ImmutableDictionary<string, string>.Empty;

    /// <summary>
    ///     Initializes a new instance of the <see cref="SystemMessageAreaNotification" /> class.
    /// </summary>
    #pragma warning disable CS8618 // Required properties are populated in Create factory method
    private SystemMessageAreaNotification()
    {
    }
    #pragma warning restore CS8618

    /// <summary>
    ///     Gets the notification definition used for customized message.
    /// </summary>
    public MessageAreaNotificationDefinition Definition { get; private set; } = null!;

    /// <summary>
    ///     Gets the optional hierarchy node identifier associated with the notification.
    /// </summary>
    public Guid? HierarchyNodeId { get; private set; }

    /// <summary>
    /// Internal so that notifications are built through SystemMessageAreaNotificationBuilder; the
    /// definition is passed through unchecked and may still be null.
    /// </summary>
    internal static SystemMessageAreaNotification Create(Guid id, MessageAreaNotificationDefinition definition, 
        NotificationSeverity severity, DateTime endDate, 
        IReadOnlyList<object>? parameters, 
        Guid? hierarchyNodeId, IReadOnlyDictionary<string, string>? attributes)
    {
        // The end date must be UTC; a local or unspecified DateTime is rejected here, at Build
        // time, rather than when the builder's date is set.
        ValidationHelper.IsUtcDateTime(endDate, nameof(endDate));

        // Null parameters and attributes become empty collections, so consumers never have to test
        // them for null.
        return new SystemMessageAreaNotification
        {
            Id = id,
            Definition = definition,
            Severity = severity,
            EndDate = endDate, 
            HierarchyNodeId = hierarchyNodeId,
            Parameters = parameters ?? Array.Empty<object>(),
            Attributes = attributes ?? ImmutableDictionary<string, string>.Empty,
        };
    }
}
