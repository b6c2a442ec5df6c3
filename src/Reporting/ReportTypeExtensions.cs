using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Extension methods for <see cref="IReportType"/>.
/// </summary>
public static class ReportTypeExtensions
{
    internal const string UseUserReportsFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.UserReports() options.";
    
    /// <summary>
    /// Register the report type <typeparamref name="T"/> to the current runtime.
    /// </summary>
    /// <typeparam name="T">the type of report type to be registered. It should implement the <see cref="IReportType"/> interface.</typeparam>
    /// <param name="context">the runtime initialization context where the report type should be registered.</param>
    /// <returns>the current context.</returns>
    [Obsolete(UseUserReportsFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterReportType<T>(this RuntimeInitializationContext context) where T : class, IReportType
    {
        // Runs before the registration so a second call for the same type throws instead of adding
        // a duplicate descriptor; reversing the order would make every call fail.
        CheckReportTypeRegistration(context, typeof(T));

        // Transient, so every resolution of IReportType builds a new instance of each registered
        // report type.
        context.Services.AddTransient<IReportType, T>();
        
        return context;
    }
    
    /// <summary>
    /// Compares the exact implementation type only, so a subclass of an already registered report
    /// type passes the check and is registered alongside it.
    /// </summary>
    private static void CheckReportTypeRegistration(this RuntimeInitializationContext context, Type reportType)
    {
        // Any earlier descriptor for IReportType with this implementation, from either
        // registration path, counts as a duplicate.
        if (context.Services.FirstOrDefault(sd => sd.ServiceType == typeof(IReportType) && sd.ImplementationType == reportType) is not null)
        {
            throw new MultipleRegistrationNotAllowedException($"The {reportType.Name} is already registered and cannot be registered many times.");
        }
    }
}
