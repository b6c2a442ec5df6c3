using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Audit;

/// <summary>
/// A base class for an audit item (action or context).
/// </summary>
public abstract class AuditItemBase
{
    /// <summary>
    /// The technical key of the item.
    /// </summary>
    public string Key { get; protected set; }

    /// <summary>
    /// The user-facing name of the item
    /// </summary>
    public LocalizableString DisplayName { get; protected set; }
}
