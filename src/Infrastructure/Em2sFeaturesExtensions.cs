using System;
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Database;
using Lordetro.Em2s.Application.HealthCheck;
using Lordetro.Em2s.Application.OpenApi;

namespace Lordetro.Em2s.Application.Infrastructure;

/// <summary>
/// Each Configure* method builds a fresh options object around the shared runtime context, so all
/// settings land on that context and not on the options instance.
/// </summary>
[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    /// Registers and configures the Infrastructure features of the EM2S.
    /// </summary>
    /// <param name="features">The instance of <see cref="Em2sFeatures"/> to configure.</param>
    /// <param name="configure">The action to configure the infrastructure feature's <see cref="Em2sInfrastructureFeatureOptions"/> options.</param>
    /// <returns>The configured instance of <see cref="Em2sFeatures"/>.</returns>
    public static Em2sFeatures Infrastructure(this Em2sFeatures features,
                                              Action<Em2sInfrastructureFeatureOptions>? configure)
    {
        // The options object only carries the context; whatever the callback registers goes into
        // features.Context.
        var infrastructureFeatureOptions = new Em2sInfrastructureFeatureOptions(features.Context);

        // A null callback is allowed and leaves the infrastructure feature untouched.
        configure?.Invoke(infrastructureFeatureOptions);

        // Returns the same instance so feature calls can be chained.
        return features;
    }

    /// <summary>
    /// Configures the <see cref="Em2sDatabaseFeatureOptions"/> options for the infrastructure feature.
    /// </summary>
    /// <param name="options">The instance of <see cref="Em2sInfrastructureFeatureOptions"/> to configure.</param>
    /// <param name="configureDatabase">The action to configure the database feature's <see cref="Em2sDatabaseFeatureOptions"/> options.</param>
    /// <returns>The configured instance of <see cref="Em2sInfrastructureFeatureOptions"/>.</returns>
    public static Em2sInfrastructureFeatureOptions ConfigureDatabase(this Em2sInfrastructureFeatureOptions options, Action<Em2sDatabaseFeatureOptions>? configureDatabase)
    {
        // A new database options object is made on every call, so calling this twice runs both
        // callbacks against the same context rather than keeping separate state.
        var databaseFeature = new Em2sDatabaseFeatureOptions(options.Context);

        // A null callback is a no-op.
        configureDatabase?.Invoke(databaseFeature);

        return options;
    }

    /// <summary>
    /// Configures the <see cref="Em2sOpenApiFeatureOptions"/> options for the infrastructure feature.
    /// </summary>
    /// <param name="options">The instance of <see cref="Em2sInfrastructureFeatureOptions"/> to configure.</param>
    /// <param name="configureOpenApi">The action to configure the openapi feature's <see cref="Em2sOpenApiFeatureOptions"/> options.</param>
    /// <returns>The configured instance of <see cref="Em2sInfrastructureFeatureOptions"/>.</returns>
    public static Em2sInfrastructureFeatureOptions ConfigureOpenApi(this Em2sInfrastructureFeatureOptions options, Action<Em2sOpenApiFeatureOptions>? configureOpenApi)
    {
        // Like the database options, this wraps the shared context and keeps no state of its own
        // between calls.
        var openApiFeaturesOptions = new Em2sOpenApiFeatureOptions(options.Context);

        configureOpenApi?.Invoke(openApiFeaturesOptions);

        return options;
    }

    /// <summary>
    /// Configures the <see cref="Em2sHealthCheckFeatureOptions"/> options for the infrastructure feature.
    /// </summary>
    /// <param name="options">The instance of <see cref="Em2sInfrastructureFeatureOptions"/> to configure.</param>
    /// <param name="configureHealthCheck">The action to configure the health check feature's <see cref="Em2sHealthCheckFeatureOptions"/> options.</param>
    /// <returns>The configured instance of <see cref="Em2sInfrastructureFeatureOptions"/>.</returns>
    public static Em2sInfrastructureFeatureOptions ConfigureHealthCheck(this Em2sInfrastructureFeatureOptions options, Action<Em2sHealthCheckFeatureOptions>? configureHealthCheck)
    {
        // Health check settings also go straight to the shared context through this wrapper.
        var healthCheckFeatureOptions = new Em2sHealthCheckFeatureOptions(options.Context);

        configureHealthCheck?.Invoke(healthCheckFeatureOptions);

        return options;
    }

    /// <summary>
    /// Registers a startup task.
    /// </summary>
    /// <param name="options">The current infrastructure features options.</param>
    /// <typeparam name="TStartupTask">The type corresponding to the startup task name.</typeparam>
    public static Em2sInfrastructureFeatureOptions RegisterStartupTask<TStartupTask>(this Em2sInfrastructureFeatureOptions options)
        where TStartupTask : class, IStartupTask
    {
        // The task type is handed to the runtime context; when and how it runs is decided there.
        options.Context.RegisterStartupTask<TStartupTask>();

        return options;
    }
}
