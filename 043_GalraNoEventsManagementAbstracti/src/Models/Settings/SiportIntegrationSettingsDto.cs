/*
 * Siport integration switch plus its configuration, held as one string.
 */
namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public class SiportIntegrationSettingsDto
	{
        public bool SiportIntegration {  get; set; }

        public string SiportIntegrationConfig { get; set; }
    }
}
