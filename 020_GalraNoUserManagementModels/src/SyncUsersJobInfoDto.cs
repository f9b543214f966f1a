/*
 * User sync job state; all three fields are nullable, so an unknown start, end or status stays
 * null.
 */
using System;
using GalraNo.Common.Models.Enums;

namespace GalraNo.UserManagement.Models;

public class SyncUsersJobInfoDto
{
    public DateTime? StartTimestamp { get; set; }
    public DateTime? EndTimestamp { get; set; }
    public ImportEntityStatus? Status { get; set; }
}
