using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
/// Menu item builder that builds a templated dashboard menu item.
/// </summary>
public class MenuItemTemplatedDashboardBuilder : MenuItemBuilder
{
    /// <summary>
    /// Generated dashboards share this route, and the template id is appended as the last path
    /// segment.
    /// </summary>
    private const string DashboardRouterLink = "/dashboard/dashboard-generated-template";

    /// <summary>
    /// Initializes a new instance of the <see cref="MenuItemTemplatedDashboardBuilder"/> class.
    /// </summary>
    /// <param name="label">The label of the menu item.</param>
    /// <param name="menuItemBuildContext">The contextual information about the current menu build.</param>
    /// <param name="menuCategory">The parent menu category of the menu item.</param>
    public MenuItemTemplatedDashboardBuilder(LocalizableString label, MenuItemBuildContext menuItemBuildContext,
        MenuCategory menuCategory)
        : base(label, menuItemBuildContext, menuCategory)
    {
        // Starts empty so the With methods and Build can use it without a null check.
        TemplateAttributes = new Dictionary<string, string>();
    }

    /// <summary>
    /// Attributes to bind to the dashboard template.
    /// </summary>
    public IDictionary<string, string> TemplateAttributes { get; internal set; }

    /// <summary>
    /// Id of the dashboard template.
    /// </summary>
    public string TemplateId { get; set; }

    /// <summary>
    /// Add attributes to bind to the dashboard template.
    /// </summary>
    /// <param name="templateAttributes">The attributes.</param>
    /// <returns><see cref="MenuItemTemplatedDashboardBuilder"/></returns>
    public MenuItemTemplatedDashboardBuilder WithTemplateAttributes(
        IReadOnlyDictionary<string, string> templateAttributes)
    {
        // Only the dictionary itself is checked here, and each entry is validated as it is added
        // below.
        ValidationHelper.IsNotNull(templateAttributes, nameof(templateAttributes));
        foreach (var templateAttribute in templateAttributes)
        {
            // Entries are added one by one, so a duplicate or blank entry throws partway through
            // and leaves the earlier ones added.
            WithTemplateAttribute(templateAttribute.Key, templateAttribute.Value);
        }

        return this;
    }
    
    /// <summary>
    /// Add an attribute to bind to the dashboard template.
    /// </summary>
    /// <param name="name">The name of the attribute.</param>
    /// <param name="value">The value of the attribute.</param>
    /// <returns><see cref="MenuItemTemplatedDashboardBuilder"/></returns>
    public MenuItemTemplatedDashboardBuilder WithTemplateAttribute(string name, string value)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        ValidationHelper.IsNotNullOrWhiteSpace(value, nameof(value));
        // Dictionary.Add throws on a duplicate name, so an attribute can't be silently
        // overwritten.
        TemplateAttributes.Add(name, value);
        return this;
    }
    
    /// <summary>
    /// Sets the id of the dashboard template.
    /// </summary>
    /// <param name="templateId">the id of the dashboard template.</param>
    /// <returns><see cref="MenuItemTemplatedDashboardBuilder"/></returns>
    public MenuItemTemplatedDashboardBuilder WithTemplateId(string templateId)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(templateId, nameof(templateId));
        TemplateId = templateId;
        return this;
    }

    /// <inheritdoc/>
    public override MenuItemBase Build()
    {
        // The attributes are copied into a new dictionary, so later changes to the builder don't
        // reach the built item.
        var menuItem = new MenuItemRouterLink(Label, Category)
        {
            Id = Id,
            Description = Description,
            IconCssClass = IconCssClass,
            IconImg = IconImg,
            Order = Order,
            ParentId = ParentId,
            Target = Target,
            TimeNavigationSettings = TimeNavigationSettings,
            QueryParams = TemplateAttributes?.ToDictionary(kv => kv.Key, kv => kv.Value)
        };

        // If WithTemplateId was never called, TemplateId is null and the link ends in a trailing
        // slash.
        menuItem.RouterLink = $"{DashboardRouterLink}/{TemplateId}";
        menuItem.Permissions = Permissions;
        menuItem.ProfilePermissions = ProfilePermissions;
        menuItem.Roles = BuildRoles(menuItemBuildContext);
        // Templated dashboards are always hidden in maintenance mode, whatever the builder was set
        // to.
        menuItem.AllowedInMaintenanceMode = false;
        menuItem.DeviceTypes = DeviceTypes;

        // Children go on after all the other properties are set.
        menuItem.AddChildren(Children);

        return menuItem;
    }
}
