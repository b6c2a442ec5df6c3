namespace Lordetro.Em2s.Application.Menu;

/// <summary>
///     Represents the options for ordering menus.
/// </summary>
public class MenuOrderOptions
{
    /// <summary>
    ///     The default key for the menu order section.
    /// </summary>
    public const string MenuOrderSection = "WebappSettings:Shell:MenuOrder";

    /// <summary>
    ///     Gets or sets the unique identifier of the menu.
    /// </summary>
    public string Id { get; set; } = string.Empty;
}
