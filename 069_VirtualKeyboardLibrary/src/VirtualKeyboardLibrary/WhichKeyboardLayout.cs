namespace VirtualKeyboardLibrary
{
	/// <summary>
	/// The layouts the keyboard offers; each has its own key assignment set.
	/// </summary>
	public enum WhichKeyboardLayout
	{
		English,
		GermanAustrian,
		French,
		Italian,
		Hebrew
	}
}
