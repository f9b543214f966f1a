/*
 * Result of an access code check, carrying only a validity flag.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class ValidateAccessCodeResponse
    {
        public bool IsValid { get; set; }
    }
}
