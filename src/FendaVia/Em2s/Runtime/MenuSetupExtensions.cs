using System.Runtime.CompilerServices;

using Microsoft.Extensions.DependencyInjection;

using Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

namespace FendaVia.Em2s.Runtime
{
    /// <summary>
    /// Provides construtor methods for <see cref="IMenuProvider" />.
    /// </summary>
    public static class MenuSetupExtensions
    {
        /// <summary>
        /// The recommended message to use instead.
        /// </summary>
        public const string UseMenusFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Shell(options => options.Menus()) options.";

        /// <summary>
        /// Registers a menu provider to the container.
        /// </summary>
        /// <typeparam name="TMenuProvider">The type of the <see cref="IMenuProvider"/> which must be constructable by the internal dependency injection container.</typeparam>
        /// <param name="context">The context to modify.</param>
        /// <returns>The modified <see cref="RuntimeInitializationContext"/> instance.</returns>
        [Obsolete(UseMenusFeatureOptionsInsteadObsoleteMessage)]
        public static RuntimeInitializationContext RegisterMenuProvider<TMenuProvider>(this RuntimeInitializationContext context)
            where TMenuProvider : class, IMenuProvider
        {
            // AddSingleton is additive, so several menu providers can be registered and resolved
            // together as an enumerable.
            context.Services.AddSingleton<IMenuProvider, TMenuProvider>();

            return context;
        }

        /// <summary>
        /// Registers a menu provider to the container.
        /// </summary>
        /// <typeparam name="TMenuProvider">The type of the <see cref="IMenuProvider"/> which must be constructable by the internal dependency injection container.</typeparam>
        /// <param name="services">This <see cref="IServiceCollection"/>.</param>
        /// <returns>The original specified services.</returns>
        public static IServiceCollection RegisterMenuProvider<TMenuProvider>(this IServiceCollection services)
            where TMenuProvider : class, IMenuProvider
        {
            // Each call adds one more provider; calling it twice with the same type creates two
            // singleton registrations.
            services.AddSingleton<IMenuProvider, TMenuProvider>();

            return services;
        }
    }
}
