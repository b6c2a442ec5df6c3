/*
 * Time-range filter for IAuditLogService.GetLogsAsync; either bound may be null.
 */
using System;

namespace Lordetro.Em2s.Application.Audit;

public class AuditLogQuery
{
    public AuditLogQuery()
    {
    }

    public DateTime? StartTime { get; set; }

    public DateTime? EndTime { get; set; }
}
