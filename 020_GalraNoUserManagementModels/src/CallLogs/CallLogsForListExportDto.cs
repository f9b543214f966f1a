/*
 * Extends the call log list row with RecordingPaths held as one string for export.
 */
namespace GalraNo.UserManagement.Models.CallLogs;

public class CallLogsForListExportDto : CallLogsForListDto
{
    public string RecordingPaths { get; set; }
}
