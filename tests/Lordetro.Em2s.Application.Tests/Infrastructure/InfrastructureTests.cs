/*
 * Integration tests that start MonitoringModule or ObservedModule on a test server and check what
 * the host builds from their registrations. The registrations cover OpenAPI documents, health
 * checks, startup tasks, database migration options, map content providers, map widget layer
 * builders, OpenTelemetry exporters and event handlers. Most tests start a fresh host through
 * TestHost.StartAsync and read results through its HTTP client or its service provider. The
 * exporter test also runs a small local HTTP collector and inspects what it receives. The shared
 * MapJson options are used wherever map types are written or read directly, so camelCase names and
 * in-place collection filling match between the two directions.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using FendaVia.Em2s.Runtime.Database;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets.Map;
using Lordetro.Em2s.Application.Map;
using Lordetro.Em2s.Application.Observability;
using Lordetro.Em2s.Application.Web.API.Abstractions.Map;
using Lordetro.Em2s.Bus;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using NetTopologySuite.Geometries;
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;
using OpenTelemetry.Trace;
using Xunit;

namespace Lordetro.Em2s.Application.Tests.Infrastructure;

public class InfrastructureTests
{
    /// <summary>
    /// Populate makes the deserializer fill collections that the map types create themselves, such
    /// as Layers, Markers and Geometries, instead of replacing them. Without it, read-back content
    /// could come out with empty layers.
    /// </summary>
    private static readonly JsonSerializerOptions MapJson = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
    };

    [Fact]
    public async Task W3_scoped_and_public_documents_are_served()
    {
        // The scoped and public documents come from the fluent ConfigureOpenApi calls in
        // MonitoringModule, and meters-legacy comes from its obsolete context call.
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MonitoringModule>());
        var client = app.GetTestClient();

        var scoped = await client.GetStringAsync("/swagger/meters/swagger.json");
        var publicDocument = await client.GetStringAsync("/swagger/meters-public/swagger.json");
        var legacy = await client.GetAsync("/swagger/meters-legacy/swagger.json");

        Assert.Contains("\"title\": \"Meters API\"", scoped);
        Assert.Contains("/api/meters", scoped);
        // Each document keeps only its own ApiExplorer group, so the scoped document must not list
        // the public controller's route.
        Assert.DoesNotContain("/api/public/meters", scoped);
        Assert.Contains("/api/public/meters", publicDocument);
        // The public document is expected to describe the X-Api-Key header, which the scoped one
        // is not checked for.
        Assert.Contains("X-Api-Key", publicDocument);
        // The quotes make the match exact, so "/api/public/meters" does not satisfy it as a
        // substring.
        Assert.DoesNotContain("\"/api/meters\"", publicDocument);
        Assert.Equal(HttpStatusCode.OK, legacy.StatusCode);
    }

    [Fact]
    public async Task W4_health_checks_answer_and_startup_tasks_run()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MonitoringModule>());
        var client = app.GetTestClient();
        var state = app.Services.GetRequiredService<MeterState>();

        var healthy = await client.GetAsync("/health");
        // MeterHealthCheck reads MeterState.Healthy on every call, so changing the singleton here
        // alters the very next /health answer.
        state.Healthy = false;
        var unhealthy = await client.GetAsync("/health");

        Assert.Equal((HttpStatusCode.OK, "Healthy"), (healthy.StatusCode, await healthy.Content.ReadAsStringAsync()));
        Assert.Equal(HttpStatusCode.ServiceUnavailable, unhealthy.StatusCode);
        // Exactly one "seeded" entry shows that SeedTask ran once during startup and nothing else
        // wrote to Seen before this point.
        Assert.Equal(new[] { "seeded" }, state.Seen);
        Assert.Equal(new MeterDto("M1"), new MetersController().Get().Value);
    }

    [Fact]
    public async Task H12_database_migration_options_read_the_required_version()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MonitoringModule>());

        var option = Assert.Single(app.Services.GetRequiredService<IOptions<DatabaseMigrationOptionCollection>>().Value);
        // The stored version 2.2 is below the required 2.3.0 taken from the assembly attribute, so
        // the context is expected to report itself out of date.
        var context = new DatabaseMigrationContext(new[] { new ComponentDatabaseVersion("Meters", new Version(2, 2), option.RequiredVersion) });

        // The required version comes from the RequiredDatabaseVersion("Meters", "2.3.0") attribute
        // and the connection string name from a default, neither of which is passed to
        // AddSingleMigrationScript.
        Assert.Equal(("Meters", "V2_3_0__meters.sql", "DefaultEm2sRepository", new Version(2, 3, 0)), (option.ComponentName, option.MigrationScriptName, option.ConnectionStringName, option.RequiredVersion));
        // BackupAction is registered once as a pre-action and once as a post-action, so each
        // interface resolves exactly one service.
        Assert.Single(app.Services.GetServices<IPreDatabaseMigrationAction>());
        Assert.Single(app.Services.GetServices<IPostDatabaseMigrationAction>());
        Assert.False(context.IsUpToDate);
        // With 2.4 stored against a required 2.3.0, the component counts as up to date.
        Assert.True(new ComponentDatabaseVersion("Meters", new Version(2, 4), option.RequiredVersion).IsUpToDate);
        Assert.Null(context.GetComponentDatabaseVersion("Other"));
        // A script name ending in .txt is rejected with ArgumentException, even though the
        // component name "Meters" is valid.
        Assert.Throws<ArgumentException>(() => DatabaseMigrationOption.Create<MonitoringModule>("Meters", "V2_3_0__meters.txt"));
        // "Unknown" has no RequiredDatabaseVersion attribute in this assembly, and the test
        // expects InvalidOperationException for it.
        Assert.Throws<InvalidOperationException>(() => DatabaseMigrationOption.Create<MonitoringModule>("Unknown", "V1__x.sql"));
    }

    [Fact]
    public async Task O1_map_content_from_a_registered_provider_is_written_and_read_as_json()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MonitoringModule>());
        var registration = Assert.Single(app.Services.GetServices<MapContentProviderRegistration>());
        // The registration holds only the provider's type, so the instance is resolved from the
        // container by that type.
        var provider = (IMapContentProvider)app.Services.GetRequiredService(registration.MapContentProviderType);

        var content = await provider.GetAsync(new MapContentQuery { Source = new MeterMapSource(), Context = new MapContentQueryContext() });
        var json = JsonSerializer.Serialize(content, MapJson);
        var read = JsonSerializer.Deserialize<MapContent>(json, MapJson);

        Assert.Equal(nameof(MeterMapSource), registration.MapSourceId);
        // The GeoJSON form writes each point as [x, y], that is longitude then latitude, in the
        // order the NetTopologySuite coordinates were built.
        Assert.Contains("\"type\":\"LineString\",\"coordinates\":[[5.7,45.1],[5.8,45.2]]", json);
        var markers = Assert.IsType<MapMarkerLayer>(read.Layers.ElementAt(0));
        var marker = Assert.IsType<EntityMapMarker>(Assert.Single(markers.Markers));
        // The marker was built from Location(45.19, 5.72), so latitude and longitude must come
        // back in that order, and 40 is the clustering distance the provider set.
        Assert.Equal((45.19, 5.72, 40), (marker.Location.Latitude, marker.Location.Longitude, markers.ClusteringOptions.Distance));
        Assert.Equal("https://wms.example/", Assert.IsType<MapWmsLayer>(read.Layers.ElementAt(1)).Url);
        var geometry = Assert.Single(Assert.IsType<MapGeometryLayer>(read.Layers.ElementAt(2)).Geometries);
        // Reading the end point back proves the LineString survives the round trip as a typed
        // geometry rather than raw JSON.
        Assert.Equal(new Coordinate(5.8, 45.2), Assert.IsType<LineString>(geometry.Geometry).EndPoint.Coordinate);
        Assert.Equal(LineStyle.Dash, Assert.IsType<MapLinearGeometryVisualOptions>(geometry.VisualOptions).LineStyle);
    }

    [Fact]
    public async Task O1_widget_layers_are_built_by_their_registered_builder_with_the_color_scale()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MonitoringModule>());
        const string json = "{\"type\":\"MapWidgetMarkerLayerConfiguration\",\"id\":\"m\",\"entityType\":\"Meter\",\"colorForNoneOrMissingSample\":\"grey\","
                            + "\"clusteringOptions\":{\"distance\":20},\"colorScale\":{\"values\":[{\"from\":0,\"to\":10,\"color\":\"green\"}]}}";
        // The "type" property selects MapWidgetMarkerLayerConfiguration as the concrete type
        // behind the base class.
        var configuration = JsonSerializer.Deserialize<MapWidgetLayerConfigurationBase>(json, MapJson);
        // The builder is matched by LayerTypeId against the configuration's Type, which is how one
        // registration among several would be chosen.
        var registration = Assert.Single(app.Services.GetServices<MapWidgetLayerBuilderRegistration>(), r => r.LayerTypeId == configuration.Type);

        var layer = (MapMarkerLayer)await ((IMapWidgetLayerBuilder)app.Services.GetRequiredService(registration.Builder)).BuildAsync(new MapContentQueryContext(), configuration);

        // MeterLayerBuilder colours samples 5 and 10 against a scale from 0 to 10. The value 5
        // gets green, while 10 gets no colour from the scale and falls back to grey.
        Assert.Equal(new[] { "green", "grey" }, layer.Markers.Select(m => m.Color));
        Assert.Equal(20, layer.ClusteringOptions.Distance);
        // An empty scale yields null for any value, which is what lets the builder fall back to
        // the configured colour.
        Assert.Null(new ColorScale().GetColor(1));
        // MeterLayerBuilder does not implement IMapContentProvider, so using it as a provider type
        // is rejected when the registration is built.
        Assert.Throws<ArgumentException>(() => new MapContentProviderRegistration("x", typeof(MeterLayerBuilder)));
    }

    [Fact]
    public async Task O1_the_host_serves_map_content_and_widget_layers_from_the_registered_provider_and_builder()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MonitoringModule>());
        var client = app.GetTestClient();
        const string markers = "{\"type\":\"MapWidgetMarkerLayerConfiguration\",\"id\":\"m\",\"entityType\":\"Meter\",\"colorForNoneOrMissingSample\":\"grey\","
                               + "\"clusteringOptions\":{\"distance\":20},\"colorScale\":{\"values\":[{\"from\":0,\"to\":10,\"color\":\"green\"}]}}";
        const string wms = "{\"type\":\"MapWidgetWmsLayerConfiguration\",\"id\":\"w\"}";
        // The body is sent as UTF-8 JSON so the endpoints bind it as a request model.
        Task<HttpResponseMessage> PostAsync(string path, string json) => client.PostAsync(path, new StringContent(json, System.Text.Encoding.UTF8, "application/json"));

        // The source "type" MeterMapSource matches the registration's MapSourceId, which is how
        // the endpoint finds MeterMapProvider.
        var content = await (await PostAsync("/em2s/map/content", "{\"context\":{},\"source\":{\"type\":\"MeterMapSource\"}}")).Content.ReadFromJsonAsync<JsonElement>();
        var layer = await (await PostAsync("/em2s/map/layers", $"{{\"context\":{{}},\"configuration\":{markers}}}")).Content.ReadFromJsonAsync<JsonElement>();
        // No builder is registered for the WMS layer configuration, so the layers endpoint is
        // expected to answer 404 rather than fail.
        var unknown = await PostAsync("/em2s/map/layers", $"{{\"context\":{{}},\"configuration\":{wms}}}");

        // Layer order follows the order in which MeterMapProvider adds its layers.
        Assert.Equal(new[] { "meters", "relief", "pipes" }, content.GetProperty("layers").EnumerateArray().Select(l => l.GetProperty("id").GetString()));
        Assert.Equal(new[] { "green", "grey" }, layer.GetProperty("markers").EnumerateArray().Select(m => m.GetProperty("color").GetString()));
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
    }

    [Fact]
    public async Task O2_exporters_are_chosen_from_configuration_for_traces_and_for_metrics()
    {
        var received = new ConcurrentQueue<(string Path, string ContentType, string Body)>();
        // The collector records the path, content type and body of every POST, so the test can see
        // where each signal was sent.
        await using var collector = await StartCollectorAsync(received);
        // The collector listens on port 0, so its real address is only known after start and is
        // read from Urls.
        var url = collector.Urls.First();
        var settings = new Dictionary<string, string>
        {
            ["Observability:Exporter:Traces"] = "Seq",
            ["Observability:Seq:TracesEndpoint"] = url + "/ingest/otlp/v1/traces",
            ["Observability:Exporter:Metrics"] = "OpenTelemetry",
            ["Observability:OpenTelemetry:Default:Endpoint"] = url + "/default",
            ["Observability:OpenTelemetry:Metrics:Endpoint"] = url + "/v1/metrics",
            ["Observability:OpenTelemetry:Metrics:Protocol"] = "HttpProtobuf",
        };
        await using var app = await TestHost.StartAsync(settings, ModuleDefinition.Create<ObservedModule>());

        // The activity must be stopped before it is exported, and the counter must be incremented
        // before it has anything to report.
        ObservedModule.Source.StartActivity("read meter")!.Stop();
        ObservedModule.Meter.CreateCounter<int>("reads").Add(1);
        // ForceFlush waits up to ten seconds and returns false if the export did not finish, which
        // would fail the test before the queue is checked.
        Assert.True(app.Services.GetRequiredService<TracerProvider>().ForceFlush(10000));
        Assert.True(app.Services.GetRequiredService<MeterProvider>().ForceFlush(10000));

        // The Seq traces exporter is also expected to send protobuf, and the span name appears as
        // plain bytes inside the body.
        Assert.Contains(received, r => r is ("/ingest/otlp/v1/traces", "application/x-protobuf", _) && r.Body.Contains("read meter"));
        Assert.Contains(received, r => r is ("/v1/metrics", "application/x-protobuf", _) && r.Body.Contains("reads"));
    }

    [Fact]
    public void O2_options_fill_endpoints_and_protocols_from_otel_keys_only_where_not_configured()
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Observability:Exporter:Traces"] = "OpenTelemetry",
            ["Observability:Exporter:Metrics"] = "OpenTelemetry",
            ["Observability:OpenTelemetry:Metrics:Protocol"] = "Grpc",
            ["OTEL_EXPORTER_OTLP_ENDPOINT"] = "http://collector:4317",
            ["OTEL_EXPORTER_OTLP_TRACES_PROTOCOL"] = "http/protobuf",
            ["OTEL_EXPORTER_OTLP_METRICS_PROTOCOL"] = "http/protobuf",
            ["OTEL_EXPORTER_OTLP_TRACES_ENDPOINT"] = "http://traces:4318/v1/traces",
        }).Build();
        var options = ObservabilityOptions.GetObservabilityOptions(configuration);
        // Empty exporter options are filled only by the Setup calls below, so their results show
        // exactly what the configuration supplied.
        var traces = new OtlpExporterOptions();
        var metrics = new OtlpExporterOptions();

        options.SetupTracesExporter(traces);
        options.SetupMetricsExporter(metrics);

        // Traces take both endpoint and protocol from the OTEL traces keys, because no
        // Observability traces values are set.
        Assert.Equal(("http://traces:4318/v1/traces", OtlpExportProtocol.HttpProtobuf), (traces.Endpoint.ToString(), traces.Protocol));
        // Metrics keep the configured Grpc protocol over the OTEL http/protobuf value, and take
        // the general OTEL endpoint, which Uri prints with a trailing slash.
        Assert.Equal(("http://collector:4317/", OtlpExportProtocol.Grpc), (metrics.Endpoint.ToString(), metrics.Protocol));

        // With no general endpoint, each signal's own endpoint is taken.
        var own = ObservabilityOptions.GetObservabilityOptions(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Observability:Exporter:Traces"] = "OpenTelemetry",
            ["Observability:Exporter:Metrics"] = "OpenTelemetry",
            ["Observability:OpenTelemetry:Traces:Endpoint"] = "http://traces:4317/",
            ["Observability:OpenTelemetry:Metrics:Endpoint"] = "http://metrics:4317/",
        }).Build());
        // The same traces and metrics objects are reused, so these calls overwrite the endpoints
        // set in the first case.
        own.SetupTracesExporter(traces);
        own.SetupMetricsExporter(metrics);
        Assert.Equal(("http://traces:4317/", "http://metrics:4317/"), (traces.Endpoint.ToString(), metrics.Endpoint.ToString()));
        // An unknown protocol name such as "xml" fails while the options are being read, before
        // any exporter is set up.
        Assert.Throws<ArgumentException>(() => ObservabilityOptions.GetObservabilityOptions(
            new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["OTEL_EXPORTER_OTLP_PROTOCOL"] = "xml" }).Build()));
    }

    [Fact]
    public async Task O3_event_handlers_are_registered_and_resolved()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MonitoringModule>());

        // PublishAndWaitAsync returns only after handling, so Seen can be checked right away
        // without polling.
        await app.Services.GetRequiredService<IInternalEventBus>().PublishAndWaitAsync(new MeterAdded("M2"));

        Assert.Contains("added M2", app.Services.GetRequiredService<MeterState>().Seen);
        // The external handler is registered under IEventHandler<MeterSync> and must resolve to
        // the concrete MeterSyncHandler.
        Assert.IsType<MeterSyncHandler>(Assert.Single(app.Services.GetServices<IEventHandler<MeterSync>>()));
    }

    /// <summary>
    /// A minimal HTTP server that stands in for a trace and metric receiver and records every POST
    /// to any path.
    /// </summary>
    private static async Task<WebApplication> StartCollectorAsync(ConcurrentQueue<(string, string, string)> received)
    {
        var builder = WebApplication.CreateSlimBuilder();
        // Port 0 lets the operating system pick a free port, so parallel runs do not collide.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        var collector = builder.Build();
        collector.MapPost("/{**path}", async (HttpRequest request) =>
        {
            // Latin1 maps each byte to exactly one character, so protobuf bodies survive as text
            // and ASCII names in them can be found with Contains.
            using var body = new StreamReader(request.Body, System.Text.Encoding.Latin1);
            received.Enqueue((request.Path.Value, request.ContentType, await body.ReadToEndAsync()));
            return Results.Ok();
        });
        await collector.StartAsync();
        return collector;
    }
}
