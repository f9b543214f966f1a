/*
 * Holds the parameters for creating a file: name, content type, length, a single-part flag, and an
 * optional folder to create or restore.
 */
namespace RALDATIA.Agent.GalraNoClient.Commands
{
    public class CreateFileCommand
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public long ContentLength { get; set; }
        public bool SinglePart { get; set; }
        public bool CreateOrRestoreFolder { get; set; }
        public string FolderName { get; set; }
    }
}
