/*
 * Defines the abstract menu item that concrete item kinds extend, with its display fields, child
 * items, permissions, profile permissions and roles. The constructor creates every collection, so
 * callers can append to them without null checks. Discriminator holds the runtime type name, which
 * is the property named to the polymorphic JSON converter. Children sit in a private list, are
 * skipped when already present, and are reordered in place by Order.
 */
using System.Runtime.Serialization;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.Json;
using Lordetro.Em2s.Application.Menu;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
/// Describes a menu item.
/// </summary>
[KnownType(typeof(MenuItemGroup))]
[KnownType(typeof(MenuItemIframe))]
[KnownType(typeof(MenuItemRouterLink))]
[KnownType(typeof(MenuItemExternalUrl))]
[JsonConverterWithParameter(typeof(PolymorphicJsonConverter<MenuItemBase>), nameof(MenuItemBase.Discriminator))]
public abstract class MenuItemBase
{
    private List<MenuItemBase> children;

    protected MenuItemBase(LocalizableString label, MenuCategory menuCategory, string id = null)
    {
        ValidationHelper.IsNotNull(label, nameof(label));
        // The label must carry visible text: a null, empty or whitespace-only Value is rejected.
        ValidationHelper.IsNotNullOrWhiteSpace(label.Value, nameof(label.Value));

        // Takes the concrete subclass name, so a MenuItemGroup instance stores "MenuItemGroup".
        Discriminator = this.GetType().Name;
        Id = id;
        children = new List<MenuItemBase>();
        Label = label;
        Category = menuCategory;
        Permissions = new List<MenuPermissionsBase>();
        ProfilePermissions = new List<MenuProfilePermissionsBase>();
        Roles = new List<RoleDefinition>();
        DeviceTypes = new List<DeviceType>();
    }

    public string Discriminator { get; }

    public string Id { get; set; }

    public virtual MenuItemType Type { get; }

    public MenuCategory Category { get; }

    public IReadOnlyList<MenuItemBase> Children
    {
        get => children;
        // Copies the given sequence into a new list, so later changes to the source do not reach
        // this item; a null value throws.
        internal set => children = value.ToList();
    }

    public LocalizableString Description { get; internal set; }

    public string IconCssClass { get; internal set; }

    public string IconImg { get; internal set; }

    public int Order { get; internal set; }

    public string Target { get; internal set; }

    public LocalizableString Label { get; }
    
    public MenuItemTimeNavigationSettings TimeNavigationSettings { get; internal set; }
    
    public List<DeviceType> DeviceTypes { get; set; }
    
    internal string ParentId { get; set; }

    /// <summary>
    /// Gets or sets the permission's to the menu item.
    /// </summary>
    internal List<MenuPermissionsBase> Permissions { get; set; }
    
    /// <summary>
    /// Gets or sets the permission's to the menu item.
    /// </summary>
    internal List<MenuProfilePermissionsBase> ProfilePermissions { get; set; }

    /// <summary>
    /// Gets or sets the roles for the menu item.
    /// </summary>
    internal List<RoleDefinition> Roles { get; set; }

    internal MenuItemBase AddChild(MenuItemBase child)
    {
        ValidationHelper.IsNotNull(child, nameof(child));

        // A child already in the list by Equals is not added again, so repeated calls do no harm.
        if (!children.Contains(child))
        {
            children.Add(child);
        }

        return this;
    }

    internal MenuItemBase AddChildren(IEnumerable<MenuItemBase> children)
    {
        ValidationHelper.IsNotNull(children, nameof(children));

        foreach (var child in children)
        {
            AddChild(child);
        }

        return this;
    }

    internal void OrderChildren()
    {
        // OrderBy is stable, so children with equal Order keep their insertion order; the sorted
        // copy is written back into the same list instance.
        var childrenOrdered = children.OrderBy(c => c.Order).ToList();
        children.Clear();
        children.AddRange(childrenOrdered);
    }

    public abstract bool IsDisplayable();
}
