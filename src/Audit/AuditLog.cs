/*
 * Audit entry as a record whose init-only properties are set at creation and compared by value.
 */
using System;

namespace Lordetro.Em2s.Application.Audit;

public record AuditLog
{
    public string? User { get; init; }

    /// <summary>
    /// Defaults to DateTime.MinValue when left uninitialized, unlike the nullable strings.
    /// </summary>
    public DateTime Time { get; init; }

    public string? CategoryKey { get; init; }

    public string? Category { get; init; }

    public string? ActionKey { get; init; }

    public string? Action { get; init; }
}
