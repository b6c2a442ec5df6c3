/*
 * Builds a MenuItemIframe from the base builder's state plus iframe content. IframeContent is null
 * unless WithIframeContent is called before Build.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu
{
    public class MenuItemIframeBuilder : MenuItemBuilder
    {
        public MenuItemIframeBuilder(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
           : base(label, menuItemBuildContext, menuCategory) { }

        public IframeContent IframeContent { get; private set; }

        public MenuItemIframeBuilder WithIframeContent(IframeContent iframeMenuItem)
        {
            // Null content is rejected here, so IframeContent is guaranteed non-null only when
            // this method has been called. If it is never called, Build passes null through.
            ValidationHelper.IsNotNull(iframeMenuItem, nameof(iframeMenuItem));
            IframeContent = iframeMenuItem;

            return this;
        }

        /// <summary>
        /// Each call creates a fresh item. Roles are recomputed by BuildRoles from the build
        /// context.
        /// </summary>
        public override MenuItemBase Build()
        {
            var menuItem = new MenuItemIframe(Label, Category)
            {
                Id = Id,
                Description = Description,
                IconCssClass = IconCssClass,
                IconImg = IconImg,
                Order = Order,
                ParentId = ParentId,
                Target = Target,
                TimeNavigationSettings = TimeNavigationSettings,
                IframeContent = IframeContent,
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
