/*
 * Creates an audit log category, the parent that AuditLogActionDefinition.Create requires; the
 * private constructor leaves the checked Create factory as the way to build one.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Audit;

public sealed class AuditLogCategory : AuditItemBase
{
    private AuditLogCategory() { }

    public static AuditLogCategory Create(string key, LocalizableString displayName)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(key, nameof(key));
        ValidationHelper.IsNotNullOrWhiteSpace(displayName, nameof(displayName));

        return new AuditLogCategory
        {
            Key = key,
            DisplayName = displayName
        };
    }
}
