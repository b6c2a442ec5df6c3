/*
 * Menu item that links to an external Uri. Its static Create validates the label and returns a
 * builder that can fill ExternalUrl through the internal setter. The item is shown when it has its
 * own non-blank address or when any descendant is displayable, checked recursively.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

public class MenuItemExternalUrl : MenuItemBase
{
    public MenuItemExternalUrl(LocalizableString label, MenuCategory category = MenuCategory.Root)
        : base(label, category)
    {
    }

    public Uri ExternalUrl { get; internal set; }

    public override MenuItemType Type => MenuItemType.ExternalUrl;

    public static MenuItemExternalUrlBuilder Create(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
    {
        ValidationHelper.IsNotNull(label, nameof(label));
        ValidationHelper.IsNotNullOrWhiteSpace(label.Value, nameof(label.Value));

        return new MenuItemExternalUrlBuilder(label, menuItemBuildContext, menuCategory);
    }

    public override bool IsDisplayable()
    {
        // The null test comes first so that ToString is never called on a missing Uri.
        if (ExternalUrl is not null && !string.IsNullOrWhiteSpace(ExternalUrl.ToString()))
        {
            return true;
        }

        if (Children is not null && Children.Any(p => p.IsDisplayable()))
        {
            return true;
        }

        return false;
    }
}
