using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.MessageArea;

/// <summary>
///     Defines a reusable message area notification that can be used throughout the system.
///     </summary>
public sealed class MessageAreaNotificationDefinition
{
    /// <summary>
    ///     Gets the unique key of the notification definition.
    /// </summary>
    public string Key { get; private init; }

    /// <summary>
    ///     Gets the localizable message associated with the notification definition.
    /// </summary>
    public LocalizableString Message { get; private init; }

    /// <summary>
    ///     Creates a new instance of <see cref="MessageAreaNotificationDefinition"/>.
    /// </summary>
    /// <param name="key">The unique key of the notification definition.</param>
    /// <param name="message">The localizable message associated with the notification definition.</param>
    /// <returns>
    ///     A new instance of <see cref="MessageAreaNotificationDefinition"/>.
    /// </returns>
    public static MessageAreaNotificationDefinition Create(string key, LocalizableString message)
    {
        // A blank key is rejected because the key is the identity of the definition.
        ValidationHelper.IsNotNullOrWhiteSpace(key, nameof(key));
        // The message goes through the same whitespace check as the key, so an empty message also
        // fails here.
        ValidationHelper.IsNotNullOrWhiteSpace(message, nameof(message));

        // Private init setters mean this factory is the only place a definition gets its key and
        // message.
        return new MessageAreaNotificationDefinition
        {
            Key = key,
            Message = message,
        };
    }
}
