/*
 * Pairs the retention periods for call logs and for call recordings as integers.
 */
namespace GalraNo.UserManagement.Models.CallLogs;

public class CallLogsRetentionPolicyDto
{
    public int LogRetentionPeriod { get; set; }
    public int RecordingsRetentionPeriod { get; set; }
}
