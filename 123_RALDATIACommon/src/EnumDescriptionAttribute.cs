namespace RALDATIA.Common;

/// <summary>
/// Text shown for an enum member; read with <see cref="Extensions.EnumExtensions.GetDescription"/>.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumDescriptionAttribute : Attribute
{
	public EnumDescriptionAttribute(string description)
	{
		Description = description;
	}

	public string Description { get; }
}
