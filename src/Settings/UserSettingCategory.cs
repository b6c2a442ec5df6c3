using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Settings;

/// <summary>
/// Describes a user settings category; Id is the key under which the category's settings are stored
/// in a user's settings.
/// </summary>
public class UserSettingCategory
{
    /// <summary>
    /// Unique identifier of the user settings category.
    /// </summary>
    public string Id { get; init; }

    /// <summary>
    /// Title of the user settings category.
    /// </summary>
    public LocalizableString Title { get; init; }

    /// <summary>
    /// Description of the user settings category.
    /// </summary>
    public LocalizableString Description { get; init; }

    /// <summary>
    /// Icon of the user settings category.
    /// This is a css class name.
    /// </summary>
    public LocalizableString IconCssClassName { get; init; }
}
