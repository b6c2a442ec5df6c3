/*
 * Creates a MenuItemGroup from the base builder's state and attaches the collected children after
 * the properties are set. A group has no settings of its own beyond the label and category.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu
{
    public class MenuItemGroupBuilder : MenuItemBuilder
    {
        public MenuItemGroupBuilder(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
           : base(label, menuItemBuildContext, menuCategory) { }

        /// <summary>
        /// Each Build returns a new MenuItemGroup. Roles come from BuildRoles over the
        /// constructor's build context rather than from a stored value.
        /// </summary>
        public override MenuItemBase Build()
        {
            var menuItem = new MenuItemGroup(Label, Category)
            {
                Id = Id,
                Description = Description,
                IconCssClass = IconCssClass,
                IconImg = IconImg,
                Order = Order,
                ParentId = ParentId,
                Target = Target,
                TimeNavigationSettings = TimeNavigationSettings,
                Permissions = Permissions,
                ProfilePermissions = ProfilePermissions,
                Roles = BuildRoles(menuItemBuildContext),
                DeviceTypes = DeviceTypes,
            };

            menuItem.AddChildren(Children);

            return menuItem;
        }
    }
}
