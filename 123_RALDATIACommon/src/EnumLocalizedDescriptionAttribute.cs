using RALDATIA.Common.Resources;

namespace RALDATIA.Common;

/// <summary>
/// Text shown for an enum member, taken from the Localization resources in the UI culture; the
/// resource name itself when the resources lack it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumLocalizedDescriptionAttribute : Attribute
{
	private readonly string _resourceName;

	public EnumLocalizedDescriptionAttribute(string resourceName)
	{
		_resourceName = resourceName;
	}

	public string Description => Localization.ResourceManager.GetString(_resourceName) ?? _resourceName;
}
