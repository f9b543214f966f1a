using System.Security.Cryptography;
using System.Text;

namespace RALDATIA.Common.Extensions;

public static class HashExtensions
{
	/// <summary>
	/// MD5 of the UTF-8 text as lower-case hex, e.g. for folder names derived from urls.
	/// </summary>
	public static string ToMd5(this string value)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(value ?? string.Empty)));
	}
}
