/*
 * Payload that updates a file's name and content type and uploads new content bytes together.
 */
namespace GalraNo.FileStorage.Abstractions.Models
{
    public class UpdateAndUploadFileDto
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public byte[] Content { get; set; }
    }
}
