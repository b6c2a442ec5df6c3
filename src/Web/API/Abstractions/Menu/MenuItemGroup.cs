/*
 * Menu item that only groups other items and has no target of its own. Create validates the label
 * and returns the group's builder. Visibility depends entirely on the children, so a group with no
 * displayable descendant is hidden.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

public class MenuItemGroup : MenuItemBase
{
    public MenuItemGroup(LocalizableString label, MenuCategory category = MenuCategory.Root)
        : base(label, category)
    {
    }

    public override MenuItemType Type => MenuItemType.Group;

    public static MenuItemGroupBuilder Create(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
    {
        ValidationHelper.IsNotNull(label, nameof(label));
        ValidationHelper.IsNotNullOrWhiteSpace(label.Value, nameof(label.Value));

        return new MenuItemGroupBuilder(label, menuItemBuildContext, menuCategory);
    }

    public override bool IsDisplayable()
    {
        // This recurses, so a group of empty groups is also hidden.
        if (Children is not null && Children.Any(p => p.IsDisplayable()))
        {
            return true;
        }

        return false;
    }
}
