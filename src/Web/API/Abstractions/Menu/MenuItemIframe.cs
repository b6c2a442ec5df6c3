/*
 * Menu item that embeds content from IframeContent. Create validates the label and returns its
 * builder, which sets the content through the internal setter. The item is displayable when its
 * content has a non-blank URL, or when any child is displayable.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

public class MenuItemIframe : MenuItemBase
{
    public MenuItemIframe(LocalizableString label, MenuCategory category = MenuCategory.Root)
        : base(label, category)
    {
    }

    public IframeContent IframeContent { get; internal set; }

    public override MenuItemType Type => MenuItemType.Iframe;

    public static MenuItemIframeBuilder Create(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
    {
        ValidationHelper.IsNotNull(label, nameof(label));
        ValidationHelper.IsNotNullOrWhiteSpace(label.Value, nameof(label.Value));

        return new MenuItemIframeBuilder(label, menuItemBuildContext, menuCategory);
    }

    public override bool IsDisplayable()
    {
        // The checks are ordered so that a missing IframeContent or Url short-circuits before
        // ToString is called.
        if (IframeContent is not null && IframeContent.Url is not null && !string.IsNullOrWhiteSpace(IframeContent.Url.ToString()))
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
