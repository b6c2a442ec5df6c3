/*
 * Holds an obsolete extension that registers report data filter providers with the runtime's
 * service collection, refusing to register the same provider type twice. Each distinct provider
 * type becomes a separate transient registration under the provider interface.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Reporting
{
    /// <summary>
    /// <see cref="IReportDataFilter"/> registration extension methods.
    /// </summary>
    public static class ReportDataFilterExtensions
    {
        public const string UseUserReportsFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.UserReports() options.";

        /// <summary>
        /// Register a new <see cref="IReportDataFilter"/> implementation.
        /// </summary>
        [Obsolete(UseUserReportsFeatureOptionsInsteadObsoleteMessage)]
        public static RuntimeInitializationContext RegisterReportDataFilterProvider<TReportDataFilterProvider>(this RuntimeInitializationContext context)
            where TReportDataFilterProvider : class, IReportDataFilterProvider
        {
            Type implementationType = typeof(TReportDataFilterProvider);
            // The duplicate check matches on both the service interface and the exact
            // implementation type, so two different provider types can both be registered, but
            // repeating one type throws.
            if (context.Services.Any(sd => sd.ServiceType == typeof(IReportDataFilterProvider) && sd.ImplementationType == implementationType))
            {
                throw new MultipleRegistrationNotAllowedException($"The {implementationType} report data filter type is already registered");
            }

            // AddTransient appends rather than replaces, which lets several provider types coexist
            // under the same interface.
            context.Services.AddTransient<IReportDataFilterProvider, TReportDataFilterProvider>();
                return context;
        }
    }
}
