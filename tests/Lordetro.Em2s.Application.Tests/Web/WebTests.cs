/*
 * Integration tests that start a test host with a single module and check how it mounts embedded
 * web content. They cover an SPA route with a fallback page, a static-file route without one, and
 * a federated bundle that is both listed by the manifest provider and served over HTTP. A second
 * module points a bundle at a folder that does not exist, so host startup must fail. Each test
 * starts and disposes its own host.
 */
using System.Net;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Modularity.Web;
using Lordetro.Em2s.Application.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Lordetro.Em2s.Application.Tests.Web;

public class UiModule : ModuleBase
{
    protected override void OnPreConfigurePipeline(IApplicationBuilder app)
    {
        // The SPA and the static-file route read the same embedded resource prefix, so the tests
        // below compare fallback behaviour on identical content.
        app.UseEmbeddedSpa<UiModule>("/ui", "Lordetro.Em2s.Application.Tests.Data.ui");
        app.UseEmbeddedStaticFiles<UiModule>("/assets", "Lordetro.Em2s.Application.Tests.Data.ui");
        // The manifest entry read in the bundle test is keyed "tests", matching this route's final
        // segment.
        app.UseEmbeddedFederatedModuleBundle<UiModule>("/plugins/tests", "Lordetro.Em2s.Application.Tests.Data.bundle");
    }
}

public class MissingBundleModule : ModuleBase
{
    protected override void OnPreConfigurePipeline(IApplicationBuilder app) =>
        app.UseFederatedModuleBundle("/plugins/missing", Path.Combine(AppContext.BaseDirectory, "no-such-folder"));
}

public class WebTests
{
    [Fact]
    public async Task W1_spa_fallback_returns_the_default_page_with_its_base_href_rewritten()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<UiModule>());
        var client = app.GetTestClient();

        // This path matches no resource, so the default page must come back instead of a 404.
        var page = await client.GetAsync("/ui/any/route");

        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("<base href=\"/ui/\"", await page.Content.ReadAsStringAsync());
        Assert.Equal("no-cache", page.Headers.CacheControl?.ToString());
    }

    [Fact]
    public async Task W1_static_files_have_no_fallback()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<UiModule>());
        var client = app.GetTestClient();

        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/assets/index.html")).StatusCode);
        // An unknown path under this route gets 404 even though the resources are the same as the
        // SPA's.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/assets/any/route")).StatusCode);
    }

    [Fact]
    public async Task W2_federated_bundle_is_registered_and_its_remote_entry_served()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<UiModule>());

        var bundle = app.Services.GetRequiredService<IFederatedModulesManifestProvider>().Get()["tests"];
        var entry = await app.GetTestClient().GetAsync("/plugins/tests/remoteEntry.js");

        // The manifest reports the entry with a leading "./", while the request above uses the
        // absolute route.
        Assert.Equal("./plugins/tests/remoteEntry.js", bundle.RemoteEntry);
        Assert.Equal("./Module", bundle.Core.ExposedModule);
        Assert.Equal(HttpStatusCode.OK, entry.StatusCode);
        Assert.Equal("no-cache", entry.Headers.CacheControl?.ToString());
    }

    [Fact]
    public async Task W2_a_bundle_without_manifest_fails_with_its_route()
    {
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => TestHost.StartAsync(ModuleDefinition.Create<MissingBundleModule>()));

        Assert.Contains("/plugins/missing", error.Message);
        // The startup error wraps the file error, and its message names the route, which shows
        // which registration failed.
        Assert.IsType<FileNotFoundException>(error.InnerException);
    }
}
