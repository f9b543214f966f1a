using System.Runtime.InteropServices;
using RALDATIA.WINAPI;

namespace VirtualKeyboardLibrary
{
	/// <summary>
	/// Types into the window that has the keyboard focus. The keyboard window never takes the focus
	/// (WS_EX_NOACTIVATE), so the input goes to the application the user is typing in.
	/// </summary>
	internal static class KeyboardInput
	{
		public const ushort VK_BACK = 0x08;
		public const ushort VK_TAB = 0x09;
		public const ushort VK_RETURN = 0x0D;

		/// <summary>
		/// Each character goes as a Unicode key down and key up, so the glyph arrives whatever the
		/// keyboard layout of the target application is.
		/// </summary>
		public static void Type(string text)
		{
			var inputs = new User32.INPUT[text.Length * 2];
			for (var i = 0; i < text.Length; i++)
			{
				inputs[i * 2] = KeyInput(0, text[i], User32.KEYEVENTF_UNICODE);
				inputs[i * 2 + 1] = KeyInput(0, text[i], User32.KEYEVENTF_UNICODE | User32.KEYEVENTF_KEYUP);
			}
			User32.SendInput((uint)inputs.Length, inputs, Marshal.SizeOf<User32.INPUT>());
		}

		public static void PressKey(ushort virtualKey)
		{
			var inputs = new[] { KeyInput(virtualKey, 0, 0), KeyInput(virtualKey, 0, User32.KEYEVENTF_KEYUP) };
			User32.SendInput((uint)inputs.Length, inputs, Marshal.SizeOf<User32.INPUT>());
		}

		private static User32.INPUT KeyInput(ushort virtualKey, ushort scan, uint flags)
		{
			return new User32.INPUT
			{
				type = User32.INPUT_KEYBOARD,
				U = new User32.InputUnion { ki = new User32.KEYBDINPUT { wVk = virtualKey, wScan = scan, dwFlags = flags } }
			};
		}
	}
}
