/*
 * Bundles a content stream with its name, content type and declared length.
 */
using System.IO;

namespace GalraNo.FileStorage.Abstractions.Models
{
    public class ContentDto
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public long ContentLength { get; set; }
        public Stream Content { get; set; }
    }
}
