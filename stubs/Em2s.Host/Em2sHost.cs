// Stand-in for the platform runtime's host: it sets up the platform services, instantiates the modules
// from their definitions, calls their hooks in order and joins them to ASP.NET Core.
using System.Reflection;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application;
using Lordetro.Em2s.Application.Audit;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.BuildingBlocks;
using Lordetro.Em2s.Application.BuildingBlocks.Json;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Dashboard;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Modularity.Web;
using Lordetro.Em2s.Application.Settings;
using Lordetro.Em2s.Application.TimeSeries;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;
using Lordetro.Em2s.Bus;
using Lordetro.Em2s.Configuration.Services;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace FendaVia.Em2s.Runtime.Hosting;

public static class Em2sHost
{
    /// <summary>Builds the application of the given modules on a new builder.</summary>
    public static WebApplication Build(string[] args, params ModuleDefinition[] modules) =>
        Build(WebApplication.CreateBuilder(args), modules);

    /// <summary>Builds the application of the given modules on the builder given.</summary>
    public static WebApplication Build(WebApplicationBuilder builder, params ModuleDefinition[] modules)
    {
        builder.Configuration.AddEm2sEnvironmentVariablePrefix();
        AddPlatformServices(builder.Services);

        var instances = modules.Select(m => m.Instance ?? m.Instantiate()).Cast<ModuleBase>().ToList();
        var context = new RuntimeInitializationContext(builder.Services, builder.Configuration);
        instances.ForEach(m => m.Initialize(context));
        builder.Services.AddSingleton(context);
        // The scheduler's view of the modules' tasks: their registrations run once, against the
        // entities stored when it is first asked for.
        builder.Services.AddSingleton(sp => RegisterTasks(context, sp));

        var authorization = new InMemoryAuthorizationProvider();
        builder.Services.AddSingleton<IAuthorizationProvider>(authorization);
        builder.Services.AddScoped<IAuthorizationChecker, HostAuthorizationChecker>();
        for (var i = 0; i < instances.Count; i++)
        {
            // Named as the library names a module's permissions, profiles and roles.
            var type = instances[i].GetType();
            instances[i].ConfigureAuthorization(authorization.ForModule(type.GetCustomAttribute<ApplicationModuleAttribute>(false)?.Name ?? type.Name));
        }

        AddObservability(builder.Services, context);
        builder.Services.AddHostedService<StartupTaskRunner>();
        builder.Services.AddSingleton<ScheduledTaskRunner>();
        builder.Services.AddHostedService(sp => sp.GetRequiredService<ScheduledTaskRunner>());
        builder.Services.AddAuthentication(NoSignInAuthenticationHandler.SchemeName)
            .AddScheme<AuthenticationSchemeOptions, NoSignInAuthenticationHandler>(NoSignInAuthenticationHandler.SchemeName, null);
        builder.Services.AddAuthorization();
        builder.Services.AddSingleton<IAuthorizationPolicyProvider, GrantPolicyProvider>();

        builder.Services.AddOptions<Microsoft.AspNetCore.Http.Json.JsonOptions>().Configure<IServiceProvider>((options, services) =>
        {
            options.SerializerOptions.Converters.Add(new LocalizableStringConverter());
            options.SerializerOptions.Converters.Add(new JsonDataSourceConverter(services));
        });
        var mvc = builder.Services.AddControllers(options => options.Filters.Add<LicenseCheckerFilter>());
        instances.ForEach(m => m.ConfigureMvc(mvc));

        var app = builder.Build();
        app.UseOpenApi();
        app.UseRouting();
        app.UseAuthentication();
        app.UseAuthorization();
        // Endpoints come before the modules' pipelines: a UI served at "/" would otherwise take /api.
        app.UseEndpoints(endpoints =>
        {
            instances.ForEach(m => m.MapEndpoints(endpoints));
            endpoints.MapControllers();
            endpoints.MapHealthChecks("/health");
            endpoints.MapPlatformEndpoints();
        });
        instances.ForEach(m => m.PreConfigurePipeline(app));

        app.Lifetime.ApplicationStarted.Register(() =>
        {
            instances.ForEach(m => m.RuntimeStarted(new RuntimeStartedContext(app.Services)));
            ValidateConfigurationVersion(app.Services);
            instances.ForEach(m => m.RuntimeVersionStarted(new RuntimeVersionStartedContext(app.Services)));
            app.Services.GetRequiredService<ScheduledTaskRunner>().Start();
        });
        return app;
    }

    /// <summary>The services the platform sets up before the modules are initialised.</summary>
    private static void AddPlatformServices(IServiceCollection services)
    {
        services.AddHttpContextAccessor();
        services.AddSingleton<ILicenseInfoProvider, RefusingLicenseInfoProvider>();
        services.AddSingleton<IFederatedModulesManifestProvider, InMemoryFederatedModulesManifestProvider>();
        services.AddAuditLog();
        services.AddHealthChecks();
        services.AddSingleton<IInternalEventBus, InMemoryInternalEventBus>();
        services.AddSingleton(UserSettingsCategories.CultureUserSettingsCategories);
        services.AddSingleton<IUserSettingsService, InMemoryUserSettingsService>();

        // Entities, hierarchies and the data sources of their nodes.
        services.AddSingleton<InMemoryEntityStore>();
        services.AddSingleton<IEntityStore>(sp => sp.GetRequiredService<InMemoryEntityStore>());
        services.AddSingleton<InMemoryHierarchyService>();
        services.AddSingleton<IHierarchyService>(sp => sp.GetRequiredService<InMemoryHierarchyService>());
        services.AddDataSourceProviderManager();
        services.AddHierarchyDependencyGraph();
        services.AddSingleton<IConfigurationVersionValidator, HierarchyDependencyGraphValidator>();
        services.AddHierarchyNodeFilters();
        services.AddTransient<DefaultHierarchyNodeTranslator>();
        services.AddSingleton<InMemoryEntitiesIconCssClassContainer>();
        services.AddSingleton<IEntitiesIconCssClassContainer>(sp => sp.GetRequiredService<InMemoryEntitiesIconCssClassContainer>());

        // Time series, their computation and the services reading them.
        services.AddSingleton<ITimeService, SystemTimeService>();
        services.AddSingleton<InMemoryTimeSeriesDependencies>();
        services.AddSingleton<ITimeSeriesDependencies>(sp => sp.GetRequiredService<InMemoryTimeSeriesDependencies>());
        services.AddSingleton<IComputeManager, InMemoryComputeManager>();
        services.AddSingleton<IComputeDispatcherSessionFactory, ComputeDispatcherSessionFactory>();
        services.AddSingleton<IFormattedDataSampleConverter, DefaultFormattedDataSampleConverter>();
        services.AddSingleton<InMemoryDataSamplesCommentManager>();
        services.AddSingleton<IDataSamplesCommentManager>(sp => sp.GetRequiredService<InMemoryDataSamplesCommentManager>());
        services.AddSingleton<ITimeSeriesDataContainerManager, InMemoryTimeSeriesDataContainerManager>();

        // Dashboards generated from the templates the modules register.
        services.AddDashboardTemplateGenerator();
    }

    /// <summary>Starts the traces and metrics providers with the set-ups the modules registered.</summary>
    private static void AddObservability(IServiceCollection services, RuntimeInitializationContext context)
    {
        if (context.TracesConfigurations.Count == 0 && context.MetricsConfigurations.Count == 0)
        {
            return;
        }

        var openTelemetry = services.AddOpenTelemetry();
        if (context.TracesConfigurations.Count > 0)
        {
            openTelemetry.WithTracing(tracing => context.TracesConfigurations.ForEach(configure => configure(tracing)));
        }

        if (context.MetricsConfigurations.Count > 0)
        {
            openTelemetry.WithMetrics(metrics => context.MetricsConfigurations.ForEach(configure => configure(metrics)));
        }
    }

    /// <summary>Runs each registered validator over the entity store and logs the errors they add.</summary>
    private static void ValidateConfigurationVersion(IServiceProvider services)
    {
        using var scope = services.CreateScope();
        var logger = scope.ServiceProvider.GetRequiredService<ILoggerFactory>().CreateLogger(typeof(Em2sHost));
        var context = new LoggingValidationContext(scope.ServiceProvider.GetRequiredService<IEntityStore>(), logger);
        foreach (var validator in scope.ServiceProvider.GetServices<IConfigurationVersionValidator>())
        {
            validator.Validate(context);
        }
    }

    private static TaskRegistrationContext RegisterTasks(RuntimeInitializationContext context, IServiceProvider services)
    {
        var tasks = new TaskRegistrationContext(services.GetRequiredService<IEntityStore>(), services);
        context.TaskRegistrations.ForEach(register => register(tasks));
        return tasks;
    }
}
