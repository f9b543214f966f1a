using System.Reflection;

namespace RALDATIA.Common.Extensions;

public static class EnumExtensions
{
	/// <summary>
	/// The member's EnumDescription text, or its name when it has none.
	/// </summary>
	public static string GetDescription(this Enum value)
	{
		var field = value.GetType().GetField(value.GetMemberName());
		return field?.GetCustomAttribute<EnumDescriptionAttribute>()?.Description ?? value.GetMemberName();
	}

	/// <summary>
	/// The member the enum declares first for the value (its own member, not an alias added after
	/// it), where ToString() may give any of the value's names.
	/// </summary>
	public static string GetMemberName(this Enum value) =>
		value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
			.Where(f => f.GetValue(null).Equals(value)).MinBy(f => f.MetadataToken)?.Name ?? value.ToString();
}
