/*
 * Feature-option extensions that register dashboard services into the runtime context's service
 * collection. Each call to Dashboard builds a fresh, stateless options wrapper over the same
 * context, so all state lives in the services, and a null callback does nothing.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Dashboard.Generator;
using Lordetro.Em2s.Application.Dashboard.Generator.Template;

namespace Lordetro.Em2s.Application.Dashboard;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sFeatures Dashboard(this Em2sFeatures features, Action<DashboardFeatureOptions>? configure)
    {
        var actualFeature = new DashboardFeatureOptions(features.Context);
        configure?.Invoke(actualFeature);
        return features;
    }

    public static DashboardFeatureOptions RegisterDashboardReadOnlyHandler<TReadOnlyHandler>(
        this DashboardFeatureOptions options)
        where TReadOnlyHandler : class, IDashboardReadOnlyHandler
    {
        // Scoped, and each call adds another registration; resolving a single
        // IDashboardReadOnlyHandler gives the last one added, as the container does for repeated
        // registrations.
        options.Context.Services.AddScoped<IDashboardReadOnlyHandler, TReadOnlyHandler>();
        return options;
    }
    
    public static DashboardFeatureOptions ConfigureDashboardTemplate(
        this DashboardFeatureOptions options,
        Action<DashboardTemplateOptionsBuilder>? configure)
    {
        var actualDashboardTemplateOption = new DashboardTemplateOptionsBuilder(options.Context);
        configure?.Invoke(actualDashboardTemplateOption);
        return options;
    }

    public static DashboardFeatureOptions RegisterDashboardGenerator<TDashboardGenerator>(this DashboardFeatureOptions options, string generatorKey)
        where TDashboardGenerator : class, IDashboardGenerator
    {
        // Delegates to AddDashboardGenerator, so a key reused, ignoring case, throws.
        options.Context.Services.AddDashboardGenerator<TDashboardGenerator>(generatorKey);
        return options;
    }
    
    public static DashboardFeatureOptions RegisterDashboardTemplateResolver<TIDashboardResolver, TDashboardResolverImplementation>(this DashboardFeatureOptions options,
        string? resolverKey = null)
    {
        // Finds the registration instance that AddDashboardTemplateGenerator adds; without that
        // earlier call this throws, so template setup must come first. A null resolverKey
        // registers the unkeyed default for the interface.
        var serviceDescriptor = options.Context.Services.FirstOrDefault(a => a.ImplementationInstance is DashboardTemplateResolversRegistration)
                                     ?? throw new InvalidOperationException("The Dashboard template resolvers registration service was not set up.");
        var registration = (serviceDescriptor.ImplementationInstance as DashboardTemplateResolversRegistration);
        var actualResolverOptions =
            new DashboardTemplateResolversRegistrationOptions(typeof(TIDashboardResolver),
                typeof(TDashboardResolverImplementation), resolverKey);
        registration?.Register(options.Context, actualResolverOptions);
        return options;
    }
}
