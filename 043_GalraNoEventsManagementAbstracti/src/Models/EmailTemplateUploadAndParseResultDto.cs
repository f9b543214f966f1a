/*
 * Upload result pairing the stored file's Guid with its content as a string.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class EmailTemplateUploadAndParseResultDto
{
    public Guid FileId { get; set; }

    public string Content { get; set; }
}
