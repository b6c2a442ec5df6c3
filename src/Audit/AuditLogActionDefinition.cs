/*
 * Builds an audit log action tied to a parent category. The private constructor leaves the checked
 * Create factory as the only way to build one outside the class.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Audit;

public sealed class AuditLogActionDefinition : AuditItemBase
{
    private AuditLogActionDefinition() { }

    public AuditLogCategory Category { get; private set; }

    public static AuditLogActionDefinition Create(AuditLogCategory definedParent, string name, LocalizableString displayName)
    {
        ValidationHelper.IsNotNull(definedParent, nameof(definedParent));
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        ValidationHelper.IsNotNullOrWhiteSpace(displayName, nameof(displayName));

        // The name becomes the inherited Key, which AuditLogActionRegistrations compares
        // case-insensitively when rejecting duplicates.
        return new AuditLogActionDefinition
        {
            Key = name,
            Category = definedParent,
            DisplayName = displayName
        };
    }
}
