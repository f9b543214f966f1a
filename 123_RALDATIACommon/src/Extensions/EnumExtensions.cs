using System.Reflection;

namespace RALDATIA.Common.Extensions;

public static class EnumExtensions
{
	/// <summary>
	/// The member's EnumDescription text, or its name when it has none.
	/// </summary>
	public static string GetDescription(this Enum value)
	{
		var field = value.GetType().GetField(value.ToString());
		return field?.GetCustomAttribute<EnumDescriptionAttribute>()?.Description ?? value.ToString();
	}
}
