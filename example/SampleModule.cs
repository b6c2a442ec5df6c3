using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Infrastructure;
using Lordetro.Em2s.Application.OpenApi;
using Lordetro.Em2s.Application.Web;

namespace Example;

/// <summary>
/// A sample module: one endpoint, one embedded UI under /sample, one federated bundle under /plugins/sample,
/// and the OpenAPI documents of its controllers.
/// </summary>
public class SampleModule : ModuleBase
{
    protected override void OnInitialize(RuntimeInitializationContext context)
    {
        context.Features.Infrastructure(o => o.ConfigureOpenApi(a => a
            .AddScopedOpenApiDocument<SampleModule>("sample", "Sample API")
            .AddScopedOpenApiPublicDocument<SampleModule>("sample-public", "Sample public API")));
    }

    protected override void OnMapEndpoints(IEndpointRouteBuilder builder)
    {
        builder.MapGet("/api/sample/hello", () => new { message = "Hello from the sample module" });
    }

    protected override void OnPreConfigurePipeline(IApplicationBuilder applicationBuilder)
    {
        applicationBuilder.UseEmbeddedSpa<SampleModule>("/sample", "Example.ui");
        applicationBuilder.UseEmbeddedFederatedModuleBundle<SampleModule>("/plugins/sample", "Example.bundle");
    }
}
