/*
 * Tests the application's authorization definitions and checks, menus, user settings, message area
 * notifications, notification templates, search sources and audit actions. Tests that need a
 * container start a fresh host through TestHost.StartAsync with ShellModule, NamedModule or both,
 * and dispose it at the end; the other tests build definitions and contexts directly. NamedModule
 * and GrantedController exist only for these tests. Node is the one fixed hierarchy node id that
 * checkers, profile assignments and menu rules share.
 */
using System.Net;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Audit;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Common;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.Menu;
using Lordetro.Em2s.Application.MessageArea;
using Lordetro.Em2s.Application.Notification;
using Lordetro.Em2s.Application.Search;
using Lordetro.Em2s.Application.Settings;
using Lordetro.Em2s.Application.Web.API.Abstractions.Menu;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

namespace Lordetro.Em2s.Application.Tests.Auth;

/// <summary>
/// The "Metering" name replaces the class name in the ids built with Create&lt;NamedModule&gt;:
/// "permission.Metering.Edit", not "permission.NamedModule.Edit".
/// </summary>
[ApplicationModule("Metering")]
public class NamedModule : ModuleBase
{
    /// <summary>
    /// Adds this test assembly as an MVC part so that GrantedController is found and its route
    /// exists for the 401 test.
    /// </summary>
    protected override void OnConfigureMvc(IMvcBuilder builder) => builder.AddApplicationPart(typeof(NamedModule).Assembly);

    /// <summary>
    /// Registers a MeterAdmin role under this module, which the host must then return with the same
    /// Metering-based id that Create&lt;NamedModule&gt; builds.
    /// </summary>
    protected override void OnConfigureAuthorization(IAuthorizationConfigurationContext context) =>
        context.AddRole(MeterRoles.MeterAdmin, LocalizableString.FromString("Meter administrator"));
}

/// <summary>
/// A single action open only to the platform Administrator role; the 401 test calls it without any
/// credentials.
/// </summary>
[ApiController]
[Route("api/granted")]
public class GrantedController : ControllerBase
{
    [HttpGet]
    [Grant(PlatformRoles.Administrator)]
    public string Get() => "granted";
}

public class AuthTests
{
    /// <summary>
    /// Public and fixed so that assignments made outside this class can refer to it. The
    /// provisioning test expects its profile on this node, and the plant node of the hierarchy test
    /// takes this id.
    /// </summary>
    public static readonly Guid Node = Guid.Parse("6f1c1a5e-3b1d-4c59-9d7e-0a1b2c3d4e5f");

    /// <summary>
    /// Camel-case names let the menu test search the JSON for keys such as "routerLink", and the
    /// converter writes labels and reads them back as LocalizableString.
    /// </summary>
    private static readonly JsonSerializerOptions MenuJson = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Converters = { new LocalizableStringConverter() },
    };

    [Fact]
    public async Task A1_definitions_take_their_ids_from_the_module_and_the_platform_keeps_them_by_name()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        var provider = app.Services.GetRequiredService<IAuthorizationProvider>();

        // Roles and profiles are fetched by the bare enum member name, with no kind or module
        // prefix.
        var administrator = await provider.GetRoleAsync(nameof(PlatformRoles.Administrator));
        var reader = await provider.GetProfileAsync(nameof(MeterProfiles.MeterReader));

        // Ids follow kind.Module.Name. ShellModule has no attribute and so gives its class name;
        // NamedModule gives "Metering".
        Assert.Equal("permission.ShellModule.Read", ShellModule.Read.Id);
        Assert.Equal("permission.Metering.Edit", ProfilePermission.Create<NamedModule>("Edit", LocalizableString.FromString("Edit")).Id);
        Assert.Equal("role.Metering.Administrator", RoleDefinition.Create<NamedModule>(PlatformRoles.Administrator, LocalizableString.FromString("A")).Id);
        Assert.True(administrator.IsAdminRole);
        Assert.Equal("Administrator", administrator.DisplayName.Value);
        Assert.Contains(ShellModule.Read, administrator.Permissions);
        Assert.Equal("profile.ShellModule.MeterReader", reader.Id);
        // MeterReader holds exactly one permission, and it is the ShellModule.Edit instance
        // itself, not an equal copy.
        Assert.Same(ShellModule.Edit, Assert.Single(reader.Permissions));
        Assert.Equal("Access Configurator in edition", PlatformApplicationPermissions.AccessConfiguratorInEdition.DisplayName.Value);
        // Edition access includes read-only access as a child permission.
        Assert.Contains(PlatformApplicationPermissions.AccessConfiguratorInReadOnlyMode, PlatformApplicationPermissions.AccessConfiguratorInEdition.ChildPermissions);
        Assert.Equal("permission.CoreModule.ViewData", PlatformHierarchicalPermissions.ViewData.Id);
    }

    [Fact]
    public async Task A1_the_host_catalogues_a_module_under_its_application_module_name()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<NamedModule>());

        var role = await app.Services.GetRequiredService<IAuthorizationProvider>().GetRoleAsync(nameof(MeterRoles.MeterAdmin));

        Assert.Equal(RoleDefinition.Create<NamedModule>(MeterRoles.MeterAdmin, LocalizableString.FromString("M")).Id, role.Id);
    }

    [Fact]
    public void A1_roles_are_administrator_roles_only_for_the_platform_administrator()
    {
        Assert.False(RoleDefinition.Create("M", PlatformRoles.User, LocalizableString.FromString("U")).IsAdminRole);
        // A role with another name, or a role named "Administrator" in module "M", is not an admin
        // role, unlike the platform Administrator returned by the provider in the first test.
        Assert.False(RoleDefinition.Create("M", "Administrator", LocalizableString.FromString("A")).IsAdminRole);
        // Ids compare without regard to case: "coremodule" and "viewdata" equal CoreModule's
        // ViewData.
        Assert.True(PlatformHierarchicalPermissions.ViewData == ProfilePermission.Create("coremodule", "viewdata", LocalizableString.FromString("V")));
        // A blank module name is refused.
        Assert.Throws<ArgumentException>(() => ApplicationPermission.Create(" ", "Read", LocalizableString.FromString("R")));
    }

#pragma warning disable CS0618 // the obsolete synchronous helpers are part of the job
    [Fact]
    public async Task A2_checker_helpers_answer_from_the_callers_checker()
    {
        // The checker is built for Node with two granted ids: the dashboard access permission and
        // the CoreModule administrator role.
        var checker = new GrantingChecker(Node, PlatformHierarchicalPermissions.DashboardAccess.Id, "role.CoreModule.Administrator");

        Assert.True(await checker.CanAccessDashboardAsync(Node));
        // Access is checked per node, so another node id gives false.
        Assert.False(await checker.CanAccessDashboardAsync(Guid.NewGuid()));
        // Editing needs a permission of its own, which is not among the granted ids.
        Assert.False(await checker.CanEditDashboardAsync(Node));
        // The synchronous form gives the same answer as the async one.
        Assert.True(checker.CanAccessDashboard(Node));
        Assert.True(await checker.IsCurrentUserAdmin());
        // A checker with no granted ids is not an admin; the first one is admin because it holds
        // the CoreModule administrator role id.
        Assert.False(await new GrantingChecker(Node).IsCurrentUserAdmin());
        // A Grant policy is the enum member name for a role or a profile, while a raw string is
        // kept as it is.
        Assert.Equal("Administrator", new GrantAttribute(PlatformRoles.Administrator).Policy);
        Assert.Equal("Viewer", new GrantAttribute(PlatformProfiles.Viewer).Policy);
        Assert.Equal("permission.X.Y", new GrantAttribute("permission.X.Y").Policy);
    }
#pragma warning restore CS0618

    [Fact]
    public async Task A2_a_granted_action_answers_401_to_an_anonymous_caller()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<NamedModule>());

        // The test client sends no credentials, so the host must answer 401 Unauthorized and not
        // 403 Forbidden.
        var response = await app.GetTestClient().GetAsync("/api/granted");

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
    }

    [Fact]
    public void A3_authorization_snapshot_knows_its_roles_and_administrators()
    {
        var user = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "ann") }, "test"));
        var admin = RoleDefinition.Create("CoreModule", PlatformRoles.Administrator, LocalizableString.FromString("A"));
        var viewer = ProfileDefinition.Create("CoreModule", PlatformProfiles.Viewer, LocalizableString.FromString("V"));

        // One role and one profile assignment on Node for "ann"; Create with the user alone gives
        // a snapshot with no roles and no profiles.
        var info = UserAuthorizationInfo.Create(user, new[] { admin }, new[] { new HierarchyNodeProfileDefinitions(Node, viewer) });
        var empty = UserAuthorizationInfo.Create(user);

        Assert.True(info.HasRole(admin));
        // HasRole also matches an equal role built anew, not only the instance that was passed to
        // Create.
        Assert.True(info.HasRole(RoleDefinition.Create("CoreModule", PlatformRoles.Administrator, LocalizableString.FromString("A"))));
        Assert.True(info.IsAdministrator);
        // The one assignment keeps the viewer instance that was passed to it.
        Assert.Same(viewer, info.Profiles.Single().Profiles.Single());
        Assert.False(empty.IsAdministrator);
        Assert.Empty(empty.Profiles);
    }

    [Fact]
    public void A3_profiles_are_merged_by_node_and_aggregated_from_ancestors()
    {
        var user = new ClaimsPrincipal(new ClaimsIdentity());
        var viewer = ProfileDefinition.Create("CoreModule", PlatformProfiles.Viewer, LocalizableString.FromString("V"));
        var manager = ProfileDefinition.Create("CoreModule", PlatformProfiles.DataManager, LocalizableString.FromString("M"));
        var leaf = new HierarchyNode(LocalizableString.FromString("Pump"));
        var unit = new HierarchyNode(LocalizableString.FromString("Unit"), new[] { leaf });
        // The tree is plant, then unit, then leaf, and only plant is given the fixed Node id; the
        // third assignment uses leaf.Id.
        var plant = new HierarchyNode(LocalizableString.FromString("Plant"), new[] { unit }, Node);
        // Roles are null here. Node gets two assignments, one repeating viewer, and leaf gets one.
        var info = UserAuthorizationInfo.Create(user, null, new[]
        {
            new HierarchyNodeProfileDefinitions(Node, viewer),
            new HierarchyNodeProfileDefinitions(Node, viewer, manager),
            new HierarchyNodeProfileDefinitions(leaf.Id, manager),
        });

        var byNode = info.GetProfilesByNodeIdDictionary();
        var leafView = HierarchyNodeView.Create(plant).Find(leaf.Id);

        // Assignments on the same node are merged without duplicates: viewer and then viewer with
        // manager give [viewer, manager].
        Assert.Equal(new[] { viewer, manager }, byNode[Node]);
        // For leaf, plant's [viewer, manager] and leaf's [manager] aggregate to [viewer, manager],
        // in that order and with manager once.
        Assert.Equal(new[] { viewer, manager }, leafView.GetAggregatedPermissionsFromAncestors(byNode));
        Assert.False(info.IsEmpty());
        Assert.True(UserAuthorizationInfo.Create(user).IsEmpty());
    }

    [Fact]
    public async Task A4_auto_provisioned_user_gets_the_roles_and_profiles_its_handler_adds()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        // A user signed in through "sso" who holds the role claim "meter-team".
        var user = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, "meter-team") }, "sso"));
        var context = new AutoProvisionedUserContext(user);

        // The handler resolved from the host must give context a new principal and assign
        // MeterAdmin, plus MeterReader on Node with the node name "Plant".
        app.Services.GetRequiredService<IAutoProvisionedUserHandler>().Handle(context);

        Assert.NotSame(user, context.User);
        Assert.Equal(new Enum[] { MeterRoles.MeterAdmin }, context.AssignedRoles);
        var profile = Assert.Single(context.AssignedProfiles);
        Assert.Equal((MeterProfiles.MeterReader, Node, "Plant"), ((MeterProfiles)profile.Profile, profile.HierarchyNodeId, profile.HierarchyNodeName));
    }

    [Fact]
    public async Task A5_menus_are_built_with_their_rules_and_written_and_read_by_their_discriminator()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        var context = new MenuItemBuildContext(app.Services);
        // Group "meters" in the workspace with three children: a router link that needs
        // ShellModule.Read and the Edit profile on Node, an iframe that needs the MeterAdmin role,
        // and a router link that needs the CommentMeters profile on Node.
        MenuItemBase menu = MenuItemGroup.Create(LocalizableString.FromString("Meters"), context, MenuCategory.Workspace)
            .WithId("meters")
            .AsChildOfWorkspace()
            .AddChild(MenuItemRouterLink.Create(LocalizableString.FromString("List"), context)
                .WithRouterLink("/meters")
                .WithQueryParams(new Dictionary<string, string> { ["view"] = "all" })
                .WithPermissions(ShellModule.Read)
                .WithProfilesPermissions(Node, "Edit")
                .WithTimeNavigation(MenuItemTimeNavigationSettings.Create(MenuItemTimeNavigationMode.BottomBar).WithSmallIncrement(TimeSpan.FromHours(1))))
            .AddChild(MenuItemIframe.Create(LocalizableString.FromString("Map"), context)
                .WithIframeContent(new IframeContent { Url = new Uri("https://maps.example/") })
                .WithIconImg("map.svg")
                .WithRoles(MeterRoles.MeterAdmin))
            .AddChild(MenuItemRouterLink.Create(LocalizableString.FromString("Comments"), context)
                .WithRouterLink("/meters/comments")
                .WithProfilesPermissions(Node, "CommentMeters"));

        // The menu is written through the base type, so each item carries its numeric type and its
        // discriminator, and reading it back as MenuItemBase must give a MenuItemGroup.
        var json = JsonSerializer.Serialize(menu, MenuJson);
        var read = JsonSerializer.Deserialize<MenuItemBase>(json, MenuJson);
        var list = menu.Children[0];

        Assert.Contains("\"type\":3,\"discriminator\":\"MenuItemRouterLink\"", json);
        Assert.Contains("\"routerLink\":\"/meters\"", json);
        // The small increment is written in seconds: one hour gives 3600.
        Assert.Contains("\"smallIncrementSeconds\":3600", json);
        Assert.Contains("\"iconImg\":\"map.svg\"", json);
        // AsChildOfWorkspace sets the parent id to "core.workspace".
        Assert.Equal("core.workspace", menu.ParentId);
        // The list needs both ids on Node. The same ids granted on another node fail.
        Assert.True(await list.IsGrantedAsync(new GrantingChecker(Node, ShellModule.Read.Id, ShellModule.Edit.Id)));
        Assert.False(await list.IsGrantedAsync(new GrantingChecker(Guid.NewGuid(), ShellModule.Read.Id, ShellModule.Edit.Id)));
        // The role rule is exact: the CoreModule administrator role does not count as MeterAdmin.
        Assert.False(await menu.Children[1].IsGrantedAsync(new GrantingChecker(Node, "role.CoreModule.Administrator")));
        Assert.True(await menu.Children[1].IsGrantedAsync(new GrantingChecker(Node, "role.ShellModule.MeterAdmin")));
        // The CommentMeters rule is met by that permission id under ShellModule's prefix.
        Assert.True(await menu.Children[2].IsGrantedAsync(new GrantingChecker(Node, "permission.ShellModule.CommentMeters")));
        var group = Assert.IsType<MenuItemGroup>(read);
        Assert.Equal(("meters", "Meters", MenuCategory.Workspace), (group.Id, group.Label.Value, group.Category));
    }

    [Fact]
    public async Task A5_unknown_role_or_profile_names_are_refused_at_build()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        var context = new MenuItemBuildContext(app.Services);

        // An unknown role name throws when Build is called, and an unknown profile name throws as
        // soon as the rule is added.
        Assert.Throws<KeyNotFoundException>(() => MenuItemGroup.Create(LocalizableString.FromString("G"), context).WithRoles("NoSuchRole").Build());
        Assert.Throws<KeyNotFoundException>(() => MenuItemGroup.Create(LocalizableString.FromString("G"), context).WithAtLeastOneProfilePermissionFrom(Node, "Edit", "Nope"));
        // A router link must begin with a slash.
        Assert.Throws<ArgumentException>(() => MenuItemRouterLink.Create(LocalizableString.FromString("L"), context).WithRouterLink("meters"));
    }

    [Fact]
    public async Task A5_permission_rules_and_and_or_their_permissions()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        var context = new MenuItemBuildContext(app.Services);
        var other = ApplicationPermission.Create("M", "Other", LocalizableString.FromString("O"));
        // The checker grants only ShellModule.Read, never the "other" permission.
        var checker = new GrantingChecker(Node, ShellModule.Read.Id);

        var all = MenuItemGroup.Create(LocalizableString.FromString("G"), context).WithPermissions(ShellModule.Read, other).Build();
        var any = MenuItemGroup.Create(LocalizableString.FromString("G"), context).WithAtLeastOnePermissionFrom(other, ShellModule.Read).Build();
        var none = MenuItemGroup.Create(LocalizableString.FromString("G"), context).WithAtLeastOnePermissionFrom().Build();
        var profiles = MenuItemGroup.Create(LocalizableString.FromString("G"), context).WithAtLeastOneProfilePermissionFrom(ShellModule.Edit).Build();

        // WithPermissions needs every permission, so Read without other gives false.
        // WithAtLeastOnePermissionFrom needs one of them, and with an empty list it grants
        // nothing.
        Assert.False(await all.IsGrantedAsync(checker));
        Assert.True(await any.IsGrantedAsync(checker));
        Assert.False(await none.IsGrantedAsync(checker));
        // The profile rule given without a node is met by a checker built for Guid.Empty that
        // holds Edit.
        Assert.True(await profiles.IsGrantedAsync(new GrantingChecker(Guid.Empty, ShellModule.Edit.Id)));
    }

    [Fact]
    public async Task A6_the_host_serves_module_menus_joined_to_their_parents_ordered_and_filtered()
    {
        // This configuration key lists meters.map first in the shell menu order, and the expected
        // children put it before meters.list.
        var settings = new Dictionary<string, string> { ["WebappSettings:Shell:MenuOrder:0:Id"] = "meters.map" };
        await using var app = await TestHost.StartAsync(settings, ModuleDefinition.Create<ShellModule>());

        var menus = await app.GetTestClient().GetFromJsonAsync<JsonElement>("/em2s/menus");

        // The admin link needs a role no one holds; the empty group shows nothing.
        var meters = Assert.Single(menus.EnumerateArray());
        Assert.Equal("meters", meters.GetProperty("id").GetString());
        Assert.Equal(new[] { "meters.map", "meters.list" }, meters.GetProperty("children").EnumerateArray().Select(c => c.GetProperty("id").GetString()));
    }

    [Fact]
    public async Task A7_user_settings_round_trip_through_json_and_categories_are_registered()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        var service = app.Services.GetRequiredService<IUserSettingsService>();
        // The culture settings go in as nested UserSettings under "em2s.culture", next to a plain
        // number under "flag".
        var culture = new CultureUserSettings { LanguageCode = "fr" }.ToUserSettings();
        service.UpdateUserSettings("ann", new Settings.UserSettings { ["em2s.culture"] = culture, ["flag"] = 3 });

        // After the JSON round trip the object must again be a nested UserSettings and the number
        // a long, so the copy can be stored once more.
        var stored = JsonSerializer.Deserialize<Settings.UserSettings>(JsonSerializer.Serialize(service.GetUserSettings("ann")));
        service.UpdateUserSettings("ann", stored);
        var categories = service.GetUserSettingsCategories();

        Assert.IsType<Settings.UserSettings>(stored["em2s.culture"]);
        Assert.Equal(3L, Assert.IsType<long>(stored["flag"]));
        Assert.Equal("fr", service.GetUserSettings("ann", "em2s.culture").GetSettings<CultureUserSettings>().LanguageCode);
        // Asking for a category whose value is not nested settings, or for a user that was never
        // stored, gives an empty result.
        Assert.Empty(service.GetUserSettings("ann", "flag"));
        Assert.Empty(service.GetUserSettings("bob", "em2s.culture"));
        // The categories come in registration order, each with its title and icon class.
        Assert.Equal(new[] { "em2s.culture", "meters.units" }, categories.Select(c => c.Id));
        Assert.Equal(("Culture", "fr-globe"), (categories[0].Title.Value, categories[0].IconCssClassName.Value));
    }

    [Fact]
    public async Task A8_message_area_notifications_are_built_from_registered_definitions()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        var definition = Assert.Single(app.Services.GetServices<MessageAreaNotificationDefinition>());
        // The end date is UTC, and a local end date is refused at Build.
        var end = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        var notification = SystemMessageAreaNotificationBuilder.Create(definition, NotificationSeverity.Warning, end)
            .WithParameters("08:00")
            .WithAttribute("site", "north")
            .WithAttribute("line", "2")
            .Build();
        // Creating a builder from a notification copies it. WithAttribute on a key that exists
        // replaces the value in place, so site=north stays first and line=2 becomes line=3.
        var copy = SystemMessageAreaNotificationBuilder.Create(notification).WithSeverity(NotificationSeverity.Critical).WithAttribute("line", "3").Build();

        Assert.Equal(("maintenance", NotificationSeverity.Warning, "08:00"), (notification.Definition.Key, notification.Severity, notification.Parameters.Single()));
        Assert.Equal(["site=north", "line=2"], notification.Attributes.Select(a => $"{a.Key}={a.Value}"));
        Assert.Equal(["site=north", "line=3"], copy.Attributes.Select(a => $"{a.Key}={a.Value}"));
        Assert.Equal(NotificationSeverity.Critical, copy.Severity);
        Assert.Throws<ArgumentException>(() => SystemMessageAreaNotificationBuilder.Create(definition, NotificationSeverity.Information, end).WithEndDate(end.ToLocalTime()).Build());
        // A definition with a blank title is refused.
        Assert.Throws<ArgumentException>(() => MessageAreaNotificationDefinition.Create("k", LocalizableString.FromString(" ")));
    }

    [Fact]
    public async Task A9_notification_template_files_are_registered_and_listed()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());
        var fileProviders = app.Services.GetServices<INotificationTemplateFileProvider>().Select(p => p.FileProvider).ToList();

        // The extension on the list of providers gives the files of all of them: welcome.html,
        // then alarm.html.
        var names = fileProviders.GetDirectoryContents("").Select(f => f.Name);

        Assert.Equal(new[] { "welcome.html", "alarm.html" }, names);
        Assert.NotNull(fileProviders.Watch("*.html"));
        // A blank folder is refused when the templates are registered.
        Assert.Throws<ArgumentException>(() => new RuntimeInitializationContext(new ServiceCollection(), new ConfigurationBuilder().Build())
            .Features.Notifications(o => o.RegisterNotificationTemplatePhysicalFiles(" ")));

        // A relative folder found in the working directory is taken there, not under the build folder.
        var server = Directory.CreateTempSubdirectory("em2s-server-").FullName;
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(server, "templates")).FullName, "shift.html"), "<p>Shift</p>");
        var context = new RuntimeInitializationContext(new ServiceCollection(), new ConfigurationBuilder().Build());
        // The working directory is changed only while registering and is set back in finally, so
        // the next tests see the build folder again.
        var buildFolder = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(server);
        try
        {
            context.Features.Notifications(o => o.RegisterNotificationTemplatePhysicalFiles("templates"));
        }
        finally
        {
            Directory.SetCurrentDirectory(buildFolder);
        }

        // The provider is built after the working directory was set back and still lists
        // shift.html, so the relative folder was taken from the server folder at registration.
        var serverFiles = context.Services.BuildServiceProvider().GetRequiredService<INotificationTemplateFileProvider>().FileProvider;
        Assert.Equal("shift.html", Assert.Single(serverFiles.GetDirectoryContents("")).Name);
    }

    [Fact]
    public async Task A10_search_source_is_registered_by_name_and_resolved()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());

        // Named options map the source name to its type, which is then resolved from the
        // container.
        var sourceType = app.Services.GetRequiredService<IOptionsMonitor<SearchSourceProviderOptions>>().Get("meters").SourceType;
        var source = (ISearchSource)app.Services.GetRequiredService(sourceType);
        var result = await source.SearchAsync(new SearchQuery { Term = "north" });

        Assert.Equal(typeof(MeterSearchSource), sourceType);
        Assert.Equal("north", result.Categories.Single().Items.Single().Title);
        // A name that was never registered gives options whose SourceType is null, not an error.
        Assert.Null(app.Services.GetRequiredService<IOptionsMonitor<SearchSourceProviderOptions>>().Get("other").SourceType);
        // An empty source name is refused, and the exception names the parameter searchSource.
        Assert.Equal("searchSource", Assert.Throws<ArgumentException>(() => new ServiceCollection().AddSearchSource<MeterSearchSource>("")).ParamName);
    }

    [Fact]
    public async Task A11_audit_actions_are_registered_after_the_hosts_AddAuditLog()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<ShellModule>());

        var actions = app.Services.GetRequiredService<AuditLogActionRegistrations>().AuditLogActions;

        // The actions keep their registration order: MeterCreated, then
        // ConfigurationVersionCreated.
        Assert.Equal(new[] { "MeterCreated", "ConfigurationVersionCreated" }, actions.Select(a => a.Key));
        Assert.Equal("Configuration version created", actions[1].DisplayName.Value);
        Assert.Same(ConfigurationVersionAuditLogDefinitions.ConfigurationVersionLog, actions[1].Category);
    }

    [Fact]
    public async Task A11_a_duplicate_key_or_a_missing_audit_log_set_up_is_refused()
    {
        // DuplicateAuditModule registers a key that is already in use, so the host fails to start
        // with a message that holds the key in upper case.
        var duplicate = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            TestHost.StartAsync(ModuleDefinition.Create<ShellModule>(), ModuleDefinition.Create<DuplicateAuditModule>()));
        var bare = new RuntimeInitializationContext(new ServiceCollection(), new ConfigurationBuilder().Build());

        Assert.Contains("METERCREATED", duplicate.Message);
        // A context without AddAuditLog refuses RegisterAuditLogType, and its message names
        // AddAuditLog.
        Assert.Contains("AddAuditLog", Assert.Throws<InvalidOperationException>(() => bare.Features.Audit(o => o.RegisterAuditLogType(ShellModule.MeterCreated))).Message);
        // An empty display name is refused.
        Assert.Throws<ArgumentException>(() => AuditLogActionDefinition.Create(ShellModule.MeterCreated.Category, "k", LocalizableString.FromString("")));
    }
}
