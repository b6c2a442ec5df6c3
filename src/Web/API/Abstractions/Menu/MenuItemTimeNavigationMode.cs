using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
///     Represents the available time navigation mode for a menu item.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum MenuItemTimeNavigationMode
{
    /// <summary>
    /// Serialized by name. Hidden is zero, so a default-initialized mode hides time navigation.
    /// </summary>
    Hidden,

    TopSelector,

    /// <summary>
    /// Neither BottomBar nor DateNavigation are available for Mobile (Handset) environment.
    /// </summary>
    BottomBar,

    RangeSelector
}
