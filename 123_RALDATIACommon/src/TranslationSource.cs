using System.ComponentModel;
using System.Globalization;

namespace RALDATIA.Common;

/// <summary>
/// The program's UI language. Setting it changes the UI culture that localized resources are read
/// with and tells bound views to read their texts again.
/// </summary>
public class TranslationSource : INotifyPropertyChanged
{
	public static TranslationSource Instance { get; } = new TranslationSource();

	public event PropertyChangedEventHandler PropertyChanged;

	public CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentUICulture;

	/// <summary>
	/// language is a culture name such as "en-US" or "de".
	/// </summary>
	public void SetLanguage(string language)
	{
		CurrentCulture = CultureInfo.GetCultureInfo(language);
		CultureInfo.CurrentUICulture = CurrentCulture;
		CultureInfo.DefaultThreadCurrentUICulture = CurrentCulture;
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
	}
}
