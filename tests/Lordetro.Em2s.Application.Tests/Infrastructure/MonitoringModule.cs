/*
 * Test modules and the small types their registrations point to. MonitoringModule turns on
 * infrastructure, message bus and map features through the fluent Features API, and ObservedModule
 * wires traces and metrics to exporters chosen by configuration. MeterState is registered as a
 * singleton and acts as shared state: MeterHealthCheck reads it, while SeedTask and
 * MeterAddedHandler append to Seen. The tests observe these hooks through that one instance. The
 * assembly attribute supplies the required database version that the migration option reads for
 * the "Meters" component.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;
using FendaVia.Em2s;
using FendaVia.Em2s.Data;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.Runtime.Database;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Dashboard.Widgets.Map;
using Lordetro.Em2s.Application.Database;
using Lordetro.Em2s.Application.HealthCheck;
using Lordetro.Em2s.Application.Infrastructure;
using Lordetro.Em2s.Application.Map;
using Lordetro.Em2s.Application.MessageBus;
using Lordetro.Em2s.Application.Modularity;
using Lordetro.Em2s.Application.Observability;
using Lordetro.Em2s.Application.OpenApi;
using Lordetro.Em2s.Application.Web.API;
using Lordetro.Em2s.Application.Web.API.Abstractions.Map;
using Lordetro.Em2s.Bus;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using NetTopologySuite.Geometries;

[assembly: RequiredDatabaseVersion("Meters", "2.3.0")]

namespace Lordetro.Em2s.Application.Tests.Infrastructure;

/// <summary>
/// A module turning on the infrastructure, message bus and map features.
/// </summary>
public class MonitoringModule : ModuleBase
{
    /// <summary>
    /// Registers everything the infrastructure tests resolve or call, and each feature group takes
    /// its own options builder.
    /// </summary>
    protected override void OnInitialize(RuntimeInitializationContext context)
    {
        // One shared instance lets tests see what the health check, startup task and handler did.
        context.Services.AddSingleton<MeterState>();
        context.Features
            .Infrastructure(o => o
                .ConfigureOpenApi(a => a
                    .AddScopedOpenApiDocument<MonitoringModule>("meters", "Meters API")
                    .AddScopedOpenApiPublicDocument<MonitoringModule>("meters-public", "Meters public API"))
                .ConfigureHealthCheck(h => h.AddHealthCheck<MeterHealthCheck>("meters"))
                .RegisterStartupTask<SeedTask>()
                .ConfigureDatabase(d => d
                    .RegisterDatabaseMigration(c => c.AddSingleMigrationScript<MonitoringModule>("Meters", "V2_3_0__meters.sql"))
                    .RegisterPreDatabaseMigrationAction<BackupAction>()
                    .RegisterPostDatabaseMigrationAction<BackupAction>()))
            .MessageBus(o => o
                .RegisterInternalEventHandler<MeterAddedHandler, MeterAdded>()
                .RegisterExternalEventHandler<MeterSyncHandler, MeterSync>())
            .Map(o => o
                .RegisterMapContentProvider<MeterMapProvider, MeterMapSource>()
                .RegisterMapWidgetLayerBuilder<MeterLayerBuilder, MapWidgetMarkerLayerConfiguration>());
#pragma warning disable CS0618 // the obsolete context form is part of the job
        // Registers a third OpenAPI document through the obsolete context form, alongside the two
        // from ConfigureOpenApi.
        context.AddScopedOpenApiDocument<MonitoringModule>("meters-legacy", "Legacy meters API");
#pragma warning restore CS0618
    }

    /// <summary>
    /// Adds the test assembly as an MVC application part, so MetersController and
    /// PublicMetersController are discovered.
    /// </summary>
    protected override void OnConfigureMvc(IMvcBuilder builder) => builder.AddApplicationPart(typeof(MonitoringModule).Assembly);
}

/// <summary>A module sending its traces and metrics to the exporters the configuration chooses.</summary>
public class ObservedModule : ModuleBase
{
    /// <summary>
    /// Static so tests can start activities outside the module; the tracer subscribes to it by its
    /// name.
    /// </summary>
    public static readonly ActivitySource Source = new("Tests.Meters");

    /// <summary>
    /// Shares its name with Source but is a separate instrument source; the meter provider
    /// subscribes to it by name.
    /// </summary>
    public static readonly Meter Meter = new("Tests.Meters");

    /// <summary>
    /// Each exporter is chosen from context.Configuration, so the same module sends to different
    /// backends depending only on settings.
    /// </summary>
    protected override void OnInitialize(RuntimeInitializationContext context) =>
        context.Features.Observability(o => o
            .ConfigureTraces<MeterState>(t => t.AddSource(Source.Name).AddEm2sOpenTelemetryTracesExporter(context.Configuration))
            .ConfigureMetrics(m => m.AddMeter(Meter.Name).AddEm2sOpenTelemetryMetricsExporter(context.Configuration)));
}

/// <summary>
/// Mutable state shared through the container, starting healthy with an empty Seen list.
/// </summary>
public class MeterState
{
    public bool Healthy { get; set; } = true;

    public List<string> Seen { get; } = new();
}

public class MeterHealthCheck(MeterState state) : IHealthCheck
{
    /// <summary>
    /// Reads Healthy anew on each check, so flipping the flag changes the next health result
    /// without a restart.
    /// </summary>
    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default) =>
        Task.FromResult(state.Healthy ? HealthCheckResult.Healthy() : HealthCheckResult.Unhealthy("meters down"));
}

public class SeedTask(MeterState state) : IStartupTask
{
    public Task ExecuteAsync(CancellationToken cancellationToken)
    {
        // The W4 test expects this to be the only entry after startup.
        state.Seen.Add("seeded");
        return Task.CompletedTask;
    }
}

/// <summary>
/// One class that does nothing as both a pre-migration and a post-migration action, so each
/// registration resolves once.
/// </summary>
public class BackupAction : IPreDatabaseMigrationAction, IPostDatabaseMigrationAction
{
    public Task ExecuteAsync(DatabaseMigrationContext context, CancellationToken cancellationToken = default) => Task.CompletedTask;
}

public record MeterAdded(string Name) : IInternalEvent;

public record MeterSync(string Name) : IEvent;

public class MeterAddedHandler(MeterState state) : IInternalEventHandler<MeterAdded>
{
    public Task HandleAsync(MeterAdded @event, CancellationToken cancellationToken)
    {
        state.Seen.Add("added " + @event.Name);
        return Task.CompletedTask;
    }
}

public class MeterSyncHandler : IEventHandler<MeterSync>
{
    public Task HandleAsync(MeterSync @event, CancellationToken cancellationToken) => Task.CompletedTask;
}

/// <summary>
/// Carries no data; its type name serves as the map source id that selects MeterMapProvider.
/// </summary>
public class MeterMapSource : MapContentSourceBase
{
}

public class MeterMapProvider : IMapContentProvider
{
    /// <summary>
    /// Returns fixed content with three layers in the order meters, relief, pipes, ignoring the
    /// query.
    /// </summary>
    public Task<MapContent> GetAsync(MapContentQuery query, CancellationToken cancellationToken = default)
    {
        var markers = new MapMarkerLayer { Id = "meters", EnableClustering = true, ClusteringOptions = new MapClusteringOptions(40) };
        // Location takes latitude then longitude here, unlike the NetTopologySuite coordinates
        // below, which are x = longitude and y = latitude.
        markers.Markers.Add(new EntityMapMarker { Name = "M1", Location = new GeoLocation(new FendaVia.Em2s.Location(45.19, 5.72)) });
        var pipes = new MapGeometryLayer { Id = "pipes" };
        pipes.Geometries.Add(new MapGeometry
        {
            Name = "P1",
            Geometry = new LineString(new[] { new Coordinate(5.7, 45.1), new Coordinate(5.8, 45.2) }),
            VisualOptions = new MapLinearGeometryVisualOptions { LineStyle = LineStyle.Dash, LineWidth = 3 },
        });
        var content = new MapContent();
        content.Layers.Add(markers);
        content.Layers.Add(new MapWmsLayer { Id = "relief", Layer = "relief", Url = "https://wms.example/" });
        content.Layers.Add(pipes);
        return Task.FromResult(content);
    }
}

public class MeterLayerBuilder : IMapWidgetLayerBuilder
{
    public Task<MapLayerBase> BuildAsync(MapContentQueryContext context, MapWidgetLayerConfigurationBase config, CancellationToken cancellationToken = default)
    {
        // The cast relies on this builder being registered for MapWidgetMarkerLayerConfiguration;
        // any other configuration type would throw InvalidCastException here.
        var configuration = (MapWidgetMarkerLayerConfiguration)config;
        // Clustering options are copied from the configuration, so a distance of 20 in the JSON
        // comes back as 20 on the layer.
        var layer = new MapMarkerLayer { Id = configuration.Id, ClusteringOptions = new MapClusteringOptions(configuration.ClusteringOptions) };
        foreach (var value in new[] { 5.0, 10.0 })
        {
            // A missing scale, or a value the scale does not cover, falls back to
            // ColorForNoneOrMissingSample. With a 0 to 10 green scale, 5 is green and 10 falls
            // back.
            layer.Markers.Add(new EntityMapMarker { Name = value.ToString(), Color = configuration.ColorScale?.GetColor(value) ?? configuration.ColorForNoneOrMissingSample });
        }

        return Task.FromResult<MapLayerBase>(layer);
    }
}

public record MeterDto(string Name);

/// <summary>
/// Belongs to the "meters" group, so only the scoped document lists it.
/// </summary>
[ApiController]
[Route("api/meters")]
[ApiExplorerSettings(GroupName = "meters")]
public class MetersController : ControllerBase
{
    [HttpGet]
    public ActionResult<MeterDto> Get() => this.OkTyped(new MeterDto("M1"));
}

/// <summary>
/// Marked as public and grouped under "meters-public", so it appears only in the public document,
/// with its API key header.
/// </summary>
[ApiController]
[PublicApiController]
[Route("api/public/meters")]
[ApiExplorerSettings(GroupName = "meters-public")]
public class PublicMetersController : ControllerBase
{
    [HttpGet]
    public string[] Get() => new[] { "M1" };
}
