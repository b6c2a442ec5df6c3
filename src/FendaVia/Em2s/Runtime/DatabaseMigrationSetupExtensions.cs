using System.Diagnostics.CodeAnalysis;

using Microsoft.Extensions.DependencyInjection;

using FendaVia.Em2s.Runtime.Database;

namespace FendaVia.Em2s.Runtime
{
    /// <summary>
    /// Provides methods for setting up database migration support.
    /// </summary>
    public static class DatabaseMigrationSetupExtensions
    {
        /// <summary>
        /// The recommended message to use instead.
        /// </summary>
        public const string UseDatavaseFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Infrastructure(options => options.ConfigureDatabase()) options.";

        /// <summary>
        /// Registers the specified database migration options.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <param name="options">The options to register.</param>
        /// <returns>The original specified services.</returns>
        [Obsolete(UseDatavaseFeatureOptionsInsteadObsoleteMessage)]
        public static IServiceCollection RegisterDatabaseMigration([NotNull] this IServiceCollection services,
            [NotNull] Action<DatabaseMigrationOptionCollection> options)
        {
            // The options delegate is added to the Options configuration, so several calls
            // accumulate on the same DatabaseMigrationOptionCollection.
            services.Configure(options);

            return services;
        }

        /// <summary>
        /// Registers the specified database migration options.
        /// </summary>
        /// <param name="context">The context to modify.</param>
        /// <param name="options">The options to register.</param>
        /// <returns>The modified <see cref="T:RuntimeInitializationContext" /> instance.</returns>
        [Obsolete(UseDatavaseFeatureOptionsInsteadObsoleteMessage)]
        public static RuntimeInitializationContext RegisterDatabaseMigration([NotNull] this RuntimeInitializationContext context,
            [NotNull] Action<DatabaseMigrationOptionCollection> options)
        {
            context.Services.RegisterDatabaseMigration(options);

            return context;
        }

        /// <summary>
        /// Registers the defined <typeparamref name="T" /> action.
        /// </summary>
        /// <typeparam name="T">The type of the action to register.</typeparam>
        /// <param name="context">The context to modify.</param>
        [Obsolete(UseDatavaseFeatureOptionsInsteadObsoleteMessage)]
        public static void RegisterPreDatabaseMigrationAction<T>([NotNull] this RuntimeInitializationContext context)
            where T : class, IPreDatabaseMigrationAction
        {
            // Transient and added with AddTransient, so each call adds one more pre-migration
            // action; registering the same type twice runs it twice.
            context.Services.AddTransient<IPreDatabaseMigrationAction, T>();
        }

        /// <summary>
        /// Registers the defined <typeparamref name="T" /> action.
        /// </summary>
        /// <typeparam name="T">The type of the action to register.</typeparam>
        /// <param name="context">The context to modify.</param>
        [Obsolete(UseDatavaseFeatureOptionsInsteadObsoleteMessage)]
        public static void RegisterPostDatabaseMigrationAction<T>([NotNull] this RuntimeInitializationContext context)
            where T : class, IPostDatabaseMigrationAction
        {
            // Same as the pre-migration action: every call adds one more registration instead of
            // replacing an earlier one.
            context.Services.AddTransient<IPostDatabaseMigrationAction, T>();
        }
    }
}
