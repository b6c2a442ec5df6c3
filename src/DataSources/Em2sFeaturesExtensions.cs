namespace Lordetro.Em2s.Application.DataSources;

using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.TimeSeries;

/// <summary>
/// Provider duplicates are keyed on node type, hierarchy name and view name. Workspace and
/// reporting providers share the workspace hierarchy but use different views, so both can exist for
/// the same node type.
/// </summary>
[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    /// Configure data source features.
    /// </summary>
    /// <param name="features"> The Em2s features. </param>
    /// <param name="configure">An optional action used to configure the features. </param>
    /// <returns> The Em2s features. </returns>
    public static Em2sFeatures DataSources(this Em2sFeatures features, Action<Em2sDataSourcesFeatureOptions>? configure)
    {
        // A fresh wrapper over the same context. Registrations go straight into the context's
        // service collection, so calling DataSources several times adds to the same collection.
        var options = new Em2sDataSourcesFeatureOptions(features.Context);

        // With a null configure, nothing is registered and features come back unchanged.
        configure?.Invoke(options);

        return features;
    }

    /// <summary>
    ///  Add a new data source.
    /// </summary>
    /// <typeparam name="TDataSource"> The type of the data source.</typeparam>
    /// <param name="options">Data source feature options.</param>
    /// <returns>The feature options.</returns>
    public static Em2sDataSourcesFeatureOptions AddDataSource<TDataSource>(this Em2sDataSourcesFeatureOptions options)
        where TDataSource : DataSource
    {
        options.Context.Services.CheckRegistration<TDataSource>();
        var dataSourceRegistration = new Em2sDataSourceRegistration(typeof(TDataSource));
        // AddSingleton appends, so registering the same data source type twice adds two
        // registration instances.
        options.Context.Services.AddSingleton(dataSourceRegistration);
        return options;
    }

    /// <summary>
    ///  Add a data source data edition handler.
    /// </summary>
    /// <typeparam name="TScalarDataSource"> The type of the data source.</typeparam>
    /// <typeparam name="THandler"> The type of the handler to register.</typeparam>
    /// <param name="options">Data source feature options.</param>
    /// <returns>The feature options.</returns>
    public static Em2sDataSourcesFeatureOptions RegisterScalarDataSourceDataEditHandler<TScalarDataSource, THandler>(this Em2sDataSourcesFeatureOptions options)
        where TScalarDataSource : ScalarDataSource
        where THandler : ScalarDataSourceDataEditHandler<TScalarDataSource>
    {
        // TryAdd keeps the first handler registered for a data source type; later registrations
        // for that type are silently ignored.
        options.Context.Services.TryAddTransient<ScalarDataSourceDataEditHandler<TScalarDataSource>, THandler>();
        return options;
    }

    /// <summary>
    /// Register a new workspace data source provider.
    /// </summary>
    /// <typeparam name="THierarchyNode"> The node type.</typeparam>
    /// <typeparam name="TProvider"> the provider type.</typeparam>
    /// <param name="options">Data source feature options.</param>
    /// <returns>The feature options.</returns>
    /// <exception cref="MultipleRegistrationNotAllowedException">In case of multiple provider registration for the same workspace and node type.</exception>
    public static Em2sDataSourcesFeatureOptions RegisterWorkspaceDataSourceProvider<THierarchyNode, TProvider>(this Em2sDataSourcesFeatureOptions options)
    where THierarchyNode : EntityHierarchyNode
    where TProvider : DataSourceProvider<THierarchyNode> => options.RegisterDataSourceProvider<THierarchyNode, TProvider>(DefaultHierarchyDefinitions.WorkspaceHierarchy, DefaultPlatformViews.WorkspaceView);

    /// <summary>
    /// Register a new reporting data source provider.
    /// </summary>
    /// <typeparam name="THierarchyNode"> The node type.</typeparam>
    /// <typeparam name="TProvider"> the provider type.</typeparam>
    /// <param name="options">Data source feature options.</param>
    /// <returns>The feature options.</returns>
    /// <exception cref="MultipleRegistrationNotAllowedException">In case of multiple provider registration for the same workspace and node type.</exception>
    public static Em2sDataSourcesFeatureOptions RegisterReportingDataSourceProvider<THierarchyNode, TProvider>(this Em2sDataSourcesFeatureOptions options)
    where THierarchyNode : HierarchyNode
    where TProvider : DataSourceProvider<THierarchyNode> => options.RegisterDataSourceProvider<THierarchyNode, TProvider>(DefaultHierarchyDefinitions.WorkspaceHierarchy, DefaultPlatformViews.ReportView);

    /// <summary>
    /// Register a new data source provider.
    /// </summary>
    /// <typeparam name="THierarchyNode"> The node type.</typeparam>
    /// <typeparam name="TProvider"> the provider type.</typeparam>
    /// <param name="options">Data source feature options.</param>
    /// <param name="hierarchyName"> The hierarchy name.</param>
    /// <param name="viewName"> The view name.</param>
    /// <returns>The feature options.</returns>
    /// <exception cref="MultipleRegistrationNotAllowedException">In case of multiple provider registration for the same workspace and node type.</exception>
    public static Em2sDataSourcesFeatureOptions RegisterDataSourceProvider<THierarchyNode, TProvider>(this Em2sDataSourcesFeatureOptions options, string hierarchyName, string viewName)
        where THierarchyNode : HierarchyNode
        where TProvider : DataSourceProvider<THierarchyNode>
    {
        // Only the hierarchy name is checked for blank input; it is compared below ignoring case.
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));
        Type providerType = typeof(TProvider);
        Type hierarchyNodeType = typeof(THierarchyNode);

        // Sees only registrations already in the collection, so duplicates are caught against
        // earlier calls, never later ones. Only instance registrations of the base registration
        // type are inspected.
        foreach (var descriptor in options.Context.Services)
        {
            if (descriptor.ImplementationInstance is not DataSourceProviderRegistrationBase registration)
            {
                continue;
            }

            // The node type must match exactly, not by inheritance. The provider type is not part
            // of the key, so a different provider for the same key still throws.
            if (registration.HierarchyNodeType != hierarchyNodeType
            || !registration.HierarchyName.Equals(hierarchyName, StringComparison.OrdinalIgnoreCase)
            || !registration.ViewName.Equals(viewName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            throw new MultipleRegistrationNotAllowedException($"The data source provider '{providerType}' on the hierarchy '{hierarchyName}', the view '{viewName}' and the node type {hierarchyNodeType.Name} is already registered with {registration.ProviderType} type");
        }

        // The constructor takes the view name first and the hierarchy name second.
        DataSourceProviderRegistration<TProvider, THierarchyNode> providerRegistration = new(viewName, hierarchyName);
        // Registered under the base type so the duplicate scan above can find it on later calls.
        options.Context.Services.AddSingleton<DataSourceProviderRegistrationBase>(providerRegistration);
        // The provider itself is transient, so each resolution creates a new instance.
        options.Context.Services.AddTransient<TProvider>();

        return options;
    }
}
