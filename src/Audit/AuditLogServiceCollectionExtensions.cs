using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Audit;

/// <summary>
/// Sets up the audit log on the service collection.
/// </summary>
public static class AuditLogServiceCollectionExtensions
{
    /// <summary>
    /// Adds the <see cref="AuditLogActionRegistrations"/> instance that the modules register their
    /// audit log actions into; a second call keeps the instance already added.
    /// </summary>
    public static IServiceCollection AddAuditLog(this IServiceCollection services)
    {
        ValidationHelper.IsNotNull(services, nameof(services));

        if (!services.Any(d => d.ImplementationInstance is AuditLogActionRegistrations))
        {
            services.AddSingleton(new AuditLogActionRegistrations());
        }

        return services;
    }
}
