using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Audit;

public sealed class AuditLogActionDefinition : AuditItemBase
{
    private AuditLogActionDefinition() { }

    public AuditLogCategory Category { get; private set; }

    /// <summary>
    /// All three arguments are validated; a null category, or a blank key or display name, is
    /// rejected before anything is built.
    /// </summary>
    public static AuditLogActionDefinition Create(AuditLogCategory category, string key, LocalizableString displayName)
    {
        ValidationHelper.IsNotNull(category, nameof(category));
        ValidationHelper.IsNotNullOrWhiteSpace(key, nameof(key));
        // The display name is checked through its string conversion, so a name that converts to
        // blank text is refused.
        ValidationHelper.IsNotNullOrWhiteSpace((string)displayName, nameof(displayName));

        return new AuditLogActionDefinition
        {
            Key = key,
            Category = category,
            DisplayName = displayName
        };
    }
}
