using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Web;

namespace Example;

/// <summary>
/// A sample module: one endpoint, one embedded UI under /sample and one federated bundle under /plugins/sample.
/// </summary>
public class SampleModule : ModuleBase
{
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
