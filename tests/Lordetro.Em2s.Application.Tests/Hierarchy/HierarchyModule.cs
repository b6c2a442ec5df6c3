/*
 * Defines entities, hierarchy nodes, a data source, providers, filters, query handlers and marker
 * types, and a module that registers them with the data-source, hierarchy, entity, configurator
 * and publication features. Site references scalar time series directly, through a nested
 * Equipment and through the SiteInfo attached property. SiteNode and MainSiteNode wrap those
 * entities for the hierarchy, and the providers and filters act on them by node type.
 * HierarchyModule wires everything in OnInitialize and adds two node filters once a runtime
 * version has started. SetupModule lets a test supply its own initialization as a delegate.
 */
using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Entities;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.ServiceModel.Publication.Fluent;
using FendaVia.Em2s.TimeSeries;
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
using Lordetro.Em2s.Configuration.Services.ConfigurationTree;
using Microsoft.Extensions.DependencyInjection;

namespace Lordetro.Em2s.Application.Tests.Hierarchy;

public class Area : EntityBase;

public class Site : EntityBase
{
    /// <summary>
    /// DataMember marks the time-series references that Site persists, including the Pressure
    /// reference inside the nested Pump.
    /// </summary>
    [DataMember] public EntityReference<ScalarTimeSeries> Flow { get; set; }

    [DataMember] public EntityReference<ScalarTimeSeries> Remote { get; set; }

    [DataMember] public Equipment Pump { get; set; }
}

/// <summary>
/// Covered by the navigation registration only through registerDerivedTypes: true.
/// </summary>
public class MainSite : Site;

public class Equipment
{
    [DataMember] public EntityReference<ScalarTimeSeries> Pressure { get; set; }
}

public class SiteInfo : AttachedProperty<Site>
{
    /// <summary>
    /// Only Level is a DataMember, and Code is an unmarked plain property.
    /// </summary>
    [DataMember] public EntityReference<ScalarTimeSeries> Level { get; set; }

    public string Code { get; set; }
}

public class SiteNode(Site site) : EntityHierarchyNode(site);

/// <summary>
/// Derives from SiteNode, so handlers registered for SiteNode also receive main-site nodes.
/// </summary>
public class MainSiteNode(MainSite site) : SiteNode(site);

public class SiteDataSource : DataSource
{
    public Guid SiteId { get; set; }
}

public class SiteProvider : DataSourceProvider<SiteNode>
{
    /// <summary>
    /// The data source carries the Id of the wrapped Site entity.
    /// </summary>
    protected override DataSource GetDataSource(SiteNode node) => new SiteDataSource { SiteId = node.Entity.Id };
}

public class ReportProvider : DataSourceProvider<HierarchyNode>
{
    /// <summary>
    /// Any hierarchy node, entity-backed or not, gets a data source carrying the node's own Id.
    /// </summary>
    protected override DataSource GetDataSource(HierarchyNode node) => new SiteDataSource { SiteId = node.Id };
}

public class FallbackProvider : DataSourceProvider<EntityHierarchyNode>, IDefaultHierarchyNodeDataSourceProvider
{
    /// <summary>
    /// Registered as the default provider for entity nodes, yet it returns null for every node.
    /// </summary>
    protected override DataSource GetDataSource(EntityHierarchyNode node) => null;
}

public class EditHandler : ScalarDataSourceDataEditHandler<ScalarTimeSeriesDataSource>
{
    protected override Task<DoubleDataSamplesRange> GetDataAsync(ScalarTimeSeriesDataSource dataSource, IDataSourceContext context, DataSourceIntervalQuery query, CancellationToken cancellationToken = default) => throw new NotSupportedException();

    protected override Task<TimeSeriesBase<double>> GetTimeSeriesAsync(ScalarTimeSeriesDataSource dataSource, CancellationToken cancellationToken = default) => Task.FromResult<TimeSeriesBase<double>>(null);

    /// <summary>
    /// Only a data source with DataScale 1 is editable; the factory registered in OnInitialize
    /// makes sources with DataScale 10, which this check rejects.
    /// </summary>
    protected override Task<bool> IsEditableAsync(ScalarTimeSeriesDataSource dataSource, CancellationToken cancellationToken = default) => Task.FromResult(dataSource.DataScale == 1);
}

public class SiteTranslator : HierarchyNodeTranslator<SiteNode>
{
    /// <summary>
    /// The standard translation of the node, with the "site" tag added.
    /// </summary>
    protected override HierarchyNodeModel OnTranslate(SiteNode node, IHierarchyNodeTranslationContext context) =>
        node.TranslateToModel(context).WithTag("site");
}

public class SiteFilter : HierarchyNodeDataSourceFilter<WorkspaceEntityHierarchyNode, ScalarTimeSeriesDataSource>
{
    protected override void OnEnrichNode(WorkspaceEntityHierarchyNode node, IHierarchyNodeEnrichContext context)
    {
        // Exposes the entity's mnemonic as a node attribute, and allows user reports to be
        // generated but not edited.
        context.Attributes["mnemonic"] = node.Entity.Mnemonic;
        context.Tags.AllowUserReports(canGenerate: true, canEdit: false);
    }

    protected override void OnEnrichDataSource(WorkspaceEntityHierarchyNode node, ScalarTimeSeriesDataSource dataSource, IDataSourceEnrichContext context)
    {
        // Passes each scalar time-series data source's scale on as an attribute and allows its
        // data to be deleted.
        context.Attributes["scale"] = dataSource.DataScale;
        context.Tags.AllowTimeSeriesDataAdministration(canDelete: true);
    }
}

public class GroupFilter : WorkspaceHierarchyNodeFilter
{
    /// <summary>
    /// Nodes reached by this filter get navigation disabled.
    /// </summary>
    protected override void OnEnrichNode(WorkspaceHierarchyNode node, IHierarchyNodeEnrichContext context) => context.Tags.DisableNavigation();
}

public class SiteExtender : IEntityHierarchyNodeExtender;

public class SiteView : IHierarchyView
{
    /// <summary>
    /// Returns the hierarchy unchanged; the attribute below makes it the builder's default view.
    /// </summary>
    public HierarchyNodeView Filter(HierarchyNodeView root) => root;
}

[DefaultHierarchyView(typeof(SiteView))]
public class SiteHierarchyBuilder : INamedHierarchyBuilder;

public class SitesQuery : IEntitiesQuery<Site>;

public class ChildrenQuery<TEntity> : IEntitiesQuery<TEntity>;

public class SitesQueryHandler(IEntityStore store) : EntitiesQueryHandler<SitesQuery, Site>
{
    /// <summary>
    /// Returns every Site in the store, with no filtering.
    /// </summary>
    public override Task<IReadOnlyCollection<Site>> HandleAsync(SitesQuery query, CancellationToken cancellationToken = default) =>
        Task.FromResult<IReadOnlyCollection<Site>>(store.GetAll<Site>().ToList());
}

/// <summary>
/// Handles only the Area form of the generic query, and always answers with an empty list.
/// </summary>
public class ChildrenQueryHandler : EntitiesQueryHandler<ChildrenQuery<Area>, Area>
{
    public override Task<IReadOnlyCollection<Area>> HandleAsync(ChildrenQuery<Area> query, CancellationToken cancellationToken = default) =>
        Task.FromResult<IReadOnlyCollection<Area>>(Array.Empty<Area>());
}

public class SiteBehavior : IEntityNodeConverterBehavior
{
    /// <summary>
    /// Leaves the builder untouched, so conversion proceeds as if no behavior were registered.
    /// </summary>
    public void OnConvertToEntityNode(IEntityBase entity, EntityNodeBuilder entityNodeBuilder)
    {
    }
}

public class SiteDependencies : IEntityDependenciesProvider
{
    /// <summary>
    /// An entity depends only on its parent, and a root depends on nothing.
    /// </summary>
    public IEnumerable<EntityBase> GetDependencies(EntityBase entity) => entity.Parent == null ? [] : [entity.Parent];
}

/// <summary>
/// These types have no body; in the shown code they appear only as type arguments to
/// HierarchyModule's registrations.
/// </summary>
public class SiteAutoConfigurator : IConfigurationVersionAutoConfigurator;

public class SiteFormBuilder : IFormMetadataBuilder;

public class SitesPublication : IPublicationWebServiceConfigurator;

/// <summary>
/// A module turning on the data-source, hierarchy, entity, configurator and publication features.
/// </summary>
public class HierarchyModule : ModuleBase
{
    /// <summary>
    /// The tag under which the Site entity's attached scalar time series is registered.
    /// </summary>
    public static readonly AttachedEntityTag Level = new("Level");

    protected override void OnInitialize(RuntimeInitializationContext context)
    {
        // The registrations chain feature by feature; the configurator block registers
        // SiteAutoConfigurator twice and lists Equipment twice in RegisterObjects.
        context.Features
            .DataSources(o => o
                .AddDataSource<ScalarTimeSeriesDataSource>()
                .AddDataSource<SiteDataSource>()
                .RegisterScalarDataSourceDataEditHandler<ScalarTimeSeriesDataSource, EditHandler>()
                .RegisterWorkspaceDataSourceProvider<SiteNode, SiteProvider>()
                .RegisterReportingDataSourceProvider<HierarchyNode, ReportProvider>()
                .RegisterDataSourceProvider<EntityHierarchyNode, FallbackProvider>(DefaultHierarchyDefinitions.WorkspaceHierarchy, DefaultPlatformViews.ReportView))
            .Hierarchy(o => o
                .RegisterHierarchyNodeTranslator<SiteNode, SiteTranslator>(DefaultHierarchyDefinitions.WorkspaceHierarchy)
                .RegisterWorkspaceHierarchyNodeFilter<SiteFilter>()
                .RegisterEntityHierarchyNodeExtender<Site, SiteExtender>(DefaultHierarchyDefinitions.NavigationHierarchy)
                .RegisterNamedHierarchyBuilder<SiteHierarchyBuilder>()
                .RegisterHierarchyRootEntity<Area>()
                .RegisterHierarchyNavigationEntity<Site>(registerDerivedTypes: true))
            .Entities(o => o
                .ConfigureTemplating<Site>(b => b.WithProperty("Code", s => s.Mnemonic).WithProperty("Area", s => s.Parent?.Name))
                .ConfigureAttachedPropertyTemplating<SiteInfo>("Info", b => b.WithProperty("Code", i => i.Code))
                .RegisterEntitiesQueryHandlerFromAssemblyContainingType<HierarchyModule>())
            .Configurator(o => o
                .RegisterEntityNodeConverterBehavior<SiteBehavior>()
                .RegisterEntityDependenciesProvider<SiteDependencies>()
                .RegisterAttachedProperty<Site, SiteInfo>()
                .RegisterAutoConfigurator<SiteAutoConfigurator>()
                .RegisterAutoConfigurator<SiteAutoConfigurator>()
                .RegisterAttachedEntity<Site, Area>(new AttachedEntityTag("Zone"))
                .RegisterAttachedScalarTimeSeries<Site>(Level, DayOfWeek.Monday)
                .RegisterConfigurationVersionValidator<HierarchyDependencyGraphValidator>()
                .RegisterConfiguratorFormMetadataBuilder<SiteFormBuilder>()
                .RegisterObjects([typeof(Equipment), typeof(Equipment)])
                .RegisterSingletonEntity<Area>())
            .Publication(o => o.AddPublicationServiceConfigurator<SitesPublication>());
        // Every ScalarDataSource built by this factory has DataScale 10.
        context.Services.AddSingleton<Func<ScalarTimeSeries, ScalarDataSource>>(ts => new ScalarTimeSeriesDataSource(ts) { DataScale = 10 });
    }

    protected override void OnRuntimeVersionStarted(RuntimeVersionStartedContext context)
    {
        // These filters are registered for the workspace hierarchy only once a runtime version has
        // started; SiteFilter is also registered in OnInitialize.
        context.RegisterHierarchyNodeFilter<GroupFilter>(DefaultHierarchyDefinitions.WorkspaceHierarchy);
        context.RegisterHierarchyNodeFilter<SiteFilter>(DefaultHierarchyDefinitions.WorkspaceHierarchy);
    }
}

/// <summary>A module whose initialisation is given by the test.</summary>
public class SetupModule(Action<RuntimeInitializationContext> initialize) : ModuleBase
{
    /// <summary>
    /// Wraps the delegate in a module definition named "setup".
    /// </summary>
    public static ModuleDefinition Define(Action<RuntimeInitializationContext> initialize) => new("setup", new SetupModule(initialize));

    /// <summary>
    /// The test's delegate does all of the initialization, with nothing added before or after it.
    /// </summary>
    protected override void OnInitialize(RuntimeInitializationContext context) => initialize(context);
}
