/*
 * Contract with a refresh token setter and a read-only getter.
 */
namespace RALDATIA.Services
{
	public interface IRefreshTokenStorage
	{
		void SetRefreshToken(string refreshToken);
		string RefreshToken { get; }
	}
}
