using System.Text;

namespace RALDATIA.Common;

/// <summary>
/// Tells whether bytes are well-formed UTF-8.
/// </summary>
public static class Utf8Checker
{
	private static readonly UTF8Encoding Strict = new(false, true);

	public static bool IsUtf8(byte[] buffer, int length)
	{
		try
		{
			Strict.GetCharCount(buffer, 0, length);
			return true;
		}
		catch (DecoderFallbackException)
		{
			return false;
		}
	}
}
