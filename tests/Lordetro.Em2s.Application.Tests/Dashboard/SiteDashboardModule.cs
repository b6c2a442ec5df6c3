using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Dashboard;
using Lordetro.Em2s.Application.Dashboard.Generator;
using Lordetro.Em2s.Application.Dashboard.Generator.Template;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.TimeSeries;
using Microsoft.Extensions.DependencyInjection;

namespace Lordetro.Em2s.Application.Tests.Dashboard;

/// <summary>
/// A module generating the dashboards of a site from the YAML templates under Data/Dashboard.
/// </summary>
public class SiteDashboardModule : ModuleBase
{
    protected override void OnInitialize(RuntimeInitializationContext context)
    {
        context.Services.AddSingleton<Site>();
        context.Features.Dashboard(o => o
            .RegisterDashboardGenerator<EmptyDashboardGenerator>("empty")
            .RegisterDashboardReadOnlyHandler<ReadOnlyHandler>()
            .ConfigureDashboardTemplate(t => t
                .RegisterDashboardTemplateEmbeddedFiles<SiteDashboardModule>("Lordetro.Em2s.Application.Tests.Data.Dashboard")
                .RegisterDataSource<MeterDataSource, MeterResolver>()
                .RegisterDataSource<LevelDataSource, LevelResolver>()
                .RegisterRepeatContextLevelResolver<SiteMetersResolver>("meters")));
    }
}

/// <summary>Registers a generator under a key the other module already uses, in other case.</summary>
public class ClashingDashboardModule : ModuleBase
{
    protected override void OnInitialize(RuntimeInitializationContext context) =>
        context.Features.Dashboard(o => o.RegisterDashboardGenerator<EmptyDashboardGenerator>("EMPTY"));
}

/// <summary>
/// The entity of site A, whose dashboards are generated (a platform quantity, so that the test
/// assembly declares no entity type of its own), and its three meters.
/// </summary>
public class Site
{
    public Site()
    {
        Meters = new[] { "inflow", "outflow", "level" }.Select(name => new ScalarTimeSeries { Name = name, Parent = Flow }).ToList();
    }

    public Quantity Flow { get; } = new() { Name = "Site A", Unit = new Unit { Symbol = "m3/h" } };

    public List<ScalarTimeSeries> Meters { get; }
}

public class MeterDataSource : DataSourceReferenceTemplate
{
    public string Meter { get; set; }
}

public class LevelDataSource : DataSourceReferenceTemplate;

/// <summary>The named meter of the site, or the meter the context repeats over.</summary>
public class MeterResolver(Site site) : IWidgetDataSourceResolver
{
    public WidgetScalarDataSource Resolve(WidgetDataSourceGenerationContextBase context, DataSourceReferenceTemplate template) =>
        ToDataSource(template is MeterDataSource { Meter: not null } meter
            ? site.Meters.FirstOrDefault(m => m.Name == meter.Meter)
            : context.Entity as ScalarTimeSeries);

    internal static WidgetScalarDataSource ToDataSource(ScalarTimeSeries series) =>
        series is null ? null : new WidgetScalarDataSource { DataSource = new ScalarTimeSeriesDataSource(series), TimeSeries = series };
}

public class LevelResolver(Site site) : IWidgetDataSourceResolver
{
    public WidgetScalarDataSource Resolve(WidgetDataSourceGenerationContextBase context, DataSourceReferenceTemplate template) =>
        MeterResolver.ToDataSource(site.Meters.Single(m => m.Name == "level"));
}

public class SiteMetersResolver(Site site) : IRepeatContextLevelResolver
{
    public IEnumerable<EntityBase> Resolve(GenerationContextBase context, RepeatableTemplateBase template) =>
        site.Meters.Where(m => m.Parent == context.Entity);
}

public class EmptyDashboardGenerator : IDashboardGenerator
{
    public Task<AquavizDashboard> GenerateAsync(DashboardGenerationContext context) =>
        Task.FromResult(DashboardBuilder.Dashboard.WithName("empty").Build());
}

/// <summary>The site's dashboards may be edited.</summary>
public class ReadOnlyHandler : IDashboardReadOnlyHandler
{
    public Task<bool?> IsReadOnlyAsync(IAquavizDashboardInfo dashboard, CancellationToken cancellationToken = default) =>
        Task.FromResult<bool?>(false);
}
