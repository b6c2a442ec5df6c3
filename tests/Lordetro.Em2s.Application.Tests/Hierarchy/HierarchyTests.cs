/*
 * Exercises the hierarchy module by starting a test web host, mostly with HierarchyModule alone,
 * and checking how data source providers, node translators, node filters, extenders, templating
 * metadata, query handlers and publication sources are registered and resolved. Most tests build a
 * small in-memory entity graph, pass it through the resolved services and compare the resulting
 * names, types, tags and attributes with fixed values. Registration clashes are checked by
 * starting a second host whose setup module registers the same thing twice, then asserting on the
 * exception message. The private helper classes at the end give the translation context, a
 * repository over the entity store and a started context that tests construct directly.
 */
using System.Runtime.Serialization;
using System.Net.Http.Json;
using System.Text.Json;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Entities;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Extensions;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.ServiceModel.Publication.Fluent;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.BuildingBlocks.Json;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.DataSources;
using Lordetro.Em2s.Application.Entities;
using Lordetro.Em2s.Application.Entities.Templating;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Publication;
using Lordetro.Em2s.Application.TimeSeries;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Hierarchy;
using Lordetro.Em2s.Configuration.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Lordetro.Em2s.Application.Tests.Hierarchy;

#pragma warning disable CS0618 // the obsolete context forms are part of the jobs

/// <summary>
/// Entity whose only declared link upward is a data-member reference to a Site, not an object
/// Parent; H11 uses it to show that a parent lookup needs a repository to follow that reference,
/// and H6 gives two Meters each other as Parent.
/// </summary>
public class Meter : EntityBase
{
    /// <summary>
    /// The only [DataMember] property this type adds; H11 expects GetDataMemberProperties to return
    /// exactly this one.
    /// </summary>
    [DataMember] public EntityReference<Site> ParentReference { get; set; }
}

/// <summary>
/// Abstract handler that exists so RegisterEntitiesQueryHandler can be shown refusing it at
/// startup; H9 expects the message to start with "The query handler TextQueryHandler was not
/// registered".
/// </summary>
public abstract class TextQueryHandler : EntitiesQueryHandler<SitesQuery, string>;

/// <summary>
/// Second SiteNode provider that returns no data source; it is only there so a duplicate
/// registration next to SiteProvider can be triggered.
/// </summary>
public class OtherSiteProvider : DataSourceProvider<SiteNode>
{
    protected override DataSource GetDataSource(SiteNode node) => null;
}

/// <summary>
/// Second SiteNode translator that returns no model; used only to provoke the duplicate translator
/// error.
/// </summary>
public class OtherSiteTranslator : HierarchyNodeTranslator<SiteNode>
{
    protected override HierarchyNodeModel OnTranslate(SiteNode node, IHierarchyNodeTranslationContext context) => null;
}

/// <summary>
/// Each test owns its host through await using, so services and in-memory stores live only for that
/// test.
/// </summary>
public class HierarchyTests
{
    /// <summary>
    /// Several calls pass "workspacehierarchy" or "WORKSPACEHIERARCHY" instead of this name and
    /// expect the same registrations, so hierarchy names are matched without regard to case.
    /// </summary>
    private static readonly string Workspace = DefaultHierarchyDefinitions.WorkspaceHierarchy;

    /// <summary>
    /// Starts a full host with only the HierarchyModule definition; callers dispose it with await
    /// using.
    /// </summary>
    private static Task<WebApplication> StartAsync() => TestHost.StartAsync(ModuleDefinition.Create<HierarchyModule>());

    /// <summary>
    /// A series with just a name; tests compare its Id with the TimeSeriesId of the data sources
    /// built for it.
    /// </summary>
    private static ScalarTimeSeries Series(string name) => new() { Name = name };

    /// <summary>
    /// Embedded reference that holds the series instance; in H7 these are turned into child nodes,
    /// while the site's Remote reference, which holds only an Id, yields no node.
    /// </summary>
    private static EntityReference<ScalarTimeSeries> Embedded(ScalarTimeSeries series) => new() { Instance = series, IsEmbedded = true };

    /// <summary>
    /// Providers are looked up by hierarchy, view and node type: SiteProvider is expected for
    /// MainSiteNode, so a provider also serves derived node types, while EntityHierarchyNode falls
    /// to DefaultDataSourceProvider.
    /// </summary>
    [Fact]
    public async Task H1_a_provider_registered_for_a_node_type_serves_derived_nodes_and_the_default_the_others()
    {
        await using var app = await StartAsync();
        var manager = app.Services.GetRequiredService<IDataSourceProviderManager>();
        var view = new HierarchyViewContext(DefaultPlatformViews.WorkspaceView);
        var site = new MainSite();
        var series = Series("F1");

        var derived = manager.GetDataSourceProvider(Workspace, view, typeof(MainSiteNode));
        var other = manager.GetDataSourceProvider(Workspace, view, typeof(EntityHierarchyNode));

        // MainSite derives from Site, so the SiteDataSource built for its node carries the
        // MainSite Id.
        Assert.Equal(site.Id, Assert.IsType<SiteDataSource>(Assert.IsType<SiteProvider>(derived).GetDataSourceInternal(new MainSiteNode(site))).SiteId);
        Assert.IsType<DefaultDataSourceProvider>(other);
        Assert.IsType<SiteProvider>(manager.GetDataSourceProvider("workspacehierarchy", view, typeof(MainSiteNode)));
        Assert.Equal(series.Id, Assert.IsType<ScalarTimeSeriesDataSource>(other.GetDataSourceInternal(new EntityHierarchyNode(series))).TimeSeriesId);
        // The default provider builds a scalar data source for a series node but returns null for
        // a node whose entity is a site.
        Assert.Null(other.GetDataSourceInternal(new EntityHierarchyNode(site)));
    }

    /// <summary>
    /// In the report view, ReportProvider is expected for MainSiteNode and FallbackProvider for
    /// EntityHierarchyNode, while the navigation hierarchy has neither and gets the default
    /// provider.
    /// </summary>
    [Fact]
    public async Task Providers_exact_type_wins_then_non_default_before_default_and_a_stored_data_source_is_cloned()
    {
        await using var app = await StartAsync();
        var manager = app.Services.GetRequiredService<IDataSourceProviderManager>();
        var report = new HierarchyViewContext(DefaultPlatformViews.ReportView);
        // CreateWorkspaceEntityHierarchyNode stores a data source on the node; the default
        // provider must hand back a new object with the same TimeSeriesId, so callers can change
        // it without touching the node.
        var node = Series("F1").CreateWorkspaceEntityHierarchyNode();

        Assert.IsType<ReportProvider>(manager.GetDataSourceProvider(Workspace, report, typeof(MainSiteNode)));
        Assert.IsType<FallbackProvider>(manager.GetDataSourceProvider(Workspace, report, typeof(EntityHierarchyNode)));
        Assert.IsType<DefaultDataSourceProvider>(manager.GetDataSourceProvider(DefaultHierarchyDefinitions.NavigationHierarchy, report, typeof(SiteNode)));
        var clone = new DefaultDataSourceProvider().GetDataSourceInternal(node);
        Assert.NotSame(node.DataSource, clone);
        Assert.Equal(((ScalarDataSource)node.DataSource).TimeSeriesId, Assert.IsType<ScalarTimeSeriesDataSource>(clone).TimeSeriesId);
    }

    /// <summary>
    /// The duplicate check is keyed by hierarchy, view and node type together: SiteProvider for
    /// both workspace and reporting is accepted, but a second workspace provider for SiteNode stops
    /// startup.
    /// </summary>
    [Fact]
    public async Task A_second_provider_for_the_same_hierarchy_view_and_node_type_is_refused_with_both_names()
    {
        var feature = await Assert.ThrowsAsync<MultipleRegistrationNotAllowedException>(() => TestHost.StartAsync(SetupModule.Define(c => c.Features.DataSources(o => o
            .RegisterWorkspaceDataSourceProvider<SiteNode, SiteProvider>()
            .RegisterReportingDataSourceProvider<SiteNode, SiteProvider>()
            .RegisterWorkspaceDataSourceProvider<SiteNode, OtherSiteProvider>()))));
        // The same clash through the context form, using lower-case names; the message at 110
        // repeats the names exactly as they were passed.
        var context = await Assert.ThrowsAsync<MultipleRegistrationNotAllowedException>(() => TestHost.StartAsync(SetupModule.Define(c => c.Features
            .DataSources(o => o.RegisterWorkspaceDataSourceProvider<SiteNode, SiteProvider>()).Context
            .RegisterDataSourceProvider<SiteNode, OtherSiteProvider>("workspacehierarchy", "workspaceview"))));

        Assert.Contains("on the hierarchy 'WorkspaceHierarchy', the view 'WorkspaceView' and the node type SiteNode is already registered with " + typeof(SiteProvider), feature.Message);
        Assert.Contains("on the hierarchy 'workspacehierarchy', the view 'workspaceview' and the node type SiteNode", context.Message);
    }

    /// <summary>
    /// Data source types and their edit handlers are registered once, and a second registration of
    /// the same type name fails.
    /// </summary>
    [Fact]
    public async Task H2_data_source_types_and_edit_handlers_are_registered_once()
    {
        await using var app = await StartAsync();

        // Resolving the closed generic handler type gives an EditHandler, which the assert at 123
        // reports as editable for an empty scalar data source.
        var handler = app.Services.GetRequiredService<ScalarDataSourceDataEditHandler<ScalarTimeSeriesDataSource>>();
        // SiteDataSource is added once through the feature and once through the context; the type
        // name must be unique across both paths, so startup throws.
        var twice = await Assert.ThrowsAsync<InvalidOperationException>(() => TestHost.StartAsync(SetupModule.Define(c =>
            c.Features.DataSources(o => o.AddDataSource<SiteDataSource>()).Context.AddEm2sDataSource<SiteDataSource>())));

        // The expected order is ScalarTimeSeriesDataSource first and SiteDataSource second.
        Assert.Equal(new[] { "ScalarTimeSeriesDataSource", "SiteDataSource" }, app.Services.GetServices<Em2sDataSourceRegistration>().Select(r => r.Name));
        Assert.True(await Assert.IsType<EditHandler>(handler).IsEditableAsync(new ScalarTimeSeriesDataSource()));
        Assert.Equal("The data source type name 'SiteDataSource' is already registered", twice.Message);
    }

    /// <summary>
    /// JSON round trip of a mixed list of data sources through JsonDataSourceConverter.
    /// </summary>
    [Fact]
    public async Task J2_data_sources_are_read_back_by_their_registered_type_name()
    {
        await using var app = await StartAsync();
        // This converter gets every registration from the service provider; the one at 133 is
        // given only the SiteDataSource registration.
        var options = new JsonSerializerOptions { Converters = { new JsonDataSourceConverter(app.Services) } };
        var sources = new List<DataSource> { new SiteDataSource { SiteId = Guid.NewGuid() }, new ScalarTimeSeriesDataSource(Guid.NewGuid()) { DataScale = 2 } };
        var onlySites = new JsonSerializerOptions { Converters = { new JsonDataSourceConverter(app.Services.GetServices<Em2sDataSourceRegistration>().Where(r => r.Type == typeof(SiteDataSource))) } };

        // Each serialised item carries a DataSourceTypeName discriminator, which reading uses to
        // choose the concrete type; the DataScale of 2 and both ids survive the round trip.
        var json = JsonSerializer.Serialize(sources, options);
        var read = JsonSerializer.Deserialize<List<DataSource>>(json, options);

        Assert.Contains("\"DataSourceTypeName\":\"SiteDataSource\"", json);
        Assert.Equal(((SiteDataSource)sources[0]).SiteId, Assert.IsType<SiteDataSource>(read[0]).SiteId);
        Assert.Equal((((ScalarDataSource)sources[1]).TimeSeriesId, 2d), (Assert.IsType<ScalarTimeSeriesDataSource>(read[1]).TimeSeriesId, ((ScalarTimeSeriesDataSource)read[1]).DataScale));
        // With only SiteDataSource known, the scalar item fails with an InvalidOperationException
        // whose message names the unknown type.
        Assert.Contains("'ScalarTimeSeriesDataSource", Assert.Throws<InvalidOperationException>(() => JsonSerializer.Deserialize<List<DataSource>>(json, onlySites)).Message);
        // An object without the discriminator cannot be read and gives a JsonException.
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<DataSource>("{\"SiteId\":1}", options));
    }

    /// <summary>
    /// Translators turn nodes into models whose path, parent names, icon, tags and data source come
    /// from the nodes' place in the registered hierarchy.
    /// </summary>
    [Fact]
    public async Task H3_nodes_are_translated_to_models_with_paths_parents_icons_and_data_sources()
    {
        await using var app = await StartAsync();
        var area = new Area { Name = "North" };
        var site = new Site { Name = "S1", Mnemonic = "s1", Parent = area };
        var series = Series("F1");
        var seriesNode = series.CreateWorkspaceEntityHierarchyNode(LocalizableString.FromString("Flow"));
        var siteNode = new SiteNode(site);
        siteNode.AppendChild(seriesNode);
        // The tree is Plant > North (area) > S1 (site) > Flow (series), registered in the
        // in-memory hierarchy service so translators can walk up to the ancestors.
        var root = new WorkspaceHierarchyNode(LocalizableString.FromString("Plant"), [new EntityHierarchyNode(area)]);
        root.Children[0].AppendChild(siteNode);
        app.Services.GetRequiredService<InMemoryHierarchyService>().AddHierarchy(Workspace, root);
        // This context's icon rule is "icon-" plus the entity type name, which gives "icon-Site"
        // for the site.
        var context = new TranslationContext(app.Services);

        // Resolves the translator for the node's type in the workspace hierarchy and translates a
        // view created over that node.
        HierarchyNodeModel Translate(HierarchyNode node) => app.Services.GetHierarchyNodeTranslator(Workspace, node).TranslateToModel(HierarchyNodeView.Create(node), context);
        var siteModel = Translate(siteNode);
        var seriesModel = Translate(seriesNode);
        var rootModel = Translate(root);

        // Path lists the ancestors but not the node itself, so S1 gets "Plant > North", and both
        // parent names are the area; HasChildren is true because Flow was appended.
        Assert.Equal(("S1", "Entity", "Site", "s1", "Plant > North", "North", "North", "icon-Site", true), (siteModel.Name, siteModel.Type, siteModel.TypeName, siteModel.Mnemonic, siteModel.Path, siteModel.ParentName, siteModel.RelevantParentName, siteModel.IconCssClass, siteModel.HasChildren));
        Assert.Equal(new[] { "site" }, siteModel.Tags);
        Assert.Equal(site.Id, Assert.IsType<SiteDataSource>(siteModel.DataSource).SiteId);
        // The series model's name puts the node label in brackets before the series name: label
        // "Flow" and series "F1" give "[Flow] F1".
        Assert.Equal(("[Flow] F1", "ScalarDoubleTimeSeries", "Plant > North > S1", "S1", false), (seriesModel.Name, seriesModel.Type, seriesModel.Path, seriesModel.ParentName, seriesModel.IsLinkNode));
        Assert.Equal(series.Id, Assert.IsType<ScalarTimeSeriesDataSource>(seriesModel.DataSource).TimeSeriesId);
        // The plain root is typed "Node" rather than "Entity", and both its Path and its
        // DataSource are null.
        Assert.Equal(("Node", false), (rootModel.Type, rootModel.IsLinkNode));
        Assert.Null(rootModel.Path ?? (object)rootModel.DataSource);
    }

    /// <summary>
    /// A second translator for a node type is refused whether it is registered through the feature
    /// or through the context.
    /// </summary>
    [Fact]
    public async Task A_second_translator_for_a_node_type_is_refused_on_both_registration_paths()
    {
        // SiteTranslator on two different hierarchies is accepted, but OtherSiteTranslator on
        // "workspacehierarchy" clashes with the one on Workspace; the message names the newcomer
        // and the hierarchy name as it was passed.
        var feature = await Assert.ThrowsAsync<InvalidOperationException>(() => TestHost.StartAsync(SetupModule.Define(c => c.Features.Hierarchy(o => o
            .RegisterHierarchyNodeTranslator<SiteNode, SiteTranslator>(Workspace)
            .RegisterHierarchyNodeTranslator<SiteNode, SiteTranslator>(DefaultHierarchyDefinitions.NavigationHierarchy)
            .RegisterHierarchyNodeTranslator<SiteNode, OtherSiteTranslator>("workspacehierarchy")))));
        var context = await Assert.ThrowsAsync<InvalidOperationException>(() => TestHost.StartAsync(SetupModule.Define(c => c.Features
            .Hierarchy(o => o.RegisterHierarchyNodeTranslator<SiteNode, SiteTranslator>(Workspace)).Context
            .RegisterHierarchyNodeTranslator<SiteNode, OtherSiteTranslator>(Workspace))));

        Assert.Equal($"The hierarchy node translator '{typeof(OtherSiteTranslator)}' for the node type '{typeof(SiteNode)}' on the hierarchy 'workspacehierarchy' is already registered", feature.Message);
        Assert.Contains(typeof(OtherSiteTranslator).ToString(), context.Message);
    }

    /// <summary>
    /// Filters registered for the workspace hierarchy add tags and attributes to nodes and their
    /// data sources through enrich contexts.
    /// </summary>
    [Fact]
    public async Task H4_static_then_versioned_filters_enrich_nodes_and_their_data_sources()
    {
        await using var app = await StartAsync();
        var factory = app.Services.GetRequiredService<HierarchyNodeFiltersFactory>();
        var view = new HierarchyViewContext(DefaultPlatformViews.WorkspaceView);
        var node = Series("F1").CreateWorkspaceEntityHierarchyNode();
        ((WorkspaceEntityHierarchyNode)node).Entity.Mnemonic = "f1";
        var group = new WorkspaceHierarchyNode(LocalizableString.FromString("Pumps"));
        // The two nodes get separate node contexts so their tags can be checked apart; one data
        // source context is shared, and its expected tags list only two entries.
        var (nodeContext, groupContext, sourceContext) = (new HierarchyNodeEnrichContext(app.Services, view), new HierarchyNodeEnrichContext(app.Services, view), new DataSourceEnrichContext(app.Services, view));

        // The expected order is SiteFilter, then GroupFilter; each filter enriches both nodes
        // before the next filter runs.
        var filters = factory.GetHierarchyNodeFilters("workspacehierarchy");
        foreach (var filter in filters)
        {
            filter.EnrichNode(node, nodeContext);
            filter.EnrichNode(group, groupContext);
            filter.EnrichDataSource(node, sourceContext);
            filter.EnrichDataSource(group, sourceContext);
        }

        Assert.Equal(new[] { typeof(SiteFilter), typeof(GroupFilter) }, filters.Select(f => f.GetType()));
        Assert.Equal("f1", nodeContext.Attributes["mnemonic"]);
        Assert.Equal(new[] { "ListReports", "GenerateReports" }, nodeContext.Tags);
        Assert.Equal(new[] { "em2s.nav-disabled" }, groupContext.Tags);
        Assert.Equal(1d, sourceContext.Attributes["scale"]);
        Assert.Equal(new[] { "AllowDataAdministration", "CanDeleteData" }, sourceContext.Tags);
        // No filters are expected for the navigation hierarchy.
        Assert.Empty(factory.GetHierarchyNodeFilters(DefaultHierarchyDefinitions.NavigationHierarchy));
    }

    /// <summary>
    /// Full HTTP path: the endpoint builds the model tree from the in-memory hierarchy, applying
    /// the filters and translators checked in H3 and H4.
    /// </summary>
    [Fact]
    public async Task H3_H4_the_host_serves_the_nodes_of_a_hierarchy_through_its_filters_and_translators()
    {
        await using var app = await StartAsync();
        var series = Series("F1");
        series.Mnemonic = "f1";
        var siteNode = new SiteNode(new Site { Name = "S1" });
        siteNode.AppendChild(series.CreateWorkspaceEntityHierarchyNode(LocalizableString.FromString("Flow")));
        app.Services.GetRequiredService<InMemoryHierarchyService>().AddHierarchy(Workspace, new WorkspaceHierarchyNode(LocalizableString.FromString("Plant"), [siteNode]));
        // Sets the icon class for Site that the served site node is expected to carry.
        app.Services.GetRequiredService<InMemoryEntitiesIconCssClassContainer>().SetIconCssClass(typeof(Site), "icon-site");

        // GET /em2s/hierarchies/{hierarchy}/views/{view}/nodes returns the root with nested
        // children in camel-case JSON.
        var root = await app.GetTestClient().GetFromJsonAsync<JsonElement>($"/em2s/hierarchies/{Workspace}/views/{DefaultPlatformViews.WorkspaceView}/nodes");
        var site = root.GetProperty("children")[0];
        var flow = site.GetProperty("children")[0];
        static string Tags(JsonElement element) => string.Join(",", element.GetProperty("tags").EnumerateArray().Select(t => t.GetString()));

        // The plain group root gets the same nav-disabled tag as the group in H4, and the series
        // node gets the mnemonic attribute and report tags.
        Assert.Equal(("Plant", "em2s.nav-disabled"), (root.GetProperty("name").GetString(), Tags(root)));
        Assert.Equal(("S1", "icon-site", "site"), (site.GetProperty("name").GetString(), site.GetProperty("iconCssClass").GetString(), Tags(site)));
        Assert.Equal(("[Flow] F1", "f1", "ListReports,GenerateReports"),
            (flow.GetProperty("name").GetString(), flow.GetProperty("attributes").GetProperty("mnemonic").GetString(), Tags(flow)));
        Assert.Equal((1d, "AllowDataAdministration,CanDeleteData"),
            (flow.GetProperty("dataSource").GetProperty("attributes").GetProperty("scale").GetDouble(), Tags(flow.GetProperty("dataSource"))));
        Assert.Equal(series.Id, flow.GetProperty("dataSource").GetProperty("timeSeriesId").GetGuid());
    }

    /// <summary>
    /// Duplicate filters fail at initialisation, but a repeat added after start is kept only once
    /// in the versioned list.
    /// </summary>
    [Fact]
    public async Task Filters_are_refused_twice_at_initialisation_and_kept_once_when_versioned()
    {
        await using var app = await StartAsync();
        var versioned = app.Services.GetRequiredService<VersionedHierarchyNodeFilters>();

        // GroupFilter is registered through the feature and again through the context with an
        // upper-case name; startup throws.
        var twice = await Assert.ThrowsAsync<InvalidOperationException>(() => TestHost.StartAsync(SetupModule.Define(c => c.Features
            .Hierarchy(o => o.RegisterWorkspaceHierarchyNodeFilter<GroupFilter>()).Context
            .RegisterHierarchyNodeFilter<GroupFilter>("WORKSPACEHIERARCHY"))));
        // Registering the same filter again after start, through the runtime-version context, is
        // not an error.
        new RuntimeVersionStartedContext(app.Services).RegisterHierarchyNodeFilter<GroupFilter>("workspacehierarchy");
        new StartedContext(app.Services).RegisterHierarchyNodeFilter<GroupFilter>(DefaultHierarchyDefinitions.NavigationHierarchy);

        Assert.Equal($"The hierarchy node filter '{typeof(GroupFilter)}' on the hierarchy 'WORKSPACEHIERARCHY' is already registered", twice.Message);
        // The lower-case registration above adds no entry, and the Workspace entries carry the
        // name "WorkspaceHierarchy".
        Assert.Equal(new[] { (Workspace, typeof(GroupFilter)), (Workspace, typeof(SiteFilter)), ((string)DefaultHierarchyDefinitions.NavigationHierarchy, typeof(GroupFilter)) },
            versioned.GetVersionedHierarchyNodeFilterRegistrations().Select(r => (r.HierarchyName, r.FilterType)));
        // With an empty service provider, registering through StartedContext throws
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => new StartedContext(new ServiceCollection().BuildServiceProvider()).RegisterHierarchyNodeFilter<GroupFilter>(Workspace));
    }

    [Fact]
    public async Task H5_extenders_builders_and_root_and_navigation_entities_are_registered()
    {
        await using var app = await StartAsync();

        var extender = Assert.Single(app.Services.GetServices<EntityHierarchyNodeExtenderRegistration>());
        var root = Assert.Single(app.Services.GetServices<HierarchyRootEntityRegistration>());
        var navigation = Assert.Single(app.Services.GetServices<HierarchyNavigationEntityRegistration>());
        var twice = await Assert.ThrowsAsync<InvalidOperationException>(() => TestHost.StartAsync(SetupModule.Define(c => c.Features.Hierarchy(o => o
            .RegisterEntityHierarchyNodeExtender<Site, SiteExtender>("Navigation")
            .RegisterEntityHierarchyNodeExtender<Site, SiteExtender>("navigation")))));

        Assert.Equal(("NavigationHierarchy", typeof(Site), typeof(SiteExtender)), (extender.HierarchyName, extender.EntityType, extender.ExtenderType));
        Assert.IsType<SiteExtender>(app.Services.GetRequiredService(extender.ExtenderType));
        Assert.IsType<SiteHierarchyBuilder>(Assert.Single(app.Services.GetServices<INamedHierarchyBuilder>()));
        Assert.NotNull(app.Services.GetService<SiteView>());
        Assert.Equal((true, false, true, true), (root.Match(typeof(Area)), root.Match(typeof(Site)), navigation.Match(typeof(MainSite)), navigation.RegisterDerivedTypes));
        Assert.Equal($"The extender '{typeof(SiteExtender)}' for the entity type '{typeof(Site)}' on the hierarchy 'navigation' was already registered", twice.Message);
    }

    /// <summary>
    /// Hierarchy parent cycles are found when the host validates the configuration version at
    /// start.
    /// </summary>
    [Fact]
    public async Task H6_a_parent_cycle_among_hierarchy_entities_is_logged_when_the_host_validates_the_version()
    {
        var logger = new RecordingLogger();
        // Build without starting, so entities can go into the store before validation runs in
        // StartAsync; error logs are captured by RecordingLogger.
        await using var app = TestHost.Build(null, ModuleDefinition.Create<HierarchyModule>(),
            SetupModule.Define(c => c.Services.AddSingleton<ILoggerProvider>(new RecordingLoggerProvider(logger))));
        var store = app.Services.GetRequiredService<InMemoryEntityStore>();
        var area = new Area { Name = "North" };
        // S2 and S3 become each other's parent on the next line, and the two meters do the same.
        var (s1, s2, s3) = (new Site { Name = "S1", Parent = area }, new Site { Name = "S2" }, new MainSite { Name = "S3" });
        (s2.Parent, s3.Parent) = (s3, s2);
        var (m1, m2) = (new Meter { Name = "M1" }, new Meter { Name = "M2" });
        (m1.Parent, m2.Parent) = (m2, m1);
        store.Add(area, s1, s2, s3, m1, m2);

        await app.StartAsync();
        // Re-parenting S3 to the area breaks the site cycle; FindCycles then returns nothing even
        // though M1 and M2 still point at each other.
        s3.Parent = area;
        var none = app.Services.GetRequiredService<IHierarchyDependencyGraph>().FindCycles(store);

        // Exactly one error is expected, naming S2's parent; the meter cycle is not reported.
        Assert.Equal(new[] { "Configuration version validation error: Cycle reported in the dependency graph of the S2 parent" },
            logger.Entries.Where(e => e.Level == LogLevel.Error).Select(e => e.Message));
        Assert.Empty(none);
    }

    /// <summary>
    /// Workspace nodes for an entity get a child for each of its embedded series, including series
    /// inside nested objects and attached properties.
    /// </summary>
    [Fact]
    public async Task H7_workspace_nodes_are_built_from_entities_with_their_time_series()
    {
        await using var app = await StartAsync();
        var (flow, pressure, level) = (Series("Flow"), Series("Pressure"), Series("Level"));
        var site = new Site
        {
            Name = "S1", Flow = Embedded(flow), Remote = new EntityReference<ScalarTimeSeries> { Id = Guid.NewGuid() },
            Pump = new Equipment { Pressure = Embedded(pressure) }, AttachedProperties = [new SiteInfo { Level = Embedded(level) }],
        };

        // Expected children are Flow, Pump and SiteInfo, with nested series placed under the Pump
        // and SiteInfo nodes; CustomizeScalarDataSources then gives every series node a DataScale
        // of 10.
        var node = site.CreateWorkspaceEntityHierarchyNode().AddChildrenTimeSeries(app.Services.GetRequiredService<IEntityStore>()).CustomizeScalarDataSources(app.Services);
        // An area with no series gets no children.
        var plain = new Area().CreateWorkspaceEntityHierarchyNode().AddChildrenTimeSeries(app.Services.GetRequiredService<IEntityStore>());
        var series = node.Children.RecursiveSelect(n => n.Children).OfType<WorkspaceEntityHierarchyNode>().ToList();
        // Identifier tags accumulate across calls, giving a, b, c in call order.
        node.AddIdentifierTags("a", "b");
        node.AddIdentifierTags("c");
        var ids = new List<Guid>();
        // CreateDefaultRootNode makes a root whose Id is Guid.Empty and whose child is the group
        // G.
        var root = HierarchyNodeExtensions.CreateDefaultRootNode([new WorkspaceHierarchyNode(LocalizableString.FromString("G")).AddChildren([node])]);
        // The extractor finds the Pump node by Id; its callback is expected to receive the Pump
        // node's Id followed by the pressure series' Id.
        var extracted = new NodeHierarchyExtractor(node.Children[1].Id, found => ids.AddRange(found)).Filter(HierarchyNodeView.Create(root));

        Assert.Equal(new[] { "Flow", "Pump", "SiteInfo" }, node.Children.Select(c => (string)c.Name));
        Assert.IsType<WorkspaceHierarchyNode>(node.Children[2]);
        Assert.Equal(new[] { flow, pressure, level }, series.Select(n => n.Entity));
        Assert.All(series, n => Assert.Equal((n.Entity.Id, 10d), (((ScalarTimeSeriesDataSource)n.DataSource).TimeSeriesId, ((ScalarTimeSeriesDataSource)n.DataSource).DataScale)));
        Assert.Null(site.CreateWorkspaceEntityHierarchyNode().DataSource);
        Assert.Empty(plain.Children);
        Assert.Equal(new[] { "a", "b", "c" }, node.GetIdentifierTags());
        Assert.Equal(new[] { node.Children[1].Id, pressure.Id }, ids);
        Assert.Equal((Guid.Empty, "G"), (root.Id, (string)root.Children[0].Name));
        Assert.Equal("Pump", (string)extracted.Name);
        // Null entries are skipped, so only one node is created.
        Assert.Equal(new[] { flow }, new EntityBase[] { flow, null }.CreateWorkspaceEntityHierarchyNodes().Select(n => n.Entity));
        Assert.Equal(("WorkspaceHierarchy", "NavigationHierarchy", "UserManagementHierarchy", "ReportView"), ((string)DefaultHierarchyDefinitions.WorkspaceHierarchy, (string)DefaultHierarchyDefinitions.NavigationHierarchy, (string)DefaultHierarchyDefinitions.UserManagementHierarchy, (string)DefaultPlatformViews.ReportView));
    }

    /// <summary>
    /// Templating metadata reads property values from entities and from their attached properties.
    /// </summary>
    [Fact]
    public async Task H8_templating_metadata_is_read_back_from_entities_and_attached_properties()
    {
        await using var app = await StartAsync();
        var info = new SiteInfo { Code = "N-1" };
        var site = new Site { Mnemonic = "s1", Parent = new Area { Name = "North" }, AttachedProperties = [info] };

        var metadata = Assert.Single(app.Services.GetServices<EntityTemplateMetadata>(), m => m.Type == typeof(Site));
        var infoMetadata = Assert.Single(app.Services.GetServices<EntityTemplateMetadata>(), m => m.Type == typeof(SiteInfo));
        var attached = app.Services.GetRequiredService<EntityTemplateAttachedPropertyMetadata>();

        // For the site, "Code" is expected to give its mnemonic and "Area" the parent area's name.
        Assert.Equal(new object[] { "s1", "North" }, new[] { metadata.GetProperty("Code").GetValue(site), metadata.GetProperty("Area").GetValue(site) });
        Assert.Null(metadata.GetProperty("Code").GetValue(new Area()));
        Assert.Null(metadata.GetProperty("code"));
        Assert.Equal(("Info", typeof(SiteInfo)), (attached.PropertyName, attached.OutputType));
        // The attached-property metadata returns the same SiteInfo instance attached to the site,
        // and null for an Area.
        Assert.Same(info, attached.GetValue(site));
        Assert.Equal("N-1", infoMetadata.GetProperty("Code").GetValue(attached.GetValue(site)));
        Assert.Null(attached.GetValue(new Area()));
    }

    [Fact]
    public async Task H9_entities_query_handlers_are_registered_by_query_and_entity_type()
    {
        await using var app = await StartAsync();
        var site = new Site();
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(site, new Area());

        // Sorting by handler type name puts ChildrenQueryHandler first and SitesQueryHandler at
        // index 1.
        var registrations = app.Services.GetServices<EntitiesQueryHandlerRegistration>().OrderBy(r => r.HandlerType.Name).ToList();
        var handler = (SitesQueryHandler)ActivatorUtilities.CreateInstance(app.Services, registrations[1].HandlerType);
        var wrong = await Assert.ThrowsAsync<InvalidOperationException>(() => TestHost.StartAsync(SetupModule.Define(c => c.Features.Entities(o => o.RegisterEntitiesQueryHandler<TextQueryHandler>()))));

        // ChildrenQuery is registered as an open generic query type for Area.
        Assert.Equal(new[] { (typeof(ChildrenQuery<>), typeof(Area), typeof(ChildrenQueryHandler)), (typeof(SitesQuery), typeof(Site), typeof(SitesQueryHandler)) },
            registrations.Select(r => (r.QueryType, r.EntityType, r.HandlerType)));
        // The handler returns only the Site from the store, not the Area.
        Assert.Equal(new[] { site }, await handler.HandleAsync(new SitesQuery()));
        Assert.StartsWith("The query handler TextQueryHandler was not registered", wrong.Message);
    }

    /// <summary>
    /// Registrations made through the configurator reach the service container and the runtime
    /// initialisation context.
    /// </summary>
    [Fact]
    public async Task H10_configurator_registrations_reach_the_services_and_the_runtime()
    {
        await using var app = await StartAsync();
        var context = app.Services.GetRequiredService<RuntimeInitializationContext>();

        Assert.IsType<SiteBehavior>(Assert.Single(app.Services.GetServices<IEntityNodeConverterBehavior>()));
        Assert.IsType<SiteDependencies>(Assert.Single(app.Services.GetServices<IEntityDependenciesProvider>()));
        Assert.IsType<SiteAutoConfigurator>(Assert.Single(app.Services.GetServices<IConfigurationVersionAutoConfigurator>()));
        Assert.IsType<SiteFormBuilder>(Assert.Single(app.Services.GetServices<IFormMetadataBuilder>()));
        Assert.Equal((typeof(Site), typeof(SiteInfo)), Assert.Single(context.AttachedProperties));
        // Two entities are expected to be attached to Site: Zone of type Area with no default
        // quantity, and Level of type ScalarTimeSeries whose default quantity is an enum value.
        Assert.Equal(new[] { ("Zone", typeof(Area), null), ("Level", typeof(ScalarTimeSeries), (Enum)DayOfWeek.Monday) },
            context.AttachedEntities.Where(e => e.EntityType == typeof(Site)).Select(e => (e.Tag.Name, e.AttachedEntityType, e.DefaultQuantity)));
        Assert.Equal(new[] { typeof(Equipment), typeof(Area) }, context.RegisteredObjects);
        Assert.Equal(new[] { typeof(Area) }, context.SingletonEntities);
    }

    /// <summary>
    /// Store helpers return descendants and entities by type, and parent lookups follow either the
    /// object Parent or a reference through a repository.
    /// </summary>
    [Fact]
    public async Task H11_entity_helpers_find_descendants_types_and_parents()
    {
        await using var app = await StartAsync();
        var store = app.Services.GetRequiredService<InMemoryEntityStore>();
        var area = new Area();
        var site = new Site { Parent = area };
        var main = new MainSite { Parent = site };
        var meter = new Meter { ParentReference = new EntityReference<Site> { Id = site.Id } };
        store.Add(area, site, main, meter);
        var repository = new StoreRepository(store);

        // MainSite sits under Site, so both are descendants of the area.
        Assert.Equal(new Site[] { site, main }, store.FindDescendant<Site>(area));
        // Passing false leaves out derived types, so MainSite is missing; true includes it.
        Assert.Equal(new[] { site }, store.Get<Site>(false));
        Assert.Equal(new Site[] { site, main }, store.Get<Site>(true));
        Assert.Same(area, main.FirstParentOfType<Area>());
        // The meter has no object Parent, so without a repository no Area is found; with one, the
        // lookup follows ParentReference to the site and then to its area.
        Assert.Null(meter.FirstParentOfType<Area>());
        Assert.Same(area, meter.FirstParentOfType<Area>(repository));
        Assert.Same(site, meter.GetParent(repository));
        // An entity with no parent gives null.
        Assert.Null(area.GetParent(repository));
        Assert.True(typeof(EntityReference<Site>).IsReference());
        Assert.Equal("ParentReference", Assert.Single(EntityBaseExtensions.GetDataMemberProperties(meter)).Name);
    }

    /// <summary>
    /// Publication configurators are registered, and the entity data source serves entities of a
    /// type, or one entity by id.
    /// </summary>
    [Fact]
    public async Task H13_publication_configurators_are_registered_and_entities_served_by_type_and_id()
    {
        await using var app = await StartAsync();
        var store = app.Services.GetRequiredService<InMemoryEntityStore>();
        var (site, main, area) = (new Site(), new MainSite(), new Area());
        store.Add(site, area, main);
        var source = new PublicationEntityDataSource<Site>(store);

        Assert.IsType<SitesPublication>(Assert.Single(app.Services.GetServices<IPublicationWebServiceConfigurator>()));
        // Derived MainSite is included, and the expected order is site, then main.
        Assert.Equal(new object[] { site, main }, (await source.GetDataAsync(null)).Cast<object>());
        Assert.Same(main, await source.GetDataAsync(null, main.Id.ToString()));
        // An id that belongs to an entity of another type gives null.
        Assert.Null(await source.GetDataAsync(null, area.Id.ToString()));
    }

    /// <summary>
    /// Serves as both the translation context and the icon container, returning itself for the
    /// latter; services are resolved on each access from the test host.
    /// </summary>
    private sealed class TranslationContext(IServiceProvider services) : IHierarchyNodeTranslationContext, IEntitiesIconCssClassContainer
    {
        public IHierarchyService HierarchyService => services.GetRequiredService<IHierarchyService>();

        public IServiceProvider ServiceProvider => services;

        /// <summary>
        /// Translations run in the workspace view of the workspace hierarchy.
        /// </summary>
        public HierarchyViewContext Context { get; } = new(DefaultPlatformViews.WorkspaceView);

        public string HierarchyName => Workspace;

        public IDataSourceProviderManager DataSourceProviderManager => services.GetRequiredService<IDataSourceProviderManager>();

        public IEntitiesIconCssClassContainer EntitiesIconCssClassContainer => this;

        public string GetIconCssClass(EntityBase entity) => "icon-" + entity.GetType().Name;
    }

    /// <summary>
    /// Lets H11 resolve a parent through ParentReference by looking up the Id in the entity store.
    /// </summary>
    private sealed class StoreRepository(IEntityStore store) : IConfigurationRepository
    {
        public EntityBase Get(Guid id) => store.TryGetEntity(id);
    }

    /// <summary>
    /// Minimal started context whose only member is service lookup; the generic GetService returns
    /// null when a type is not registered.
    /// </summary>
    private sealed class StartedContext(IServiceProvider services) : IExecutionApplicationModuleStartedContext
    {
        public T GetService<T>() => services.GetService<T>();
    }
}
