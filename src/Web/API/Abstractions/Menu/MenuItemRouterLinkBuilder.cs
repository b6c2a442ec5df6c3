/*
 * Builds a MenuItemRouterLink from the base builder's state plus routing options: a router link
 * path, query parameters and how they are handled, and two flags for maintenance mode and entity
 * comments. Each With method stores one value and returns the builder for chaining. Build sets the
 * shared properties in an object initializer, then assigns the router-specific ones, copying the
 * query parameters, and finally attaches the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu
{
    public class MenuItemRouterLinkBuilder : MenuItemBuilder
    {
        public MenuItemRouterLinkBuilder(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
           : base(label, menuItemBuildContext, menuCategory) { }

        public IReadOnlyDictionary<string, string> QueryParams { get; private set; }

        public string QueryParamsHandling { get; private set; }

        public string RouterLink { get; private set; }

        /// <summary>
        /// This is false unless WithAllowedInMaintenanceMode sets it, and the same holds for
        /// DisableEntityComments below.
        /// </summary>
        public bool AllowedInMaintenanceMode { get; private set; }

        public bool DisableEntityComments { get; private set; }

        public MenuItemRouterLinkBuilder WithQueryParams(IReadOnlyDictionary<string, string> queryParams)
        {
            QueryParams = queryParams;
            return this;
        }

        public MenuItemRouterLinkBuilder WithQueryParamsHandling(string queryParamsHandling)
        {
            QueryParamsHandling = queryParamsHandling;
            return this;
        }

        public MenuItemRouterLinkBuilder WithRouterLink(string routerLink)
        {
            // The helper rejects null, empty and whitespace links first, so StartsWith never sees
            // null. After that, "/reports" passes while "reports" throws ArgumentException.
            ValidationHelper.IsNotNullOrWhiteSpace(routerLink, nameof(routerLink));
            if (!routerLink.StartsWith("/")) throw new ArgumentException("Router link must start with '/'.", nameof(routerLink));

            RouterLink = routerLink;
            return this;
        }

        public MenuItemRouterLinkBuilder WithAllowedInMaintenanceMode(bool allowedInMaintenanceMode)
        {
            AllowedInMaintenanceMode = allowedInMaintenanceMode;
            return this;
        }

        public MenuItemRouterLinkBuilder WithDisableEntityComments(bool disableEntityComments)
        {
            DisableEntityComments = disableEntityComments;
            return this;
        }

        public override MenuItemBase Build()
        {
            var menuItem = new MenuItemRouterLink(Label, Category)
            {
                Id = Id,
                Description = Description,
                IconCssClass = IconCssClass,
                IconImg = IconImg,
                Order = Order,
                ParentId = ParentId,
                Target = Target,
                TimeNavigationSettings = TimeNavigationSettings
            };

            // The values are copied into a new Dictionary, so the item does not share the caller's
            // instance. A null source stays null, and the keys are unique because they come from a
            // dictionary.
            menuItem.QueryParams = QueryParams?.ToDictionary(kv => kv.Key, kv => kv.Value);
            menuItem.QueryParamsHandling = QueryParamsHandling;
            menuItem.RouterLink = RouterLink;
            menuItem.Permissions = Permissions;
            menuItem.ProfilePermissions = ProfilePermissions;
            // Roles are derived from the constructor's build context each time Build runs rather
            // than stored.
            menuItem.Roles = BuildRoles(menuItemBuildContext);
            menuItem.AllowedInMaintenanceMode = AllowedInMaintenanceMode;
            menuItem.DisableEntityComments = DisableEntityComments;
            menuItem.DeviceTypes = DeviceTypes;

            menuItem.AddChildren(Children);

            return menuItem;
        }
    }
}
