using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Dashboard.Widgets.Map;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// Extensions for configuring the map feature.
/// </summary>
[ExcludeFromCodeCoverage]
public static class MapConfigurationExtensions
{
    /// <summary>
    /// Warning message to refer the user to use the new feature-level configuration.
    /// </summary>
    public const string UseMapFeatureOptionsInsteadObsoleteMessage =
        "This method is now accessible through the RuntimeInitializationContext.Features.Map() options.";

    /// <summary>
    /// Registers a map content provider for the given map content source.
    /// </summary>
    /// <typeparam name="TProvider">The type of map content provider.</typeparam>
    /// <typeparam name="TSource">The type of map content source.</typeparam>
    /// <param name="context">Application context.</param>
    [Obsolete(UseMapFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterMapContentProvider<TProvider, TSource>(
        this RuntimeInitializationContext context)
        where TProvider : class, IMapContentProvider
        where TSource : MapContentSourceBase
    {
        context.Services.RegisterMapContentProvider<TProvider, TSource>();
        return context;
    }

    /// <summary>
    /// Registers a map widget layer builder for the given layer.
    /// </summary>
    /// <typeparam name="TBuilder">The type of map widget layer builder.</typeparam>
    /// <typeparam name="TLayer">The type of map widget layer configuration.</typeparam>
    /// <param name="context">Application context.</param>
    [Obsolete(UseMapFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterMapWidgetLayerBuilder<TBuilder, TLayer>(
        this RuntimeInitializationContext context)
        where TBuilder : class, IMapWidgetLayerBuilder
        where TLayer : MapWidgetLayerConfigurationBase
    {
        context.Services.RegisterMapWidgetLayerBuilder<TBuilder, TLayer>();
        return context;
    }

    /// <summary>
    /// Kept internal so the feature-level options can register providers without going through the
    /// public obsolete method.
    /// </summary>
    [Obsolete(UseMapFeatureOptionsInsteadObsoleteMessage)]
    internal static IServiceCollection RegisterMapContentProvider<TProvider, TSource>(this IServiceCollection services)
        where TProvider : class, IMapContentProvider
        where TSource : MapContentSourceBase
    {
        // The provider is keyed by the source's short type name, so two source classes with the
        // same name in different namespaces clash.
        services.AddSingleton(new MapContentProviderRegistration(typeof(TSource).Name, typeof(TProvider)));
        // Also registered as its own concrete type, so it can be resolved from the registration's
        // Type.
        services.AddTransient(typeof(TProvider));
        return services;
    }

    /// <summary>
    /// Unlike the public overload, TLayer has no constraint here, so any type name can be used as
    /// the key.
    /// </summary>
    [Obsolete(UseMapFeatureOptionsInsteadObsoleteMessage)]
    internal static IServiceCollection RegisterMapWidgetLayerBuilder<TBuilder, TLayer>(
        this IServiceCollection services)
        where TBuilder : class, IMapWidgetLayerBuilder
    {
        // Keyed by the layer type's short name, the same way content providers are.
        services.AddSingleton(new MapWidgetLayerBuilderRegistration(typeof(TLayer).Name, typeof(TBuilder)));
        services.AddTransient(typeof(TBuilder));
        return services;
    }
}
