/*
 * Audit entry that names the user by UserName and UserEmail instead of an id, carries a
 * CreatedDate, and holds Values as string-to-string pairs, unlike the object values in
 * AuditLogModel.
 */
using System;
using System.Collections.Generic;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class AuditLogDto
{
    public string UserName { get; set; }
    public string UserEmail { get; set; }
    public string Module { get; set; }
    public ActionType Type { get; set; }
    public DateTime CreatedDate { get; set; }
    public IDictionary<string,string> Values { get; set; }
}
