/*
 * Registers a compute method type for scheduled computation by adding a singleton
 * ScheduledComputationRegistration that holds the type. Before adding, it scans the instances
 * already registered and throws if the same type is present, so each type is registered at most
 * once. Both methods are obsolete in favour of the scheduler feature options.
 */
#nullable disable
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public static class ScheduledComputationExtensions
    {
        public const string UseSchedulerFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Scheduler() options.";
        [Obsolete(UseSchedulerFeatureOptionsInsteadObsoleteMessage)]
        public static RuntimeInitializationContext RegisterForScheduledComputation<TComputeMethod>(
            this RuntimeInitializationContext context)
            where TComputeMethod : ComputeMethodBase
        {
            // The check must run before the add; otherwise it would find the registration just
            // added and always throw.
            context.Services.CheckRegistration<TComputeMethod>();
            context.Services.AddSingleton<ScheduledComputationRegistration>(new ScheduledComputationRegistration(typeof(TComputeMethod)));
            return context;
        }

        /// <summary>
        /// Only descriptors registered as instances are seen. Type or factory registrations have no
        /// ImplementationInstance and are dropped by OfType.
        /// </summary>
        [Obsolete(UseSchedulerFeatureOptionsInsteadObsoleteMessage)]
        private static void CheckRegistration<TComputeMethod>(this IServiceCollection services)
            where TComputeMethod : ComputeMethodBase
        {
            // It was decided not to restrict the types of ComputeMethod that can be registered. It remains up to the compute method to check the compatibility
            // of its parameters.
            if (services.Select(a => a.ImplementationInstance)
              .OfType<ScheduledComputationRegistration>()
              .ToArray()
              .Any(a => a.Type == typeof(TComputeMethod)))
            {
                throw new InvalidOperationException($"The type '{typeof(TComputeMethod)}' is already registered");
            }
        }
    }
}
