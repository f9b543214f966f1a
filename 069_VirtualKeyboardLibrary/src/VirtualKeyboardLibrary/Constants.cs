/*
 * Names the single-instance mutex and the command pipe, which share one string.
 */
namespace VirtualKeyboardLibrary
{
	public static class Constants
	{
		public static string MutexName = "evberia.virtual.keyboard";
		public static string NamedPipeName = MutexName;
	}
}
