using System.Collections.Immutable;

namespace Lordetro.Em2s.Application.MessageArea;

/// <summary>
///     Builder for creating instances of <see cref="SystemMessageAreaNotification"/>.
/// </summary>
public sealed class SystemMessageAreaNotificationBuilder
{
    /// <summary>
    /// Stays Guid.Empty when the builder was created without an id.
    /// </summary>
    private Guid id;
    /// <summary>
    /// Set by every Create overload through CreateInnerBuilder; the default instance is never
    /// exposed because the constructor is implicit and only used there.
    /// </summary>
    private MessageAreaNotificationDefinition definition = null!;
    private NotificationSeverity severity;
    private DateTime endDate;
    /// <summary>
    /// Null until set; Build turns null into an empty list.
    /// </summary>
    private IReadOnlyList<object>? parameters;
    private Guid? hierarchyNodeId;
    /// <summary>
    /// Null until set; Build turns null into an empty dictionary.
    /// </summary>
    private IReadOnlyDictionary<string, string>? attributes;

    /// <summary>
    ///     Creates a new <see cref="SystemMessageAreaNotificationBuilder" /> with the specified definition, severity, end date.
    ///     </summary>
    /// <param name="definition">The notification definition.</param>
    /// <param name="severity">A value that indicates the severity level.</param>
    /// <param name="endDate">End date of the notification.</param>
    /// <returns>
    ///     A new instance of <see cref="SystemMessageAreaNotificationBuilder" />.
    /// </returns>
    public static SystemMessageAreaNotificationBuilder Create(MessageAreaNotificationDefinition definition,
        NotificationSeverity severity,
        DateTime endDate) =>
        CreateInnerBuilder(Guid.Empty, definition, severity, endDate);

    /// <summary>
    ///     Creates a new <see cref="SystemMessageAreaNotificationBuilder" /> with the specified id, definition, severity, end date.
    /// </summary>
    /// <param name="id">System message area notification identifier.</param>
    /// <param name="definition">The notification definition.</param>
    /// <param name="severity">A value that indicates the severity level.</param>
    /// <param name="endDate">End date of the notification.</param>
    /// <returns>
    ///     A new instance of <see cref="SystemMessageAreaNotificationBuilder" />.
    /// </returns>
    public static SystemMessageAreaNotificationBuilder Create(Guid id,
        MessageAreaNotificationDefinition definition,
        NotificationSeverity severity,
        DateTime endDate) =>
        CreateInnerBuilder(id, definition, severity, endDate);
    
    /// <summary>
    ///     Creates a new <see cref="SystemMessageAreaNotificationBuilder" /> with the specified notification with its children.
    ///     </summary>
    /// <param name="notification">The system message area notification.</param>
    /// <returns>
    ///     A new instance of <see cref="SystemMessageAreaNotificationBuilder" />.
    /// </returns>
    public static SystemMessageAreaNotificationBuilder Create(SystemMessageAreaNotification notification) =>
        CreateInnerBuilder(notification.Id, notification.Definition, notification.Severity, notification.EndDate)
            .WithParameters(notification.Parameters)
            .WithHierarchyNodeId(notification.HierarchyNodeId)
            .WithAttributes(notification.Attributes);

    /// <summary>
    ///     Sets the severity of the notification.
    ///     </summary>
    /// <param name="severity">The notification severity.</param>
    /// <returns>
    ///     The current <see cref="SystemMessageAreaNotificationBuilder" /> instance.
    /// </returns>
    public SystemMessageAreaNotificationBuilder WithSeverity(NotificationSeverity severity)
    {
        // Overrides the severity given to Create; the last call wins.
        this.severity = severity;
        return this;
    }

    /// <summary>
    ///     Sets the end date of notification.
    ///     </summary>
    /// <param name="endDate">End date of the notification.</param>
    /// <returns>
    ///     The current <see cref="SystemMessageAreaNotificationBuilder" /> instance.
    /// </returns>
    public SystemMessageAreaNotificationBuilder WithEndDate(DateTime endDate)
    {
        // Not validated here; the UTC check only runs in Build.
        this.endDate = endDate;
        return this;
    }

    /// <summary>
    ///     Sets the list of parameters used to format the localized notification message.
    /// </summary>
    /// <param name="parameters">
    ///     An array of parameter values that will be injected into the notification message
    ///     template defined by <see cref="MessageAreaNotificationDefinition.Message" />.
    /// </param>
    /// <returns>
    ///     The updated <see cref="SystemMessageAreaNotificationBuilder" /> instance with
    ///     the specified value.
    /// </returns>
    public SystemMessageAreaNotificationBuilder WithParameters(params object[] parameters)
    {
        // The caller's array is stored as given, so changing it before Build changes the
        // notification's parameters.
        this.parameters = parameters;
        return this;
    }

    /// <summary>
    ///     Sets the list of parameters used to format the localized notification message.
    ///     </summary>
    /// <param name="parameters">
    ///     An enumerable of values that will be injected into the notification message
    ///     template defined by <see cref="MessageAreaNotificationDefinition.Message" />.
    /// </param>
    /// <returns>
    ///     The updated <see cref="SystemMessageAreaNotificationBuilder" /> instance with
    ///     the specified value.
    /// </returns>
    public SystemMessageAreaNotificationBuilder WithParameters(IEnumerable<object> parameters)
    {
        // Materialised with ToList so a lazy sequence is read once, now, and later changes to the
        // source are not seen.
        this.parameters = parameters.ToList();
        return this;
    }

    /// <summary>
    ///     Sets the identifier of the hierarchy node associated with the notification.
    ///     </summary>
    /// <param name="hierarchyNodeId">
    ///     The unique identifier of the hierarchy node, or <c>null</c> if the notification is not related
    ///     to a specific node.
    /// </param>
    /// <returns>
    ///     The updated <see cref="SystemMessageAreaNotificationBuilder" /> instance with
    ///     the specified value.
    /// </returns>
    public SystemMessageAreaNotificationBuilder WithHierarchyNodeId(Guid? hierarchyNodeId)
    {
        // Null clears any node id set earlier.
        this.hierarchyNodeId = hierarchyNodeId;
        return this;
    }

    /// <summary>
    ///     Sets the optional dynamic attributes associated with the notification.
    ///     </summary>
    /// <param name="name">The unique name of the notification attribute.</param>
    /// <param name="value">The value of the notification attribute.</param>
    /// <returns>
    ///     The updated <see cref="SystemMessageAreaNotificationBuilder" /> instance with
    ///     the specified values.
    /// </returns>
    public SystemMessageAreaNotificationBuilder WithAttribute(string name, string value)
    {
        // Adds or replaces this pair in a copy of the current set, so a dictionary given to
        // WithAttributes is left unchanged.
        Dictionary<string, string> messageAttributes = attributes is null ? new() : new(attributes);
        messageAttributes[name] = value;
        attributes = messageAttributes;
        return this;
    }

    /// <summary>
    ///     Sets the optional dynamic attributes associated with the notification.
    ///     </summary>
    /// <param name="attributes">
    ///     A dictionary of name-value pairs providing additional metadata for the notification.
    /// </param>
    /// <returns>
    ///     The updated <see cref="SystemMessageAreaNotificationBuilder" /> instance with
    ///     the specified value.
    /// </returns>
    public SystemMessageAreaNotificationBuilder WithAttributes(IReadOnlyDictionary<string, string> attributes)
    {
        // Stored by reference and replaces any attributes set earlier, including one added through
        // WithAttribute.
        this.attributes = attributes;
        return this;
    }

    /// <summary>
    ///     Builds the <see cref="SystemMessageAreaNotification"/> instance based on the current builder state.
    ///     </summary>
    /// <returns>
    ///     The immutable notification instance.
    ///     </returns>
    public SystemMessageAreaNotification Build()
    {
        // Throws if endDate is not UTC; the builder may be reused to build further notifications
        // from the same state.
        return SystemMessageAreaNotification.Create(id, definition, severity, endDate, 
            parameters, hierarchyNodeId, attributes);
    }

    /// <summary>
    /// Shared by all Create overloads so every builder starts from the same four required values.
    /// </summary>
    private static SystemMessageAreaNotificationBuilder CreateInnerBuilder(Guid id,
        MessageAreaNotificationDefinition definition,
        NotificationSeverity severity,
        DateTime endDate)
    {
        return new SystemMessageAreaNotificationBuilder
        {
            id = id,
            definition = definition,
            severity = severity,
            endDate = endDate
        };
    }
}
