using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Audit;

/// <summary>
/// Shared shape of audit categories and audit log actions: a key and a localizable display name.
/// </summary>
public abstract class AuditItemBase
{
    public string Key { get; set; }

    public LocalizableString DisplayName { get; set; }
}
