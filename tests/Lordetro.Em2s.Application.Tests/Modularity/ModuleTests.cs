using System.Net;
using System.Reflection;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Lordetro.Em2s.Application.Tests.Modularity;

public class HookModule : ModuleBase
{
    public List<string> Calls { get; } = new();

    protected override void OnInitialize(RuntimeInitializationContext context) => Calls.Add("init");

    protected override void OnConfigureMvc(IMvcBuilder builder)
    {
        Calls.Add("mvc");
        builder.AddApplicationPart(typeof(HookModule).Assembly);
    }

    protected override void OnMapEndpoints(IEndpointRouteBuilder builder)
    {
        Calls.Add("endpoints");
        builder.MapGet("/api/hook/hello", () => "hello");
    }

    protected override void OnPreConfigurePipeline(IApplicationBuilder applicationBuilder) => Calls.Add("pipeline");

    protected override void OnRuntimeStarted(RuntimeStartedContext context) => Calls.Add("started");
}

[ApiController]
[Route("api/licensed")]
public class LicensedController : ControllerBase
{
    [HttpGet]
    public string Get() => "content";
}

public abstract class SampleObject { }

public class FirstObject : SampleObject { }

public class SecondObject : FirstObject { }

public class SampleEntity : EntityBase { }

public enum SampleFeature { Reports }

public class ModuleTests
{
    [Fact]
    public async Task M1_module_started_by_the_host_runs_its_hooks_and_serves_its_endpoint()
    {
        var definition = ModuleDefinition.Create<HookModule>();
        await using var app = await TestHost.StartAsync(definition);

        var module = (HookModule)definition.Instance;
        Assert.Equal("HookModule", definition.Name);
        Assert.Equal(new[] { "init", "mvc", "endpoints", "pipeline", "started" }, module.Calls);
        Assert.Equal("hello", await app.GetTestClient().GetStringAsync("/api/hook/hello"));
        Assert.Throws<InvalidOperationException>(() => definition.Instantiate());
    }

    [Fact]
    public void M1_module_definition_refuses_a_type_that_is_not_a_module()
    {
        Assert.Throws<InvalidOperationException>(() => new ModuleDefinition("x", typeof(string)).Instantiate());
        Assert.Throws<ArgumentException>(() => new ModuleDefinition(" ", typeof(HookModule)));
    }

    [Fact]
    public void M2_module_helpers_register_objects_and_follow_feature_flags()
    {
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["Features:Reports"] = "true" })
            .Build();
        var context = new RuntimeInitializationContext(new ServiceCollection(), configuration);

        context.RegisterInheritedObjects<SampleObject>();
        var seen = new List<string>();
        context.IfFeatureIsEnabled(SampleFeature.Reports, () => seen.Add("reports"))
            .IfFeatureIsEnabled("Maps", () => seen.Add("maps"), () => seen.Add("no maps"));
        var legacy = new EntityApplicationModuleInitializationContext();
        legacy.RegisterObjectsOfAssemblyOwningType<SampleEntity>();

        Assert.Equal(new[] { typeof(FirstObject), typeof(SecondObject) }, context.RegisteredObjects.OrderBy(t => t.Name));
        Assert.Equal(new[] { "reports", "no maps" }, seen);
        // Every entity type of the test assembly is registered, those of other areas' tests too.
        Assert.Contains(typeof(SampleEntity), legacy.RegisteredObjects);
        Assert.All(legacy.RegisteredObjects, t => Assert.True(typeof(EntityBase).IsAssignableFrom(t) && !t.IsAbstract));
        Assert.False(string.IsNullOrEmpty(ApplicationVersionInfo.FileVersion));
        Assert.DoesNotContain("+", ApplicationVersionInfo.ProductVersionWithoutCommitId);
    }

    [Fact]
    public void M2_environment_variables_with_the_prefix_become_keys()
    {
        Environment.SetEnvironmentVariable("EM2S_Tests__Prefixed", "yes");
        var configuration = new ConfigurationBuilder().AddEm2sEnvironmentVariablePrefix().Build();

        Assert.Equal("yes", configuration["Tests:Prefixed"]);
    }

    [Fact]
    public async Task M3_controllers_answer_402_while_the_licence_is_refused()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<HookModule>());

        var response = await app.GetTestClient().GetAsync("/api/licensed");

        Assert.Equal(HttpStatusCode.PaymentRequired, response.StatusCode);
        Assert.Throws<InvalidOperationException>(AsposeLicense.AsposeLicense.SetAsposeLicense);
    }
}
