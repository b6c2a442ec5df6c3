/*
 * Declares a module that turns on the shell, audit and notification features and sets up
 * authorization, together with the menu, search and user-provisioning types it registers and a
 * stub authorization checker. OnInitialize writes a template file to a temporary folder before
 * that folder is registered as a notification template source. It also registers the menu
 * provider, the search source, a user-setting category, a message-area definition and the audit
 * actions. OnConfigureAuthorization uses the two enums as profile and role identifiers, which
 * MeterUserHandler uses again when it grants them to provisioned users.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Audit;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.Menu;
using Lordetro.Em2s.Application.MessageArea;
using Lordetro.Em2s.Application.Notification;
using Lordetro.Em2s.Application.Search;
using Lordetro.Em2s.Application.Settings;
using Lordetro.Em2s.Application.Shell;
using Lordetro.Em2s.Application.UserSettings;
using Lordetro.Em2s.Application.Web.API.Abstractions.Menu;
using Microsoft.Extensions.DependencyInjection;

namespace Lordetro.Em2s.Application.Tests.Auth;

public enum MeterProfiles { MeterReader, MeterCommenter, MeterSupervisor }

public enum MeterRoles { MeterAdmin }

/// <summary>
/// A module turning on the shell, audit and notification features, as a module author does.
/// </summary>
public class ShellModule : ModuleBase
{
    /// <summary>
    /// The same path under the temporary folder is used on every run, so each run overwrites the
    /// previous run's template file.
    /// </summary>
    public static readonly string TemplateFolder = Path.Combine(Path.GetTempPath(), "em2s-auth-templates");

    /// <summary>
    /// An application permission, checked without a node; it is granted to the MeterAdmin role and
    /// to the platform Administrator role.
    /// </summary>
    public static readonly ApplicationPermission Read = ApplicationPermission.Create<ShellModule>("Read", LocalizableString.FromString("Read meters"));

    /// <summary>
    /// A profile permission, checked against a hierarchy node; the MeterReader profile holds it.
    /// </summary>
    public static readonly ProfilePermission Edit = ProfilePermission.Create<ShellModule>("Edit", LocalizableString.FromString("Edit meters"));

    public static readonly AuditLogActionDefinition MeterCreated = AuditLogActionDefinition.Create(
        AuditLogCategory.Create("Meters", LocalizableString.FromString("Meters")), "MeterCreated", LocalizableString.FromString("Meter created"));

    /// <summary>
    /// The text has a {0} placeholder, to be filled when a notification is raised.
    /// </summary>
    public static readonly MessageAreaNotificationDefinition Maintenance = MessageAreaNotificationDefinition.Create("maintenance", LocalizableString.FromString("Maintenance at {0}"));

    public static readonly UserSettingCategory Units = new() { Id = "meters.units", Title = LocalizableString.FromString("Units") };

    protected override void OnInitialize(RuntimeInitializationContext context)
    {
        // The folder and its alarm.html file must exist before
        // RegisterNotificationTemplatePhysicalFiles below points at the folder.
        Directory.CreateDirectory(TemplateFolder);
        File.WriteAllText(Path.Combine(TemplateFolder, "alarm.html"), "<p>Alarm</p>");

        // Each feature is configured through its own options lambda, and the calls chain so that
        // every registration lands in the same feature set.
        context.Features
            .Shell(o => o
                .ConfigureMenus(m => m.RegisterMenuProvider<MeterMenuProvider>().ConfigureMenuOrderOptions())
                .ConfigureSearch(s => s.AddSearchSource<MeterSearchSource>("meters"))
                .ConfigureUserSettings(u => u.RegisterUserSettingCategory(Units))
                .ConfigureMessageArea(a => a.RegisterMessageAreaNotificationDefinition(Maintenance)))
            .Audit(o => o.RegisterAuditLogType(MeterCreated).RegisterAuditLogType(ConfigurationVersionAuditLogDefinitions.ConfigurationVersionCreated))
            .Notifications(o => o
                .RegisterNotificationTemplateEmbeddedFiles<ShellModule>("Lordetro.Em2s.Application.Tests.Data.Auth.templates")
                .RegisterNotificationTemplatePhysicalFiles(TemplateFolder));
        context.Services.AddSingleton<IAutoProvisionedUserHandler, MeterUserHandler>();
    }

    protected override void OnConfigureAuthorization(IAuthorizationConfigurationContext context)
    {
        context.AddProfile(MeterProfiles.MeterReader, LocalizableString.FromString("Meter reader"), Edit);
        // The commenter and supervisor profiles each build their own CommentMeters permission with
        // a separate Create call, so the two profiles carry equal names from distinct instances.
        context.AddProfile(MeterProfiles.MeterCommenter, LocalizableString.FromString("Meter commenter"), ProfilePermission.Create<ShellModule>("CommentMeters", LocalizableString.FromString("Comment")));
        context.AddProfile(MeterProfiles.MeterSupervisor, LocalizableString.FromString("Meter supervisor"), ProfilePermission.Create<ShellModule>("CommentMeters", LocalizableString.FromString("Comment")));
        context.AddRole(MeterRoles.MeterAdmin, LocalizableString.FromString("Meter administrator"), Read);
        context.GrantPermissionsForRole(PlatformRoles.Administrator, Read);
    }
}

/// <summary>A second module whose audit action repeats a key of <see cref="ShellModule"/>.</summary>
public class DuplicateAuditModule : ModuleBase
{
    /// <summary>
    /// The key differs from MeterCreated only in letter case and uses the same category.
    /// </summary>
    protected override void OnInitialize(RuntimeInitializationContext context) =>
        context.Features.Audit(o => o.RegisterAuditLogType(AuditLogActionDefinition.Create(
            ShellModule.MeterCreated.Category, "METERCREATED", LocalizableString.FromString("Again"))));
}

public class MeterMenuProvider(IServiceProvider services) : IMenuProvider
{
    public Task<IReadOnlyList<MenuItemBase>> GetMenuItemsAsync()
    {
        var context = new MenuItemBuildContext(services);
        // The flat list becomes a tree through ids: each child names "meters" in AsChildOf, and
        // the parent carries that id.
        MenuItemBase meters = MenuItemGroup.Create(LocalizableString.FromString("Meters"), context).WithId("meters");
        MenuItemBase list = MenuItemRouterLink.Create(LocalizableString.FromString("List"), context).WithRouterLink("/meters").WithId("meters.list").AsChildOf("meters");
        MenuItemBase map = MenuItemRouterLink.Create(LocalizableString.FromString("Map"), context).WithRouterLink("/meters/map").WithId("meters.map").AsChildOf("meters");
        // WithRoles limits this entry to users in the platform Administrator role.
        MenuItemBase admin = MenuItemRouterLink.Create(LocalizableString.FromString("Meter admin"), context)
            .WithRouterLink("/meters/admin")
            .WithRoles(PlatformRoles.Administrator)
            .WithId("meters.admin")
            .AsChildOf("meters");
        // A group with no children and no parent.
        MenuItemBase empty = MenuItemGroup.Create(LocalizableString.FromString("Empty"), context).WithId("meters.empty");
        return Task.FromResult<IReadOnlyList<MenuItemBase>>(new[] { meters, list, map, admin, empty });
    }
}

public class MeterSearchSource : ISearchSource
{
    /// <summary>
    /// One category holding one item whose title echoes the search term, so a search's round trip
    /// shows in the result.
    /// </summary>
    public Task<SearchResult> SearchAsync(SearchQuery query, CancellationToken cancellationToken = default) =>
        Task.FromResult(new SearchResult
        {
            Categories = new[] { new SearchResultCategory { Title = "Meters", Items = new[] { new SearchResultItem { Id = "m1", Title = query.Term } } } }
        });
}

public class MeterUserHandler : IAutoProvisionedUserHandler
{
    public void Handle(AutoProvisionedUserContext context)
    {
        // Only users in the "meter-team" role get the MeterAdmin role and the MeterReader profile
        // on the given node, under the label "Plant".
        if (context.User.IsInRole("meter-team"))
        {
            context.AddRole(MeterRoles.MeterAdmin).AddProfile(MeterProfiles.MeterReader, AuthTests.Node, "Plant");
        }
    }
}

/// <summary>
/// The caller's checker: grants the permissions and roles it is given, profile permissions on one node.
/// </summary>
public class GrantingChecker(Guid node, params string[] grants) : IAuthorizationChecker
{
    /// <summary>
    /// An application permission is granted when its Id is among the grants.
    /// </summary>
    public Task<bool> IsGrantedAsync(ApplicationPermission permission) => Task.FromResult(grants.Contains(permission.Id));

    /// <summary>
    /// A profile permission is granted only on the node whose Id equals the constructor's node, and
    /// only when it is among the grants.
    /// </summary>
    public Task<bool> IsGrantedAsync(ProfilePermission permission, SecurableHierarchyNode node1) =>
        Task.FromResult(node1.Id == node && grants.Contains(permission.Id));

    /// <summary>
    /// Unlike IsGrantedAsync, this ignores nodes and checks only the grants.
    /// </summary>
    public Task<bool> HasProfilePermission(ProfilePermission profilePermission) => Task.FromResult(grants.Contains(profilePermission.Id));

    public Task<bool> HasProfileDefinition(ProfileDefinition profileDefinition) => Task.FromResult(grants.Contains(profileDefinition.Id));

    public Task<bool> HasRole(RoleDefinition role) => Task.FromResult(grants.Contains(role.Id));

    /// <summary>
    /// An enum role matches any grant ending in a dot plus the member's name, so a grant
    /// "X.MeterAdmin" matches MeterRoles.MeterAdmin.
    /// </summary>
    public Task<bool> HasRole(Enum role) => Task.FromResult(grants.Any(g => g.EndsWith("." + role)));
}
