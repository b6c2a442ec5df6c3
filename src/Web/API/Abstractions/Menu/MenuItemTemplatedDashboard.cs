/*
 * Menu item that points to a dashboard template by an init-only TemplateId, with attributes
 * supplied through an internal setter. Create validates the label and returns its builder. The
 * item is displayable when it has any template attribute or any displayable child.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

public class MenuItemTemplatedDashboard : MenuItemBase
{
    public MenuItemTemplatedDashboard(LocalizableString label, MenuCategory category = MenuCategory.Root)
        : base(label, category)
    {
    }

    public IReadOnlyDictionary<string, string> TemplateAttributes { get; internal set; }

    public string TemplateId { get; init; }

    public static MenuItemTemplatedDashboardBuilder Create(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory = MenuCategory.Root)
    {
        ValidationHelper.IsNotNull(label, nameof(label));
        ValidationHelper.IsNotNullOrWhiteSpace(label.Value, nameof(label.Value));

        return new MenuItemTemplatedDashboardBuilder(label, menuItemBuildContext, menuCategory);
    }

    public override bool IsDisplayable()
    {
        // TemplateAttributes must be set before this is called, because Any on a null dictionary
        // throws. A set but empty dictionary falls through to the child check.
        if (TemplateAttributes.Any())
        {
            return true;
        }

        if (Children?.Any(p => p.IsDisplayable()) == true)
        {
            return true;
        }

        return false;
    }
}
