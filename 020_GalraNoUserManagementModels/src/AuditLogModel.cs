/*
 * Audit entry keyed by user Guid and ModuleKey, with no timestamp; Values map to object, so
 * entries can carry any value type.
 */
using System;
using System.Collections.Generic;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class AuditLogModel
{
    public Guid UserId { get; set; }
    public string ModuleKey { get; set; }
    public ActionType Type { get; set; }
    public IDictionary<string,object> Values { get; set; }
}
