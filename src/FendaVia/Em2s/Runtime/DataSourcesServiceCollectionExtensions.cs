using System.Diagnostics.CodeAnalysis;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.TimeSeries;

namespace FendaVia.Em2s.Runtime
{
    /// <summary>
    /// Provides methods for registering data sources.
    /// </summary>
    public static class DataSourcesServiceCollectionExtensions
    {
        /// <summary>
        /// The recommended message to use instead.
        /// </summary>
        public const string UseDataSourcesFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.DataSources() options.";

        /// <summary>
        /// Adds the <typeparamref name="TDataSource"/> data source to the service collection.
        /// </summary>
        /// <typeparam name="TDataSource">The type of the data source.</typeparam>
        /// <param name="context">The context to modify.</param>
        /// <returns>The modified <see cref="RuntimeInitializationContext" /> instance.</returns>
        [Obsolete(UseDataSourcesFeatureOptionsInsteadObsoleteMessage)]
        public static RuntimeInitializationContext AddEm2sDataSource<TDataSource>(this RuntimeInitializationContext context)
            where TDataSource : DataSource
        {
            // Checked before adding so that a duplicate type or type name fails at startup rather
            // than later during resolution.
            context.Services.CheckRegistration<TDataSource>();

            context.Services.AddSingleton(new Em2sDataSourceRegistration(typeof(TDataSource)));
            return context;
        }

        /// <summary>
        /// Adds the services for the data source provider manager.
        /// </summary>
        /// <param name="context">The context to modify.</param>
        /// <returns>The modified <see cref="RuntimeInitializationContext" /> instance.</returns>
        public static RuntimeInitializationContext AddDataSourceProviderManager([NotNull] this RuntimeInitializationContext context)
        {
            context.Services.AddDataSourceProviderManager();
            return context;
        }

        /// <summary>
        /// This methods adds the services of the <see cref="IDataSourceProviderManager"/>.
        /// </summary>
        /// <param name="services">This services.</param>
        /// <returns>Thos services.</returns>
        public static IServiceCollection AddDataSourceProviderManager([NotNull] this IServiceCollection services)
        {
            // TryAdd keeps any registration made earlier, so this method can be called several
            // times without duplicating services or overriding a custom manager.
            services.TryAddTransient<IDataSourceProviderManager, DataSourceProviderManager>();
            services.TryAddScoped<DataSourceContextFactory>();
            services.TryAddSingleton<IHierarchyViewFactory, HierarchyViewFactory>();
            return services;
        }

        /// <summary>
        /// Registers a <see cref="ScalarDataSourceDataEditHandler{TScalarDataSource}"/> for a specific scalar data source type.
        /// </summary>
        /// <typeparam name="TScalarDataSource">The type of the scalar data source.</typeparam>
        /// <typeparam name="THandler">The type of the handler.</typeparam>
        /// <param name="context">The runtime initialization context.</param>
        [Obsolete(UseDataSourcesFeatureOptionsInsteadObsoleteMessage)]
        public static void RegisterScalarDataSourceDataEditHandler<TScalarDataSource, THandler>([NotNull] this RuntimeInitializationContext context)
            where TScalarDataSource : ScalarDataSource
            where THandler : ScalarDataSourceDataEditHandler<TScalarDataSource>
        {
            // TryAdd keeps the first handler registered for a data source type; later handlers for
            // the same type are ignored silently.
            context.Services.TryAddTransient<ScalarDataSourceDataEditHandler<TScalarDataSource>, THandler>();
        }
        
        internal static void CheckRegistration<TDataSource>(this IServiceCollection services)
        {
            var name = typeof(TDataSource).Name;
            // Only registrations added as instances are seen here; registrations are matched by
            // Name case-insensitively first, then by exact type.
            var registrations = services.Select(a => a.ImplementationInstance).OfType<Em2sDataSourceRegistration>().ToArray();
            if (registrations.Any(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("The data source type name '" + name + "' is already registered");
            }

            if (registrations.Any(a => a.Type == typeof(TDataSource)))
            {
                throw new InvalidOperationException($"The type '{typeof(TDataSource)}' is already registered");
            }
        }
    }
}
