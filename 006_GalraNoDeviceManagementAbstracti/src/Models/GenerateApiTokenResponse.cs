/*
 * Returns the generated API token as a single string.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public class GenerateApiTokenResponse
{
    public string Token { get; set; }
}
