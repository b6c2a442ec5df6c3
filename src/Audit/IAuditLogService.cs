/*
 * Reads audit logs for a time range and records an action, with extra parameters, either for a
 * named user or for the current user.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Audit;

public interface IAuditLogService
{
    Task<IReadOnlyCollection<AuditLog>> GetLogsAsync(AuditLogQuery query);

    Task LogForUserAsync(AuditLogActionDefinition action, string userName, params object[] parameters);

    Task LogForCurrentUserAsync(AuditLogActionDefinition action, params object[] parameters);
}
