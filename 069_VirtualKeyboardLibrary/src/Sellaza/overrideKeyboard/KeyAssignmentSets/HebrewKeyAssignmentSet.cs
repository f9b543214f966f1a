/*
 * Supplies the key models for a Hebrew on-screen keyboard by overriding the base assignment set's
 * per-key properties. Each property builds a KeyModelWithThreeGlyphs on first read and stores it
 * in a backing field. The class uses that field but does not declare it, so it comes from the base
 * class, and later reads return the same instance. The three flag properties report the layout
 * identity, right-to-left flow and that no AltGr level is used, and every key here leaves its
 * third glyph and third name as empty strings.
 */
using System.Windows;
using VirtualKeyboardLibrary;
using ViewModels = Sellaza.VirtualKeyboard.ViewModels;

namespace Sellaza.overrideKeyboard.KeyAssignmentSets
{
	/// <summary>
	/// Holds no state of its own; every key model it hands out is cached in a base class field
	/// named after the key.
	/// </summary>
	public class HebrewKeyAssignmentSet : VirtualKeyboard.KeyAssignmentSets.KeyAssignmentSet
	{
		/// <summary>
		/// Adds no setup beyond the parameterless base constructor; the key models are created by
		/// the getters below, not here.
		/// </summary>
		public HebrewKeyAssignmentSet() : base()
		{
		}
		/// <summary>
		/// False agrees with the key data: every key below passes an empty string for its third
		/// glyph and its third name.
		/// </summary>
		public override bool IsAltGrKeyUsed { get => false; }
		/// <summary>
		/// Identifies this set as the Hebrew member of the shared WhichKeyboardLayout enumeration.
		/// </summary>
		public override WhichKeyboardLayout KeyboardLayout { get => WhichKeyboardLayout.Hebrew; }
		/// <summary>
		/// RightToLeft is the WPF System.Windows.FlowDirection value; an element that takes it
		/// arranges its content from right to left.
		/// </summary>
		public override FlowDirection FlowDirection { get => FlowDirection.RightToLeft; }

		/// <summary>
		/// Lazy pattern repeated by every key: while vk_Oem3 is null, the right side of ??
		/// constructs the model, assigns it to the field and yields it. For example, the first read
		/// builds a model with glyphs ";", "~" and "", and the second read finds the field set and
		/// returns that same object. Arguments are the key id, three glyphs, then one name per
		/// glyph in the same order.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_Oem3 { get => vk_Oem3 ?? (vk_Oem3 = new ViewModels.KeyModelWithThreeGlyphs("VK_Oem3", ";", "~", "",
											"Semicolon", "Tilde", "")); }
		/// <summary>
		/// Digit keys carry the digit as first glyph and a symbol as second, each with a matching
		/// name, while the third pair stays empty.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_1 { get => vk_1 ?? (vk_1 = new ViewModels.KeyModelWithThreeGlyphs("VK_1", "1", "!", "",
											"digit ONE", "Exclamation Mark", "")); }
		public override ViewModels.KeyModel KeyVK_2 { get => vk_2 ?? (vk_2 = new ViewModels.KeyModelWithThreeGlyphs("VK_2", "2", "@", "",
											"digit TWO", "At sign", "")); }
		public override ViewModels.KeyModel KeyVK_3 { get => vk_3 ?? (vk_3 = new ViewModels.KeyModelWithThreeGlyphs("VK_3", "3", "#", "",
											"digit THREE", "Number sign", "")); }
		/// <summary>
		/// The second glyph of 4 is the new sheqel sign, the only currency symbol in this set.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_4 { get => vk_4 ?? (vk_4 = new ViewModels.KeyModelWithThreeGlyphs("VK_4", "4", "₪", "",
											"digit FOUR", "New Sheqel sign", "")); }
		public override ViewModels.KeyModel KeyVK_5 { get => vk_5 ?? (vk_5 = new ViewModels.KeyModelWithThreeGlyphs("VK_5", "5", "%", "",
											"digit FIVE", "Percent sign", "")); }
		public override ViewModels.KeyModel KeyVK_6 { get => vk_6 ?? (vk_6 = new ViewModels.KeyModelWithThreeGlyphs("VK_6", "6", "^", "",
											"digit SIX", "Circumflex accent", "")); }
		public override ViewModels.KeyModel KeyVK_7 { get => vk_7 ?? (vk_7 = new ViewModels.KeyModelWithThreeGlyphs("VK_7", "7", "&", "",
											"digit SEVEN", "Ampersand", "")); }
		public override ViewModels.KeyModel KeyVK_8 { get => vk_8 ?? (vk_8 = new ViewModels.KeyModelWithThreeGlyphs("VK_8", "8", "*", "",
											"digit EIGHT", "Asterisk", "")); }
		public override ViewModels.KeyModel KeyVK_9 { get => vk_9 ?? (vk_9 = new ViewModels.KeyModelWithThreeGlyphs("VK_9", "9", ")", "",
											"digit NINE", "Right Parenthesis", "")); }
		public override ViewModels.KeyModel KeyVK_0 { get => vk_0 ?? (vk_0 = new ViewModels.KeyModelWithThreeGlyphs("VK_0", "0", "(", "",
											"digit ZERO", "Left Parenthesis", "")); }
		public override ViewModels.KeyModel KeyVK_OemMinus { get => vk_OemMinus ?? (vk_OemMinus = new ViewModels.KeyModelWithThreeGlyphs("VK_OemMinus", "-", "_", "",
											"Hyphen-Minus", "Underscore", "")); }
		public override ViewModels.KeyModel KeyVK_OemPlus { get => vk_OemPlus ?? (vk_OemPlus = new ViewModels.KeyModelWithThreeGlyphs("VK_OemPlus", "=", "+", "",
											"Equals sign", "Plus sign", "")); }
		/// <summary>
		/// Q and W put punctuation first and a Latin capital second, but their second and third
		/// names are empty, so only the first glyph has a description.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_Q { get => vk_Q ?? (vk_Q = new ViewModels.KeyModelWithThreeGlyphs("VK_Q", "/", "Q", "",
											"Solidus", "", "")); }
		public override ViewModels.KeyModel KeyVK_W { get => vk_W ?? (vk_W = new ViewModels.KeyModelWithThreeGlyphs("VK_W", "'", "W", "",
											"Apostrophe", "", "")); }
		/// <summary>
		/// The keys E to P, A to L, Oem1 and Z to M each hold a single Hebrew letter as first glyph
		/// and leave the other two glyphs and names empty.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_E { get => vk_E ?? (vk_E = new ViewModels.KeyModelWithThreeGlyphs("VK_E", "ק", "", "",
											"Hebrew Letter Qof", "", "")); }
		public override ViewModels.KeyModel KeyVK_R { get => vk_R ?? (vk_R = new ViewModels.KeyModelWithThreeGlyphs("VK_R", "ר", "", "",
											"Hebrew Letter Resh", "", "")); }
		public override ViewModels.KeyModel KeyVK_T { get => vk_T ?? (vk_T = new ViewModels.KeyModelWithThreeGlyphs("VK_T", "א", "", "",
											"Hebrew Letter Alef", "", "")); }
		public override ViewModels.KeyModel KeyVK_Y { get => vk_Y ?? (vk_Y = new ViewModels.KeyModelWithThreeGlyphs("VK_Y", "ט", "", "",
											"Hebrew Letter Tet", "", "")); }
		public override ViewModels.KeyModel KeyVK_U { get => vk_U ?? (vk_U = new ViewModels.KeyModelWithThreeGlyphs("VK_U", "ו", "", "",
											"Hebrew Letter Vav", "", "")); }
		public override ViewModels.KeyModel KeyVK_I { get => vk_I ?? (vk_I = new ViewModels.KeyModelWithThreeGlyphs("VK_I", "ן", "", "",
											"Hebrew Letter Final Nun", "", "")); }
		public override ViewModels.KeyModel KeyVK_O { get => vk_O ?? (vk_O = new ViewModels.KeyModelWithThreeGlyphs("VK_O", "ם", "", "",
											"Hebrew Letter Final Mem", "", "")); }
		public override ViewModels.KeyModel KeyVK_P { get => vk_P ?? (vk_P = new ViewModels.KeyModelWithThreeGlyphs("VK_P", "פ", "", "",
											"Hebrew Letter Pe", "", "")); }
		/// <summary>
		/// Both bracket keys keep the square bracket first and the curly bracket second.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_OemOpenBrackets { get => vk_OemOpenBrackets ?? (vk_OemOpenBrackets = new ViewModels.KeyModelWithThreeGlyphs("VK_OemOpenBracket", "[", "{", "",
											"Left Square Bracket", "Left Curly Bracket", "")); }
		public override ViewModels.KeyModel KeyVK_Oem6 { get => vk_Oem6 ?? (vk_Oem6 = new ViewModels.KeyModelWithThreeGlyphs("VK_Oem6", "]", "}", "",
											"Right Square Bracket", "Right Curly Bracket", "")); }
		public override ViewModels.KeyModel KeyVK_A { get => vk_A ?? (vk_A = new ViewModels.KeyModelWithThreeGlyphs("VK_A", "ש", "", "",
											"Hebrew Letter Shin", "", "")); }
		public override ViewModels.KeyModel KeyVK_S { get => vk_S ?? (vk_S = new ViewModels.KeyModelWithThreeGlyphs("VK_S", "ד", "", "",
											"Hebrew Letter Dalet", "", "")); }
		public override ViewModels.KeyModel KeyVK_D { get => vk_D ?? (vk_D = new ViewModels.KeyModelWithThreeGlyphs("VK_D", "ג", "", "",
											"Hebrew Letter Gimel", "", "")); }
		public override ViewModels.KeyModel KeyVK_F { get => vk_F ?? (vk_F = new ViewModels.KeyModelWithThreeGlyphs("VK_F", "כ", "", "",
											"Hebrew Letter Kaf", "", "")); }
		public override ViewModels.KeyModel KeyVK_G { get => vk_G ?? (vk_G = new ViewModels.KeyModelWithThreeGlyphs("VK_G", "ע", "", "",
											"Hebrew Letter Ayin", "", "")); }
		public override ViewModels.KeyModel KeyVK_H { get => vk_H ?? (vk_H = new ViewModels.KeyModelWithThreeGlyphs("VK_H", "י", "", "",
											"Hebrew Letter Yod", "", "")); }
		public override ViewModels.KeyModel KeyVK_J { get => vk_J ?? (vk_J = new ViewModels.KeyModelWithThreeGlyphs("VK_J", "ח", "", "",
											"Hebrew Letter Het", "", "")); }
		public override ViewModels.KeyModel KeyVK_K { get => vk_K ?? (vk_K = new ViewModels.KeyModelWithThreeGlyphs("VK_K", "ל", "", "",
											"Hebrew Letter Lamed", "", "")); }
		public override ViewModels.KeyModel KeyVK_L { get => vk_L ?? (vk_L = new ViewModels.KeyModelWithThreeGlyphs("VK_L", "ך", "", "",
											"Hebrew Letter Final Kaf", "", "")); }
		/// <summary>
		/// Although its name suggests punctuation, Oem1 carries the final pe as its only glyph.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_Oem1 { get => vk_Oem1 ?? (vk_Oem1 = new ViewModels.KeyModelWithThreeGlyphs("VK_Oem1", "ף", "", "",
											"Hebrew Letter Final Pe", "", "")); }
		/// <summary>
		/// The second glyph "\"" is the C# escape for a double quote; this key also supplies the
		/// comma.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_Oem7 { get => vk_Oem7 ?? (vk_Oem7 = new ViewModels.KeyModelWithThreeGlyphs("VK_Oem7", ",", "\"", "",
											"Comma", "Double-Quotation mark", "")); }
		public override ViewModels.KeyModel KeyVK_Z { get => vk_Z ?? (vk_Z = new ViewModels.KeyModelWithThreeGlyphs("VK_Z", "ז", "", "",
											"Hebrew Letter Zayin", "", "")); }
		public override ViewModels.KeyModel KeyVK_X { get => vk_X ?? (vk_X = new ViewModels.KeyModelWithThreeGlyphs("VK_X", "ס", "", "",
											"Hebrew Letter Samekh", "", "")); }
		public override ViewModels.KeyModel KeyVK_C { get => vk_C ?? (vk_C = new ViewModels.KeyModelWithThreeGlyphs("VK_C", "ב", "", "",
											"Hebrew Letter Bet", "", "")); }
		public override ViewModels.KeyModel KeyVK_V { get => vk_V ?? (vk_V = new ViewModels.KeyModelWithThreeGlyphs("VK_V", "ה", "", "",
											"Hebrew Letter He", "", "")); }
		public override ViewModels.KeyModel KeyVK_B { get => vk_B ?? (vk_B = new ViewModels.KeyModelWithThreeGlyphs("VK_B", "נ", "", "",
											"Hebrew Letter Nun", "", "")); }
		public override ViewModels.KeyModel KeyVK_N { get => vk_N ?? (vk_N = new ViewModels.KeyModelWithThreeGlyphs("VK_N", "מ", "", "",
											"Hebrew Letter Mem", "", "")); }
		public override ViewModels.KeyModel KeyVK_M { get => vk_M ?? (vk_M = new ViewModels.KeyModelWithThreeGlyphs("VK_M", "צ", "", "",
											"Hebrew Letter Tsadi", "", "")); }
		/// <summary>
		/// The comma and period keys pair a Hebrew letter with an angle bracket: tav with
		/// greater-than here, final tsadi with less-than on the next key.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_OemComma { get => vk_OemComma ?? (vk_OemComma = new ViewModels.KeyModelWithThreeGlyphs("VK_OemComma", "ת", ">", "",
											"Hebrew Letter Tav", "Greater-than sign", "")); }
		public override ViewModels.KeyModel KeyVK_OemPeriod { get => vk_OemPeriod ?? (vk_OemPeriod = new ViewModels.KeyModelWithThreeGlyphs("VK_OemPeriod", "ץ", "<", "",
											"Hebrew Letter Final Tsadi", "Less-than sign", "")); }
		/// <summary>
		/// Together with the comma on Oem7, this key supplies the period and question mark, since
		/// the OemComma and OemPeriod keys carry Hebrew letters as their first glyph.
		/// </summary>
		public override ViewModels.KeyModel KeyVK_OemQuestion { get => vk_OemQuestion ?? (vk_OemQuestion = new ViewModels.KeyModelWithThreeGlyphs("VK_OemQuestion", ".", "?", "",
											"Period", "Question Mark", "")); }
	}
}
