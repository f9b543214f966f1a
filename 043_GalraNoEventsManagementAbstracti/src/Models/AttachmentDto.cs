/*
 * Attachment held fully in memory: a file name, a content type and the raw bytes.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class AttachmentDto
{
    public string Name { get; set; }

    public string ContentType { get; set; }

    public byte[] Content { get; set; }
}
