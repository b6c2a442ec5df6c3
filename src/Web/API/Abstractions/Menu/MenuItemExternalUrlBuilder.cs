/*
 * Turns the settings collected on the shared MenuItemBuilder base, plus an external URL, into a
 * new MenuItemExternalUrl, and attaches the builder's children after its properties are set.
 */
using System;

using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu
{
    public class MenuItemExternalUrlBuilder : MenuItemBuilder
    {
        public MenuItemExternalUrlBuilder(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
           : base(label, menuItemBuildContext, menuCategory) { }

        public Uri ExternalUrl { get; private set; }

        /// <summary>
        /// Returns the base builder type, so calls chained after this one see only MenuItemBuilder
        /// members. No null check is made, so Build passes null through if the URL is never set.
        /// </summary>
        public MenuItemBuilder WithExternalUrl(Uri externalUrl)
        {
            ExternalUrl = externalUrl;
            return this;
        }

        public override MenuItemBase Build()
        {
            // Roles are not copied from a stored value but recomputed by BuildRoles from the build
            // context given to the constructor, once per Build call.
            var menuItem = new MenuItemExternalUrl(Label, Category)
            {
                Id = Id,
                Description = Description,
                ExternalUrl = ExternalUrl,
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
