namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
///     Describes available menu containers types where to render an item.
/// </summary>
public enum MenuCategory
{
    /// <summary>
    /// Explicit values 0 to 2 keep the numbers stable if members are reordered.
    /// </summary>
    Root = 0,
    System = 1,
    Workspace = 2
}
