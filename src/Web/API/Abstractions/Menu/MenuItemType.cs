namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
///     Describes available menu item behavior types.
/// </summary>
public enum MenuItemType
{
    /// <summary>
    ///     Describes the menu item as an external uri. No angular routing involved.
    /// </summary>
    ExternalUrl,

    /// <summary>
    ///     Describes the menu item as a container of other menu items.
    /// </summary>
    Group,

    /// <summary>
    ///     Describes the menu item as an Iframe. No angular routing involved.
    /// </summary>
    Iframe,

    /// <summary>
    ///     Describes the menu item as an angular routerLink.
    /// </summary>
    RouterLink
}
