using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
///     Service responsible for handling menu items.
/// </summary>
public interface IMenuProvider
{
    /// <summary>
    /// Returns a read-only list, so item order is part of the result.
    /// </summary>
    Task<IReadOnlyList<MenuItemBase>> GetMenuItemsAsync();
}
