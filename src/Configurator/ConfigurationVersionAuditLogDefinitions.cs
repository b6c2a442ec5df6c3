using FendaVia.Em2s;
using Lordetro.Em2s.Application.Audit;

namespace Lordetro.Em2s.Application.Configurator;

/// <summary>
/// Audit log definitions for configurator <see cref="ConfigurationVersion"/>.
/// </summary>
public static class ConfigurationVersionAuditLogDefinitions
{
    /// <summary>
    /// Audit log category that defines auditing for platform management.
    /// </summary>
    public static readonly AuditLogCategory ConfigurationVersionLog = AuditLogCategory.Create(
        "ConfigurationVersionLog",
        LocalizableString.FromResource(() => BuildingBlocksResources.ConfigurationVersionLogAudit)
    );

    /// <summary>
    /// Audit log action definition that defines the action for when a configuration version is created.
    /// </summary>
    public static readonly AuditLogActionDefinition ConfigurationVersionCreated = AuditLogActionDefinition.Create(
        definedParent: ConfigurationVersionLog,
        name: "ConfigurationVersionCreated",
        displayName: LocalizableString.FromResource(() => BuildingBlocksResources.ConfigurationVersionCreatedAudit));

    /// <summary>
    /// Audit log action definition that defines the action for when a configuration version is closed.
    /// </summary>
    public static readonly AuditLogActionDefinition ConfigurationVersionClosed = AuditLogActionDefinition.Create(
        definedParent: ConfigurationVersionLog,
        name: "ConfigurationVersionClosed",
        displayName: LocalizableString.FromResource(() => BuildingBlocksResources.ConfigurationVersionClosedAudit));

    /// <summary>
    /// Audit log action definition that defines the action for when a configuration version is deleted.
    /// </summary>
    public static readonly AuditLogActionDefinition ConfigurationVersionDeleted = AuditLogActionDefinition.Create(
        definedParent: ConfigurationVersionLog,
        name: "ConfigurationVersionDeleted",
        displayName: LocalizableString.FromResource(() => BuildingBlocksResources.ConfigurationVersionDeletedAudit));

    /// <summary>
    /// Audit log action definition that defines the action for when a configuration version is started.
    /// </summary>
    public static readonly AuditLogActionDefinition ConfigurationVersionStarted = AuditLogActionDefinition.Create(
        definedParent: ConfigurationVersionLog,
        name: "ConfigurationVersionStarted",
        displayName: LocalizableString.FromResource(() => BuildingBlocksResources.ConfigurationVersionStartedAudit));

    /// <summary>
    /// Audit log action definition that defines the action for when a configuration version is applied.
    /// </summary>
    public static readonly AuditLogActionDefinition ConfigurationVersionApplied = AuditLogActionDefinition.Create(
        definedParent: ConfigurationVersionLog,
        name: "ConfigurationVersionApplied",
        displayName: LocalizableString.FromResource(() => BuildingBlocksResources.ConfigurationVersionAppliedAudit));
}
