/*
 * Deprecated chained helpers, each of which adds a configurator builder implementation to the
 * context's service collection as a transient service under its interface.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Configuration.Services;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// Setup extensions for <see cref="RuntimeInitializationContext"/>.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "This class does not contain any logic")]
public static class ConfiguratorSetupExtensions
{
    /// <summary>
    /// Declared as a const so that all three Obsolete attributes can share the same text as an
    /// attribute argument.
    /// </summary>
    private const string UseConfigurationFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Configuration() options.";

    [Obsolete(UseConfigurationFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterConfiguratorFormMetadataBuilder<T>(
        this RuntimeInitializationContext context) where T : class, IFormMetadataBuilder
    {
        // AddTransient adds a registration and does not replace one, so registering two builder
        // types leaves both available when the interface is resolved as a collection.
        context.Services.AddTransient<IFormMetadataBuilder, T>();
        return context;
    }

    [Obsolete(UseConfigurationFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterConfiguratorMassEditTableMetadataBuilder<T>(
        this RuntimeInitializationContext context) where T : class, IMassEditTableMetadataBuilder
    {
        context.Services.AddTransient<IMassEditTableMetadataBuilder, T>();
        return context;
    }

    [Obsolete(UseConfigurationFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterConfiguratorTreeBuilder<T>(
        this RuntimeInitializationContext context) where T : class, IConfigurationTreeServiceBuilder
    {
        context.Services.AddTransient<IConfigurationTreeServiceBuilder, T>();
        return context;
    }
}
