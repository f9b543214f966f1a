namespace RALDATIA.Common.Extensions;

public static class AppSettingsProviderExtensions
{
	public const string DisableServerCertificateValidationKey = "Application.DisableServerCertificateValidation";

	/// <summary>
	/// Whether outgoing HTTPS calls accept any server certificate; off unless set.
	/// </summary>
	public static bool GetDisableServerCertificateValidation(this IAppSettingsProvider appSettings)
	{
		return appSettings.GetValueOrDefault(DisableServerCertificateValidationKey, false);
	}
}
