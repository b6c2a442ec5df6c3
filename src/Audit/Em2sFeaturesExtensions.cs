/*
 * Wires audit logging into platform setup. Audit wraps the features context in options and passes
 * them to a callback. Inside that callback, RegisterAuditLogType adds actions to the
 * AuditLogActionRegistrations instance already in the service collection. That instance must be
 * registered before the callback runs, or registration throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Audit;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    /// Activates the audit logging for the EM2S-Platform
    /// </summary>
    public static Em2sFeatures Audit(this Em2sFeatures features, Action<Em2sAuditFeatureOptions> configure)
    {
        var auditFeatureOptions = new Em2sAuditFeatureOptions(features.Context);

        // A null callback is accepted; the options are then built and dropped.
        configure?.Invoke(auditFeatureOptions);

        return features;
    }

    public static Em2sAuditFeatureOptions RegisterAuditLogType(this Em2sAuditFeatureOptions options, AuditLogActionDefinition auditLogAction)
    {
        ValidationHelper.IsNotNull(auditLogAction, nameof(auditLogAction));

        // Only a descriptor registered with a ready-made instance can match; a registration by
        // type or by factory has no ImplementationInstance and is not found.
        var serviceDescriptor = options.Context.Services.FirstOrDefault(a => a.ImplementationInstance is AuditLogActionRegistrations);
        if (serviceDescriptor == null)
        {
            throw new InvalidOperationException("The Audit log service was not set up. Make sure you called AddAuditLog on the service collection during EM2S platform services configuration");
        }

        (serviceDescriptor.ImplementationInstance as AuditLogActionRegistrations)?.RegisterAuditLog(auditLogAction);

        return options;
    }
}
