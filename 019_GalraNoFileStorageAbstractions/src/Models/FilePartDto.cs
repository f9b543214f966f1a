/*
 * One stored part of a file, given as Start and End positions and a checksum.
 */
namespace GalraNo.FileStorage.Abstractions.Models
{
    public class FilePartDto
    {
        public long Start { get; set; }

        public long End { get; set; }

        public string Checksum { get; set; }
    }
}
