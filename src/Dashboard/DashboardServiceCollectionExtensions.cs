/*
 * Wires dashboard generation into the dependency injection container. Generators are recorded
 * under keys that must be unique ignoring case, and they are exposed as keyed IDashboardGenerator
 * services. Template generation registers one DashboardTemplateResolversRegistration instance, and
 * every later resolver registration looks that instance up in the service collection. So
 * AddDashboardTemplateGenerator has to run before RegisterDataSource or any of the resolver
 * methods, which otherwise throw. The template builder extensions register into the builder's
 * context and return the builder for chaining, and the obsolete context extensions forward to the
 * same registration code.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Dashboard.Generator;
using Lordetro.Em2s.Application.Dashboard.Generator.Template;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.PieChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.XyChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Yaml;
using static FendaVia.Em2s.ValidationHelper;

// ReSharper disable once CheckNamespace
namespace Lordetro.Em2s.Application.Dashboard;

[ExcludeFromCodeCoverage]
public static class DashboardServiceCollectionExtensions
{
    /// <summary>
    /// Shared text for the Obsolete attributes below, pointing callers to the feature options path.
    /// </summary>
    internal const string UseDashboardFeatureOptionsInsteadObsoleteMessage =
        "This method is now accessible through the RuntimeInitializationContext.Features.Dashboard() options.";

    /// <summary>
    /// Registers a generator type under a key and refuses a key already taken by an earlier call;
    /// keys compare ignoring case, so registering "Main" after "main" throws
    /// MultipleRegistrationNotAllowedException naming the first type.
    /// </summary>
    public static IServiceCollection AddDashboardGenerator<TDashboardGenerator>(this IServiceCollection services,
        string generatorKey) where TDashboardGenerator : class, IDashboardGenerator
    {
        IsNotNullOrWhiteSpace(generatorKey, nameof(generatorKey));
        
        // Earlier keys are found by scanning the collection for the registration records this
        // method adds as singleton instances; each match throws here before another record with
        // that key is added.
        DashboardGeneratorRegistration? registration = services
            .Where(s => s.ServiceType == typeof(DashboardGeneratorRegistration))
            .Select(r => r.ImplementationInstance)
            .Cast<DashboardGeneratorRegistration>()
            .SingleOrDefault(r => string.Equals(r.GeneratorKey, generatorKey, StringComparison.OrdinalIgnoreCase));
        if (registration != null)
        {
            throw new MultipleRegistrationNotAllowedException(
                $"The dashboard generator key {generatorKey} is already used for the {registration.ImplementationType.FullName} dashboard type.");
        }
    
        // The record is kept as an instance so later calls can read its key and type straight from
        // the service descriptors.
        services.AddSingleton(new DashboardGeneratorRegistration
        {
            GeneratorKey = generatorKey,
            ImplementationType = typeof(TDashboardGenerator)
        });
        // The concrete type is transient and the keyed factory resolves it, so each keyed lookup
        // returns a new generator, and the concrete type can also be resolved directly.
        services.AddTransient<TDashboardGenerator>();
        // Callers get a generator by its key: GetRequiredKeyedService<IDashboardGenerator>(key).
        services.AddKeyedTransient<IDashboardGenerator>(generatorKey, (provider, _) => provider.GetRequiredService<TDashboardGenerator>());
        return services;
    }

    /// <summary>
    /// Sets up the generation of dashboards from templates: the resolver registrations the modules
    /// add to, the <see cref="DashboardGeneratorFromTemplate"/> under
    /// <see cref="DashboardGeneratorKeys.TemplateGeneratorKey"/>, the YAML template provider with the
    /// template types of this library, and the default resolvers. A second call changes nothing.
    /// </summary>
    public static IServiceCollection AddDashboardTemplateGenerator(this IServiceCollection services)
    {
        ValidationHelper.IsNotNull(services, nameof(services));
        // The registration instance doubles as a marker: once it is present the whole setup is
        // skipped, which also stops the template generator key from being registered twice, since
        // that would throw.
        if (services.Any(d => d.ImplementationInstance is DashboardTemplateResolversRegistration))
        {
            return services;
        }

        // RegisterDashboardTemplateResolver later finds this single instance by scanning for its
        // type, so every resolver registered afterwards goes through it.
        var registration = new DashboardTemplateResolversRegistration();
        services.AddSingleton(registration);
        services.AddDashboardGenerator<DashboardGeneratorFromTemplate>(DashboardGeneratorKeys.TemplateGeneratorKey);
        services.AddSingleton<IDashboardTemplateProviderFactory, DashboardTemplateProviderFactory>();
        services.AddSingleton<IDashboardTemplatedStringResolver, DashboardTemplatedStringResolver>();
        // Adds one transient IYamlSerializerType per template base type, so resolving all of them
        // yields these four plus one per RegisterYamlTemplateType call; each lambda captures its
        // own type, as C# foreach gives each iteration a fresh variable.
        foreach (Type templateBaseType in new[] { typeof(PageTemplateBase), typeof(GridOptionsTemplateBase), typeof(WidgetTemplateBase), typeof(PlotLineBandPositionBase) })
        {
            services.AddTransient<IYamlSerializerType>(_ => new YamlSerializerType(templateBaseType));
        }

        // Each AddSingleton call has its own descriptor, so the container creates a separate
        // GenerationContextResolver per interface rather than one shared object; the ChartResolver
        // and DefaultColorResolver lines below behave the same way.
        services.AddSingleton<IChartGroupsGenerationContextResolver, GenerationContextResolver>();
        services.AddSingleton<IChartSeriesGenerationContextResolver, GenerationContextResolver>();
        services.AddSingleton<IChartPlotBandsGenerationContextResolver, GenerationContextResolver>();
        services.AddSingleton<IChartPlotLinesGenerationContextResolver, GenerationContextResolver>();
        services.AddSingleton<IPieChartSeriesGenerationContextResolver, GenerationContextResolver>();
        services.AddSingleton<IXyChartAxisGenerationContextResolver, GenerationContextResolver>();
        services.AddSingleton<IChartPeriodResolver, ChartResolver>();
        services.AddSingleton<IChartPlotLineResolver, ChartResolver>();
        services.AddSingleton<IChartPlotBandResolver, ChartResolver>();
        services.AddSingleton<IXyChartAxisColorResolver, DefaultColorResolver>();

        // The keyed defaults, found when no resolver is registered under a template's ResolverKey.
        (Type Interface, Type Implementation, string? Key)[] defaults =
        [
            (typeof(IWidgetResolver), typeof(GenerationContextResolver), null),
            (typeof(IWidgetGenerationContextEnricher), typeof(WidgetRowGenerationContextEnricher), null),
            (typeof(IWidgetGenerationContextEnricher), typeof(WidgetColumnGenerationContextEnricher), WidgetColumnGenerationContextEnricher.ResolverKey),
            (typeof(IChartSeriesColorResolver), typeof(DefaultColorResolver), null),
            (typeof(IChartPlotBandColorResolver), typeof(DefaultColorResolver), null),
            (typeof(IChartPlotLineColorResolver), typeof(DefaultColorResolver), null),
            (typeof(IPieChartSeriesColorResolver), typeof(DefaultColorResolver), null)
        ];
        // Defaults go through the registration object with the service collection passed directly;
        // IWidgetGenerationContextEnricher appears twice, once with a null key for the row
        // enricher and once under the column enricher's own ResolverKey.
        foreach (var (resolverInterface, implementation, key) in defaults)
        {
            registration.Register(services, new DashboardTemplateResolversRegistrationOptions(resolverInterface, implementation, key));
        }

        return services;
    }
    
    /// <summary>
    /// Forwards to AddDashboardGenerator on the context's services, so the same key check applies,
    /// and returns the context for chaining.
    /// </summary>
    [Obsolete(UseDashboardFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterDashboardGenerator<TDashboardGenerator>(
        this RuntimeInitializationContext context, string generatorKey)
        where TDashboardGenerator : class, IDashboardGenerator
    {
        AddDashboardGenerator<TDashboardGenerator>(context.Services, generatorKey);
        return context;
    }
    
    /// <summary>
    /// Runs the callback at once on a new builder over this context; the callback is invoked
    /// without a null check, so it must be supplied.
    /// </summary>
    [Obsolete(UseDashboardFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext ConfigureDashboardTemplate(
        this RuntimeInitializationContext context,
        Action<DashboardTemplateOptionsBuilder> options)
    {
        options(new DashboardTemplateOptionsBuilder(context));

        return context;
    }

    /// <summary>
    /// Adds one more serializer type alongside the built-in four; registering the same type twice
    /// yields two entries.
    /// </summary>
    public static DashboardTemplateOptionsBuilder RegisterYamlTemplateType<TTemplateBaseType>(this DashboardTemplateOptionsBuilder builder)
    {
        builder.Context.Services.AddTransient(typeof(IYamlSerializerType),
            _ => new YamlSerializerType(typeof(TTemplateBaseType)));
        return builder;
    }

    /// <summary>
    /// Registers both the YAML type and the data source resolver, keyed by the simple class name of
    /// TDataSource without its namespace (a class named MyDataSource gets the key MyDataSource);
    /// AddDashboardTemplateGenerator must have run first.
    /// </summary>
    public static DashboardTemplateOptionsBuilder RegisterDataSource<TDataSource, TWidgetDataSourceResolver>(
        this DashboardTemplateOptionsBuilder builder)
        where TDataSource : DataSourceReferenceTemplate
        where TWidgetDataSourceResolver : class, IWidgetDataSourceResolver
    {
        builder.RegisterYamlTemplateType<TDataSource>();
        builder.Context.Features
            .Dashboard(options => options.RegisterDashboardTemplateResolver<IWidgetDataSourceResolver, TWidgetDataSourceResolver>(typeof(TDataSource).Name));
        return builder;
    }

    /// <summary>
    /// This and the following resolver methods all route through RegisterDashboardTemplateResolver
    /// under the given key, so each throws InvalidOperationException when the template generator
    /// setup has not been added yet.
    /// </summary>
    public static DashboardTemplateOptionsBuilder RegisterRepeatContextLevelResolver<TRepeatContextLevelResolver>(
        this DashboardTemplateOptionsBuilder builder, string resolverKey)
        where TRepeatContextLevelResolver : class, IRepeatContextLevelResolver
    {
        builder.Context.Features
            .Dashboard(options =>
                options.RegisterDashboardTemplateResolver<IRepeatContextLevelResolver, TRepeatContextLevelResolver>(
                    resolverKey));
        return builder;
    }

    public static DashboardTemplateOptionsBuilder RegisterWidgetTimeSeriesResolver<TWidgetTimeSeriesResolver>(
        this DashboardTemplateOptionsBuilder builder, string resolverKey)
        where TWidgetTimeSeriesResolver : class, IWidgetTimeSeriesResolver
    {
        builder.Context.Features
            .Dashboard(options =>
                options.RegisterDashboardTemplateResolver<IWidgetTimeSeriesResolver, TWidgetTimeSeriesResolver>(
                    resolverKey));
        return builder;
    }

    public static DashboardTemplateOptionsBuilder RegisterChartSeriesColorResolver<TChartSeriesColorResolver>(
        this DashboardTemplateOptionsBuilder builder, string resolverKey)
        where TChartSeriesColorResolver : class, IChartSeriesColorResolver
    {
        builder.Context.Features
            .Dashboard(options =>
                options.RegisterDashboardTemplateResolver<IChartSeriesColorResolver,
                    TChartSeriesColorResolver>(resolverKey));
        return builder;
    }

    public static DashboardTemplateOptionsBuilder RegisterChartPlotBandColorResolver<TChartPlotBandColorResolver>(
        this DashboardTemplateOptionsBuilder builder, string resolverKey)
        where TChartPlotBandColorResolver : class, IChartPlotBandColorResolver
    {
        builder.Context.Features
            .Dashboard(options =>
                options.RegisterDashboardTemplateResolver<IChartPlotBandColorResolver, TChartPlotBandColorResolver>(
                    resolverKey));
        return builder;
    }

    public static DashboardTemplateOptionsBuilder RegisterPieChartSeriesColorResolver<TCustomPieChartSeriesColorResolver>(
        this DashboardTemplateOptionsBuilder builder, string resolverKey)
        where TCustomPieChartSeriesColorResolver : class, IPieChartSeriesColorResolver
    {
        builder.Context.Features
            .Dashboard(options =>
                options.RegisterDashboardTemplateResolver<IPieChartSeriesColorResolver,
                    TCustomPieChartSeriesColorResolver>(resolverKey));
        return builder;
    }

    public static DashboardTemplateOptionsBuilder RegisterDashboardTemplatePhysicalFiles(
        this DashboardTemplateOptionsBuilder builder, params string[] templatesPaths)
    {
        // Each path is registered separately with the same provider types; an empty call registers
        // nothing.
        foreach (var templatePath in templatesPaths)
        {
            builder.Context.RegisterTemplatePhysicalFiles<IDashboardTemplateFileProvider, DefaultDashboardTemplateFileProvider>(templatePath);
        }

        return builder;
    }

    public static DashboardTemplateOptionsBuilder RegisterDashboardTemplateEmbeddedFiles(
        this DashboardTemplateOptionsBuilder builder,
        Assembly assembly, string baseNamespace)
    {
        builder.Context.RegisterTemplateEmbeddedFiles<IDashboardTemplateFileProvider, DefaultDashboardTemplateFileProvider>(assembly, baseNamespace);
        return builder;
    }
    
    public static DashboardTemplateOptionsBuilder RegisterDashboardTemplateEmbeddedFiles<TModule>(
        this DashboardTemplateOptionsBuilder builder,
        string baseNamespace) where TModule : ModuleBase
    {
        // Same as the assembly overload, but passes TModule to the runtime helper in place of an
        // explicit assembly.
        builder.Context.RegisterTemplateEmbeddedFiles<TModule, IDashboardTemplateFileProvider, DefaultDashboardTemplateFileProvider>(baseNamespace);
        return builder;
    }

    /// <summary>
    /// Private carrier type that lets the runtime helpers register files as
    /// IDashboardTemplateFileProvider; FileProvider stays null until it is set through its init
    /// accessor.
    /// </summary>
    private class DefaultDashboardTemplateFileProvider : IDashboardTemplateFileProvider, ITemplateFileProvider
    {
        public IFileProvider FileProvider { get; init; } = null!;
    }
}
