/*
 * Carries the resolver interface type and key used to register and look up dashboard template
 * resolvers. A null key becomes "default" here, so registration and lookup agree on it; the
 * registration variant adds the implementation type.
 */
using System;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    internal abstract class DashboardTemplateResolversOptionsBase
    {
        protected DashboardTemplateResolversOptionsBase(Type dashboardResolverType, string resolverKey = null)
        {
            this.DashboardResolverType = dashboardResolverType;
            this.ResolverKey = resolverKey ?? "default";
        }

        internal Type DashboardResolverType { get; }

        internal string ResolverKey { get; }
    }

    internal class DashboardTemplateResolversRegistrationOptions : DashboardTemplateResolversOptionsBase
    {
        internal DashboardTemplateResolversRegistrationOptions(
            Type dashboardResolverType,
            Type dashboardResolverImplementationType,
            string resolverKey = null) 
            : base(dashboardResolverType, resolverKey)
        {
            this.DashboardResolverTypeImplementation = dashboardResolverImplementationType;
        }

        /// <summary>
        /// The concrete type stored in the registry and added as a transient service for the
        /// interface.
        /// </summary>
        internal Type DashboardResolverTypeImplementation { get; }
    }
}
