/*
 * Menu item that navigates to a client-side route, optionally with query parameters and a
 * query-parameter handling value. It carries flags for maintenance-mode access and entity
 * comments. Create validates the label and returns the builder that fills these internal setters.
 */
using System.Runtime.Serialization;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

public class MenuItemRouterLink : MenuItemBase
{
    public MenuItemRouterLink(LocalizableString label, MenuCategory category = MenuCategory.Root)
        : base(label, category)
    {
    }

    public IReadOnlyDictionary<string, string> QueryParams { get; internal set; }

    public string QueryParamsHandling { get; internal set; }

    [DataMember]
    public string RouterLink { get; internal set; }

    public bool AllowedInMaintenanceMode { get; internal set; }

    public bool DisableEntityComments { get; internal set; }

    public override MenuItemType Type => MenuItemType.RouterLink;

    public static MenuItemRouterLinkBuilder Create(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
    {
        ValidationHelper.IsNotNull(label, nameof(label));
        ValidationHelper.IsNotNullOrWhiteSpace(label.Value, nameof(label.Value));

        return new MenuItemRouterLinkBuilder(label, menuItemBuildContext, menuCategory);
    }

    public override bool IsDisplayable()
    {
        // A blank or whitespace-only route counts as missing, and the item is then displayable
        // only through its children.
        if (!string.IsNullOrWhiteSpace(RouterLink))
        {
            return true;
        }

        if (Children != null && Children.Any(p => p.IsDisplayable()))
        {
            return true;
        }

        return false;
    }
}
