/*
 * Registers an audit log action definition on the audit registry instance that must already be in
 * the context's service collection, and returns the context so calls can be chained.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Audit;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// Extension methods for <see cref="RuntimeInitializationContext"/>.
/// </summary>
public static class AuditLogRegistrationExtensions
{
    [Obsolete("This method is now accessible through the RuntimeInitializationContext.Features.Audit() options.")]
    public static RuntimeInitializationContext RegisterAuditLogType(
        this RuntimeInitializationContext context,
        AuditLogActionDefinition auditLogAction)
    {
        ValidationHelper.IsNotNull(auditLogAction, nameof(auditLogAction));

        // Scans the descriptors for an instance registration only; a registry added by type or
        // factory is not found, and if there are several, the first match is used.
        var service = context.Services.FirstOrDefault(a => a.ImplementationInstance is AuditLogActionRegistrations);
        if (service == null)
        {
            throw new InvalidOperationException(
                "The Audit log service was not set up. Make sure you called AddAuditLog on the service collection during EM2S platform services configuration");
        }

        var implementation = service.ImplementationInstance as AuditLogActionRegistrations;
        implementation?.RegisterAuditLog(auditLogAction);

        return context;
    }
}
