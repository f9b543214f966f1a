/*
 * Wraps a sequence of AuditLogDto with a Total that is stored separately, not counted from
 * AuditLogs.
 */
using System.Collections.Generic;

namespace GalraNo.UserManagement.Models;

public class AuditLogsDto
{
    public IEnumerable<AuditLogDto> AuditLogs { get; set; }
    public long Total { get; set; }
}
