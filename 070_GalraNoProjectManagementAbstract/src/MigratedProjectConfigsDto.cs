/*
 * Holds a version, two config strings (Config and PublishedConfig), and one flag for each string
 * telling whether it was migrated.
 */
namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class MigratedProjectConfigsDto
    {
        public int Version { get; set; }
        public bool ConfigMigrated { get; set; }
        public string Config { get; set; }

        public bool PublishedConfigMigrated { get; set; }
        public string PublishedConfig { get; set; }
    }
}
