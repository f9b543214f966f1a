/*
 * Request body that combines creating and uploading a file. It holds the raw content bytes plus
 * name, content type, an optional explicit file id, optional company and folder, and a Secured
 * flag.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models
{
    public class CreateAndUploadFileDto
    {
        public Guid? FileId { get; set; }
        public string Name { get; set; }
        public string ContentType { get; set; }
        public byte[] Content { get; set; }
        public Guid? CompanyId { get; set; }
        public Guid? FolderId { get; set; }
        public bool Secured { get; set; }
    }
}
