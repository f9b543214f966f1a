/*
 * Holds a single refresh token string.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class RefreshTokenDto
    {
        /// <summary>
        /// refresh токен
        /// </summary>
        public string RefreshToken { get; set; }
    }
}
