/*
 * Fluent builder base that collects a menu item's label, category, display settings, parent id,
 * children and access requirements, with each setter returning the builder so calls can be
 * chained. Subclasses turn the collected state into a concrete MenuItemBase through Build. The
 * implicit conversion lets a builder be passed wherever a MenuItemBase is expected, and Build runs
 * at that point. Role and profile-permission names are resolved through IAuthorizationProvider
 * from the build context's service provider, blocking on its async calls. A count mismatch between
 * requested and resolved names throws KeyNotFoundException.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.Menu;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

public abstract class MenuItemBuilder
{
    protected readonly MenuItemBuildContext menuItemBuildContext;

    /// <summary>
    /// Backing list for Children, which wraps this same instance read-only, so outside readers see
    /// every change made by AddChild and SetChildren but cannot edit it themselves.
    /// </summary>
    internal readonly List<MenuItemBase> children;

    /// <summary>
    /// The label must be non-null with a non-blank Value, and both checks run before any state is
    /// assigned. The chained private constructor has already created every collection.
    /// </summary>
    protected MenuItemBuilder(LocalizableString label, MenuItemBuildContext menuItemBuildContext, MenuCategory menuCategory)
        : this()
    {
        ValidationHelper.IsNotNull(label, nameof(label));
        ValidationHelper.IsNotNullOrWhiteSpace(label.Value, nameof(label.Value));

        Label = label;
        Category = menuCategory;

        this.menuItemBuildContext = menuItemBuildContext;

        DeviceTypes = [];
    }

    /// <summary>
    /// Creates every get-only list up front, so the With methods can append to them without null
    /// checks.
    /// </summary>
    MenuItemBuilder()
    {
        children = [];
        Children = new System.Collections.ObjectModel.ReadOnlyCollection<MenuItemBase>(children);

        Permissions = [];
        ProfilePermissions = [];
        Roles = [];

        DeviceTypes = [];
    }

    public MenuCategory Category { get; }

    public IReadOnlyList<MenuItemBase> Children { get; }

    public LocalizableString Description { get; private set; }

    public string IconCssClass { get; private set; }

    public string IconImg { get; private set; }

    public LocalizableString Label { get; }

    public int Order { get; private set; }

    public string Id { get; private set; }

    public string Target { get; private set; }

    public MenuItemTimeNavigationSettings TimeNavigationSettings { get; private set; }

    public List<DeviceType> DeviceTypes { get; }

    internal string ParentId { get; private set; }
    protected List<MenuPermissionsBase> Permissions { get; }
    protected List<MenuProfilePermissionsBase> ProfilePermissions { get; }
    protected List<string> Roles { get; }

    /// <summary>
    /// Nothing is cached here, so each conversion of the same builder calls Build again.
    /// </summary>
    public static implicit operator MenuItemBase(MenuItemBuilder builder)
    {
        return builder.Build();
    }

    public abstract MenuItemBase Build();

    /// <summary>
    /// With no roles requested, this returns an empty list without touching the service provider.
    /// It uses the context argument rather than the stored field. WithRoles appends without
    /// removing duplicates, so repeated names count separately in the length comparison. For
    /// example, three requested names that resolve to two roles throw, listing the names joined
    /// with "/".
    /// </summary>
    public List<RoleDefinition> BuildRoles(MenuItemBuildContext context)
    {
        if (Roles.Count == 0)
        {
            return [];
        }

        var authorizationProvider = (IAuthorizationProvider)context.ServiceProvider.GetService(typeof(IAuthorizationProvider));
        // RunSynchronously blocks the calling thread until GetRolesAsync finishes, and
        // ConfigureAwait(false) keeps the continuation off any captured context.
        var roles = AsyncHelper.RunSynchronously(async () => { return await authorizationProvider.GetRolesAsync(Roles.ToArray()).ConfigureAwait(false); });

        if (roles.Length != Roles.Count)
        {
            throw new KeyNotFoundException($"There is an error in the computation of at least one of these roles : {string.Join("/", Roles)}");
        }

        return roles.ToList();
    }

    public MenuItemBuilder AddChild(MenuItemBase child)
    {
        ValidationHelper.IsNotNull(child, nameof(child));

        // List.Contains compares with MenuItemBase's Equals, so adding the same item twice keeps a
        // single entry.
        if (!children.Contains(child))
        {
            children.Add(child);
        }

        return this;
    }

    /// <summary>
    /// The predicate runs immediately. The child argument, however, is evaluated by the caller even
    /// when the predicate is false, so passing a builder still triggers Build through the implicit
    /// conversion.
    /// </summary>
    public MenuItemBuilder AddChildIf(Func<bool> predicate, MenuItemBase child)
    {
        if (predicate())
        {
            AddChild(child);
        }

        return this;
    }

    public MenuItemBuilder AddChildren(IEnumerable<MenuItemBase> children)
    {
        ValidationHelper.IsNotNull(children, nameof(children));

        foreach (var c in children)
        {
            AddChild(c);
        }

        return this;
    }

    /// <summary>
    /// The argument is validated before Clear, so a null argument throws with the existing children
    /// still intact.
    /// </summary>
    public MenuItemBuilder SetChildren(IEnumerable<MenuItemBase> children)
    {
        ValidationHelper.IsNotNull(children, nameof(children));

        this.children.Clear();

        AddChildren(children);

        return this;
    }

    public MenuItemBuilder WithDescription(LocalizableString description)
    {
        Description = description;
        return this;
    }

    public MenuItemBuilder WithIconCssClass(string iconCssClass)
    {
        IconCssClass = iconCssClass;
        return this;
    }

    public MenuItemBuilder WithIconImg(string iconImg)
    {
        IconImg = iconImg;
        return this;
    }

    public MenuItemBuilder WithOrder(int order)
    {
        Order = order;
        return this;
    }

    public MenuItemBuilder WithId(string id)
    {
        Id = id;
        return this;
    }

    /// <summary>
    /// Types are appended without removing duplicates, and repeated calls accumulate.
    /// </summary>
    public MenuItemBuilder WithDeviceTypes(params DeviceType[] types)
    {
        ValidationHelper.IsNotNull(types, nameof(types));

        foreach (var t in types)
        {
            DeviceTypes.Add(t);
        }
        return this;
    }

    /// <summary>
    /// Only one parent id is kept, so whichever AsChildOf call runs last wins.
    /// </summary>
    public MenuItemBuilder AsChildOf(string parentId)
    {
        ParentId = parentId;

        return this;
    }

    public MenuItemBuilder AsChildOfConfigurator()
    {
        ParentId = "core.configurator";

        return this;
    }

    public MenuItemBuilder AsChildOfDashboard()
    {
        ParentId = "core.dashboard";

        return this;
    }

    public MenuItemBuilder AsChildOfAdministration()
    {
        ParentId = "core.administration";

        return this;
    }

    public MenuItemBuilder AsChildOfWorkspace()
    {
        ParentId = "core.workspace";

        return this;
    }

    public MenuItemBuilder AsChildOfSystem()
    {
        ParentId = "core.system";

        return this;
    }

    public MenuItemBuilder WithTarget(string target)
    {
        Target = target;

        return this;
    }

    public MenuItemBuilder WithTimeNavigation(MenuItemTimeNavigationMode mode)
    {
        TimeNavigationSettings = MenuItemTimeNavigationSettings.Create(mode);
        return this;
    }

    public MenuItemBuilder WithTimeNavigation(MenuItemTimeNavigationSettings timeNavigationSettings)
    {
        TimeNavigationSettings = timeNavigationSettings;
        return this;
    }

    /// <summary>
    /// Each call adds one separate requirement entry. A single permission becomes a single
    /// requirement, and two or more become an AND group. An empty array also takes the AND branch.
    /// </summary>
    public MenuItemBuilder WithPermissions(params ApplicationPermission[] permissions)
    {
        ValidationHelper.IsNotNull(permissions, nameof(permissions));

        if (permissions.Length == 1)
        {
            Permissions.Add(SingleMenuPermission.Create(permissions[0]));
        }
        else
        {
            Permissions.Add(AndOperatorMenuPermissions.Create(permissions));
        }

        return this;
    }

    /// <summary>
    /// This always produces an OR group, even when only one permission is passed.
    /// </summary>
    public MenuItemBuilder WithAtLeastOnePermissionFrom(params ApplicationPermission[] permissions)
    {
        ValidationHelper.IsNotNull(permissions, nameof(permissions));

        Permissions.Add(OrOperatorMenuPermissions.Create(permissions));

        return this;
    }

    public MenuItemBuilder WithProfilesPermissions(params ProfilePermission[] profilePermissions)
    {
        ValidationHelper.IsNotNull(profilePermissions, nameof(profilePermissions));

        if (profilePermissions.Length == 1)
        {
            ProfilePermissions.Add(SingleMenuProfilePermission.Create(profilePermissions[0]));
        }
        else
        {
            ProfilePermissions.Add(AndOperatorMenuProfilePermissions.Create(profilePermissions));
        }

        return this;
    }

    public MenuItemBuilder WithAtLeastOneProfilePermissionFrom(params ProfilePermission[] profilePermissions)
    {
        ValidationHelper.IsNotNull(profilePermissions, nameof(profilePermissions));

        ProfilePermissions.Add(OrOperatorMenuProfilePermissions.Create(profilePermissions));

        return this;
    }

    /// <summary>
    /// Each enum value is stored through ToString, which gives its member name, so BuildRoles looks
    /// roles up by those names.
    /// </summary>
    public MenuItemBuilder WithRoles(params Enum[] roles)
    {
        ValidationHelper.IsNotNull(roles, nameof(roles));
        Roles.AddRange(roles.Select(p => p.ToString()));
        return this;
    }

    public MenuItemBuilder WithRoles(params string[] roles)
    {
        ValidationHelper.IsNotNull(roles, nameof(roles));
        Roles.AddRange(roles);
        return this;
    }

    /// <summary>
    /// The profile names are resolved first, so unknown or repeated names throw before anything is
    /// added. Single versus AND is chosen on the resolved count, which equals the name count after
    /// that check. An empty array yields nothing and takes the AND branch.
    /// </summary>
    public MenuItemBuilder WithProfilesPermissions(Guid nodeId, params string[] profiles)
    {
        ValidationHelper.IsNotNull(profiles, nameof(profiles));

        var profilesPermission = BuildProfilePermission(profiles).ToArray();

        if (profilesPermission.Length == 1)
        {
            ProfilePermissions.Add(SingleMenuProfilePermission.Create(profilesPermission.First(), nodeId));
        }
        else
        {
            ProfilePermissions.Add(AndOperatorMenuProfilePermissions.Create(nodeId, profilesPermission));
        }

        return this;
    }

    public MenuItemBuilder WithAtLeastOneProfilePermissionFrom(Guid nodeId, params string[] profiles)
    {
        ValidationHelper.IsNotNull(profiles, nameof(profiles));

        var profilesPermission = BuildProfilePermission(profiles).ToArray();

        ProfilePermissions.Add(OrOperatorMenuProfilePermissions.Create(nodeId, profilesPermission));

        return this;
    }

    /// <summary>
    /// Unlike BuildRoles, this uses the context stored at construction. All profiles are fetched
    /// once, their permissions are flattened and filtered by name, and duplicates are removed by
    /// name. The filtering is deferred, so Count and the caller's ToArray each enumerate it over
    /// the same fetched profiles. Repeated input names also throw: for example, ["Read", "Read"]
    /// leaves one distinct match against a length of 2.
    /// </summary>
    private IEnumerable<ProfilePermission> BuildProfilePermission(string[] profilePermissions)
    {
        if (profilePermissions.Length == 0)
        {
            return Enumerable.Empty<ProfilePermission>();
        }

        var authorizationProvider = menuItemBuildContext.ServiceProvider.GetService<IAuthorizationProvider>();
        var fetchedPermissions = AsyncHelper
                                 .RunSynchronously(async () => await authorizationProvider.GetProfilesAsync())
                                 .SelectMany(s => s.Permissions)
                                 .Where(permission => profilePermissions.Contains(permission.Name))
                                 .DistinctBy(permission => permission.Name);

        if (fetchedPermissions.Count() != profilePermissions.Length)
        {
            throw new KeyNotFoundException($"There is an error in the computation of at least one of these profiles : {string.Join("/", profilePermissions)}");
        }

        return fetchedPermissions;
    }
}
