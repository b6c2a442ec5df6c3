/*
 * Keeps registered audit log actions in a private collection and exposes them through a read-only
 * wrapper, so outside code can read them but can only add through RegisterAuditLog.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lordetro.Em2s.Application.Audit;

public class AuditLogActionRegistrations
{
    private readonly Collection<AuditLogActionDefinition> internalAuditLogActions = new Collection<AuditLogActionDefinition>();

    public AuditLogActionRegistrations()
    {
        // The wrapper is a live view over internalAuditLogActions rather than a copy, so later
        // registrations show up in AuditLogActions.
        AuditLogActions = new ReadOnlyCollection<AuditLogActionDefinition>(internalAuditLogActions);
    }

    public ReadOnlyCollection<AuditLogActionDefinition> AuditLogActions { get; }

    internal void RegisterAuditLog(AuditLogActionDefinition auditLogAction)
    {
        // Keys compare ordinally and case-insensitively, so registering "Login" after "login"
        // throws; the check scans every entry.
        if (internalAuditLogActions.Any(a => a.Key.Equals(auditLogAction.Key, StringComparison.OrdinalIgnoreCase)))
        {
            throw new InvalidOperationException($"An audit log action with key '{auditLogAction.Key}' was already registered");
        }

        internalAuditLogActions.Add(auditLogAction);
    }
}
