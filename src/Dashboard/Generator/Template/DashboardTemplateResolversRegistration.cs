/*
 * Keeps a registry that maps each resolver interface type to resolver keys and their
 * implementation types, and registers each implementation as a transient service. Lookup goes
 * through an IServiceProvider extension that gets the registry from the provider, picks the
 * implementation type for the interface and key, falling back to the "default" key, and asks the
 * provider for an instance. The obsolete registration path finds the registry by scanning service
 * descriptors for one added as an instance.
 */
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    internal class DashboardTemplateResolversRegistration
    {
        /// <summary>
        /// The outer key is the resolver interface type and the inner key the resolver key; a null
        /// key arrives here already turned into "default" by the options.
        /// </summary>
        private readonly IDictionary<Type, IDictionary<string, Type>> dashboardTemplateResolvers
            = new Dictionary<Type, IDictionary<string, Type>>();

        internal void Register(RuntimeInitializationContext context, DashboardTemplateResolversRegistrationOptions options)
        {
            Register(context.Services, options);
        }

        internal void Register(IServiceCollection services, DashboardTemplateResolversRegistrationOptions options)
        {
            // The implementation is added as a transient service on every call, even when its key
            // is already registered and the mapping below stays unchanged.
            services.AddTransient(options.DashboardResolverTypeImplementation, options.DashboardResolverTypeImplementation);

            // The first registration for an interface creates its inner map with this key already
            // in it, so the check below then returns early.
            if (!this.dashboardTemplateResolvers.ContainsKey(options.DashboardResolverType))
            {
                var templateResolverContainer =
                    new Dictionary<string, Type>
                    {
                        {
                            options.ResolverKey, options.DashboardResolverTypeImplementation
                        }
                    };

                this.dashboardTemplateResolvers.Add(options.DashboardResolverType, templateResolverContainer);
            }

            // A duplicate key keeps the first implementation type; later registrations under the
            // same interface and key do not replace the mapping.
            if (this.dashboardTemplateResolvers[options.DashboardResolverType]
                .ContainsKey(options.ResolverKey))
            {
                return;
            }

            this.dashboardTemplateResolvers[options.DashboardResolverType]
                .Add(options.ResolverKey, options.DashboardResolverTypeImplementation);
        }

        /// <summary>
        /// Returns the matching key, then the default key; null when neither is registered.
        /// </summary>
        internal Type Resolve(DashboardTemplateResolversResolutionsOptions options)
        {
            if (!this.dashboardTemplateResolvers.TryGetValue(options.DashboardResolverType, out var dashboardResolver))
            {
                return null;
            }

            if (!dashboardResolver.Values.Any())
            {
                return null;
            }
            
            // Example: with keys "default" and "line" registered, a request for "bar" returns the
            // "default" type, and a request with a null key has already become "default".
            if (!dashboardResolver.TryGetValue(options.ResolverKey, out var resolver))
            {
                if (!dashboardResolver.ContainsKey("default"))
                {
                    return null;
                }
                
                return dashboardResolver["default"];
            }

            return resolver;
        }
    }
    
    public static class DashboardTemplateResolversRegistrationExtensions
    {
        /// <summary>
        /// The registry must be resolvable from the provider; a null resolverKey selects the
        /// "default" registration, and the instance comes from the provider, so its lifetime
        /// follows the transient registration.
        /// </summary>
        public static TIDashboardResolver ResolveDashboardTemplateResolver<TIDashboardResolver>(this IServiceProvider serviceProvider, string resolverKey = null)
            where TIDashboardResolver : class
        {
            var dashboardTemplateResolvers =
                serviceProvider.GetService<DashboardTemplateResolversRegistration>();

            var options
                = new DashboardTemplateResolversResolutionsOptions(typeof(TIDashboardResolver), resolverKey);

            var resolver = dashboardTemplateResolvers.Resolve(options);

            // Casts whatever the provider returns for the resolved type; with no type registered
            // for the interface the result is null.
            return resolver is null ? null : (TIDashboardResolver)serviceProvider.GetService(resolver);
        }

        /// <summary>
        /// Finds the registry by instance among the service descriptors and throws
        /// InvalidOperationException when none was added that way; a null resolverKey is stored as
        /// "default".
        /// </summary>
        [Obsolete("This method is now accessible through the RuntimeInitializationContext.Features.Dashboard() options.")]
        internal static void RegisterDashboardTemplateResolver<TIDashboardResolver, TDashboardResolverImplementation>(this RuntimeInitializationContext context, string resolverKey = null)
        {
            var serviceDescriptor = context.Services.FirstOrDefault(a =>
                a.ImplementationInstance is DashboardTemplateResolversRegistration);

            if (serviceDescriptor is null)
            {
                throw new InvalidOperationException(
                    "The Dashboard template resolvers registration service was not set up.");
            }

            if (serviceDescriptor.ImplementationInstance is not DashboardTemplateResolversRegistration registrations)
            {
                return;
            }

            var options = new DashboardTemplateResolversRegistrationOptions(
                typeof(TIDashboardResolver), 
                typeof(TDashboardResolverImplementation), 
                resolverKey);

            registrations.Register(context, options);
        }
    }
}
