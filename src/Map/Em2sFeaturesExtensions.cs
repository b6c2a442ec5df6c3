using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Map;

using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;
using Dashboard.Widgets.Map;
using Web.API.Abstractions.Map;

/// <summary>
///     Provides extension methods for enabling EM2S Map features.
///     </summary>
[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    ///     Enables the EM2S Map feature and allows configuration of the Map options.
    ///     </summary>
    /// <param name="features">
    ///     The <see cref="Em2sFeatures"/> instance to which the map feature will be added.
    /// </param>
    /// <param name="configure">
    ///     An optional action to configure the <see cref="Em2sMapFeatureOptions"/>.
    /// </param>
    /// <returns>
    ///     The updated <see cref="Em2sFeatures"/> instance, allowing for method chaining.
    /// </returns>
    public static Em2sFeatures Map(this Em2sFeatures features, Action<Em2sMapFeatureOptions>? configure)
    {
        // Registrations made in configure go straight into the runtime context's services; the
        // options object is not kept.
        var mapOptions = new Em2sMapFeatureOptions(features.Context);

        // A null configure is allowed and registers nothing here.
        configure?.Invoke(mapOptions);

        return features;
    }

    /// <summary>
    ///     Registers a specific map content provider of type <typeparamref name="TProvider"/> for the given source type <typeparamref name="TSource"/>
    ///     in the EM2S Map feature options.
    ///     </summary>
    /// <typeparam name="TProvider">The type of the map content provider to register.</typeparam>
    /// <typeparam name="TSource">The type of the source that the provider will process.</typeparam>
    /// <param name="options">
    ///     The <see cref="Em2sMapFeatureOptions"/> instance where the map content provider will be registered.
    ///     </param>
    /// <returns>
    ///     The updated <see cref="Em2sMapFeatureOptions"/> instance, allowing for method chaining.
    /// </returns>
    public static Em2sMapFeatureOptions RegisterMapContentProvider<TProvider, TSource>(this Em2sMapFeatureOptions options)
        where TProvider : class, IMapContentProvider
        where TSource : MapContentSourceBase
    {
        // Delegates to the internal method so that both the provider registration and the
        // transient provider service are added in one step.
        options.RegisterMapContentProviderServices<TProvider, TSource>();

        return options;
    }

    /// <summary>
    ///     Registers a specific map widget layer builder for the given layer type
    ///     in the EM2S Map feature options.
    ///     </summary>
    /// <typeparam name="TBuilder">The type of the map widget layer builder to register.</typeparam>
    /// <typeparam name="TLayer">The type of the layer that the builder will process.</typeparam>
    /// <param name="options">
    ///     The <see cref="Em2sMapFeatureOptions"/> instance where the map widget layer builder will be registered.
    ///     </param>
    /// <returns>
    ///     The updated <see cref="Em2sMapFeatureOptions"/> instance, allowing for method chaining.
    /// </returns>
    public static Em2sMapFeatureOptions RegisterMapWidgetLayerBuilder<TBuilder, TLayer>(this Em2sMapFeatureOptions options)
        where TBuilder : class, IMapWidgetLayerBuilder
        where TLayer : MapWidgetLayerConfigurationBase
    {
        // Delegates to the internal method, which adds both the type-name mapping and the
        // transient builder service.
        options.RegisterMapWidgetLayerBuilderServices<TBuilder, TLayer>();

        return options;
    }

    /// <summary>
    /// TLayer has no constraint here, unlike the public method, so internal callers can map any
    /// type name to a builder.
    /// </summary>
    internal static Em2sMapFeatureOptions RegisterMapWidgetLayerBuilderServices<TBuilder, TLayer>(this Em2sMapFeatureOptions options)
        where TBuilder : class, IMapWidgetLayerBuilder
    {
        // The key is the short type name only, so two layer types with the same name in different
        // namespaces cannot be told apart.
        options.Context.Services.AddSingleton(new MapWidgetLayerBuilderRegistration(typeof(TLayer).Name, typeof(TBuilder)));
        // Registered as transient under its own concrete type so that it can be resolved through
        // the type stored in the registration.
        options.Context.Services.AddTransient(typeof(TBuilder));
        return options;
    }

    internal static Em2sMapFeatureOptions RegisterMapContentProviderServices<TProvider, TSource>(this Em2sMapFeatureOptions options)
        where TProvider : class, IMapContentProvider
        where TSource : MapContentSourceBase
    {
        // Keyed by the short name of TSource; two source types that share a Name are
        // indistinguishable here.
        options.Context.Services.AddSingleton(new MapContentProviderRegistration(typeof(TSource).Name, typeof(TProvider)));
        // Registered under its concrete type, which the registration records, so the provider can
        // be resolved from that type.
        options.Context.Services.AddTransient(typeof(TProvider));
        return options;
    }
}
