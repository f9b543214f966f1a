/*
 * Names a plugin and one of its commands, with the command data as a string.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PluginCommandDto
    {
        public string PluginName { get; set; }

        public string CommandName { get; set; }

        public string CommandData { get; set; }
    }
}
