/*
 * Supplies the French AZERTY key data for the virtual keyboard by overriding the per-key
 * properties of KeyAssignmentSet, each of which returns a KeyModel for one key position. Every key
 * property follows one lazy pattern: while its backing field, inherited from the base class, is
 * null, a read builds a KeyModelWithThreeGlyphs (or, for the Ctrl+Alt key, a CtrlAltKeyModel) and
 * stores it there, and later reads return that stored object. The properties are named after key
 * positions, not after the letter they produce, so KeyVK_Q yields a and A while KeyVK_A yields q
 * and Q. Two constant properties report the French layout and the use of AltGr, and several keys
 * fill a third glyph, such as € on KeyVK_E.
 */
using Sellaza.VirtualKeyboard.KeyAssignmentSets;
using Sellaza.VirtualKeyboard.ViewModels;

namespace Sellaza.overrideKeyboard.KeyAssignmentSets
{
    /// <summary>
    /// Each override replaces one key definition of the base set; any key property not overridden
    /// here keeps the base class implementation, as usual for C# virtual members.
    /// </summary>
    public class FrenchKeyAssignmentSet : KeyAssignmentSet
    {
        #region IsAltGrKeyUsed
        /// <summary>
        /// Constant true, consistent with this set filling a third glyph on keys such as KeyVK_2
        /// (~), KeyVK_3 (#), KeyVK_E (€) and KeyVK_Oem6 (¤).
        /// </summary>
        public override bool IsAltGrKeyUsed
        {
            get { return true; }
        }
        #endregion IsAltGrKeyUsed

        #region KeyboardLayout
        /// <summary>
        /// Gets the keyboard layout that this class provides the key layout and data for.
        /// </summary>
        public override VirtualKeyboardLibrary.WhichKeyboardLayout KeyboardLayout
        {
            // No state is read, so every instance reports the same French value regardless of
            // whether any key property has been built yet.
            get { return VirtualKeyboardLibrary.WhichKeyboardLayout.French; }
        }
        #endregion KeyboardLayout

        #region KeyVK_Oem3 override
        /// <summary>
        /// Top-left key of the digit row; its plain and Shift glyph slots both hold ², so these two
        /// slots carry the same character on this key.
        /// </summary>
        public override KeyModel KeyVK_Oem3
        {
            get
            {
                // The check is against a field the class inherits rather than declares, so if the
                // base class or other code has already assigned vk_Oem3, construction is skipped
                // and that existing model is returned.
                if (vk_Oem3 == null)
                {
                    // Arguments run: key name string, three glyph strings, then three text
                    // strings; read in order, the glyphs match an AZERTY key's plain, Shift and
                    // AltGr characters, which holds for the other keys below too.
                    vk_Oem3 = new KeyModelWithThreeGlyphs(
                        "VK_Oem3",
                        "²", "²", "",
                        "Grace Accent",
                        "Tilde",
                        "");
                }
                // The stored object is returned on this read and on every later one, so callers
                // comparing references see one instance per key for the life of this set.
                return vk_Oem3;
            }
        }
        #endregion KeyVK_Oem3 override

        #region KeyVK_OemMinus override
        /// <summary>
        /// ) plain, ° with Shift and ] in the third slot; this ] pairs with the [ placed on
        /// KeyVK_5.
        /// </summary>
        public override KeyModel KeyVK_OemMinus
        {
            get
            {
                if (vk_OemMinus == null)
                {
                    vk_OemMinus = new KeyModelWithThreeGlyphs(
                        "VK_OemMinus",
                        ")", "°", "]",
                        "Right Parenthesis",
                        "Degree Sign",
                        "");
                }
                return vk_OemMinus;
            }
        }
        #endregion KeyVK_OemMinus override

        #region KeyVK_OemPlus override
        /// <summary>
        /// Last key of the digit row: = plain, + with Shift and } in the third slot, pairing with
        /// the { on KeyVK_4.
        /// </summary>
        public override KeyModel KeyVK_OemPlus
        {
            get
            {
                if (vk_OemPlus == null)
                {
                    vk_OemPlus = new KeyModelWithThreeGlyphs(
                        "VK_OemPlus",
                        "=", "+", "}",
                        "Plus sign",
                        "Equals sign",
                        "");
                }
                return vk_OemPlus;
            }
        }
        #endregion KeyVK_OemPlus override

        #region KeyVK_1 override
        /// <summary>
        /// On this layout the digit row yields symbols unshifted and digits only with Shift, so
        /// KeyVK_1 gives &amp; plain and 1 shifted, the reverse of a QWERTY digit row.
        /// </summary>
        public override KeyModel KeyVK_1
        {
            get
            {
                if (vk_1 == null)
                {
                    vk_1 = new KeyModelWithThreeGlyphs(
                        "VK_1",
                        "&", "1", "",
                        "١ ONE",
                        "Exclamation Mark",
                        "");
                }
                return vk_1;
            }
        }
        #endregion KeyVK_1 override

        #region KeyVK_2 override
        /// <summary>
        /// é plain, 2 with Shift and ~ in the third slot; this is the first digit-row key whose
        /// third glyph string is filled.
        /// </summary>
        public override KeyModel KeyVK_2
        {
            get
            {
                if (vk_2 == null)
                {
                    // Same lazy construction as the keys above; only the glyph strings and text
                    // strings differ.
                    vk_2 = new KeyModelWithThreeGlyphs(
                        "VK_2",
                        "é", "2", "~",
                        "digit TWO",
                        "At sign",
                        "");
                }
                return vk_2;
            }
        }
        #endregion KeyVK_2 override

        #region KeyVK_3 override
        /// <summary>
        /// The plain glyph is a double quote, written with a backslash escape inside the C# string
        /// literal so the model receives the single character; # fills the third slot.
        /// </summary>
        public override KeyModel KeyVK_3
        {
            get
            {
                if (vk_3 == null)
                {
                    vk_3 = new KeyModelWithThreeGlyphs(
                        "VK_3",
                        "\"", "3", "#",
                        "digit THREE",
                        "Number sign",
                        "");
                }
                return vk_3;
            }
        }
        #endregion KeyVK_3 override

        #region KeyVK_4 override
        /// <summary>
        /// The plain glyph is an apostrophe, which needs no escape inside a double-quoted C#
        /// string; { fills the third slot.
        /// </summary>
        public override KeyModel KeyVK_4
        {
            get
            {
                if (vk_4 == null)
                {
                    vk_4 = new KeyModelWithThreeGlyphs(
                        "VK_4",
                        "'", "4", "{",
                        "digit FOUR",
                        "Dollar sign",
                        "");
                }
                return vk_4;
            }
        }
        #endregion KeyVK_4 override

        #region KeyVK_5 override
        /// <summary>
        /// ( plain, 5 with Shift and [ third; with KeyVK_4, KeyVK_OemMinus and KeyVK_OemPlus this
        /// places both bracket pairs, [ ] and { }, on third glyphs only.
        /// </summary>
        public override KeyModel KeyVK_5
        {
            get
            {
                if (vk_5 == null)
                {
                    vk_5 = new KeyModelWithThreeGlyphs(
                        "VK_5",
                        "(", "5", "[",
                        "digit FIVE",
                        "Percent sign",
                        "");
                }
                return vk_5;
            }
        }
        #endregion KeyVK_5 override

        #region KeyVK_6 override
        /// <summary>
        /// - plain, 6 with Shift and | as the third glyph; the hyphen is the only minus-like
        /// character on the digit row here.
        /// </summary>
        public override KeyModel KeyVK_6
        {
            get
            {
                if (vk_6 == null)
                {
                    vk_6 = new KeyModelWithThreeGlyphs(
                        "VK_6",
                        "-", "6", "|",
                        "digit SIX",
                        "Circumflex accent",
                        "");
                }
                return vk_6;
            }
        }
        #endregion KeyVK_6 override

        #region KeyVK_7 override
        /// <summary>
        /// è plain, 7 with Shift and a backtick as the third glyph.
        /// </summary>
        public override KeyModel KeyVK_7
        {
            get
            {
                if (vk_7 == null)
                {
                    vk_7 = new KeyModelWithThreeGlyphs(
                        "VK_7",
                        "è", "7", "`",
                        "digit SEVEN",
                        "Ampersand",
                        "");
                }
                return vk_7;
            }
        }
        #endregion KeyVK_7 override

        #region KeyVK_8 override
        /// <summary>
        /// The third glyph is a backslash, written as two backslashes because C# treats a single
        /// one as an escape; the string holds one character.
        /// </summary>
        public override KeyModel KeyVK_8
        {
            get
            {
                if (vk_8 == null)
                {
                    vk_8 = new KeyModelWithThreeGlyphs(
                        "VK_8",
                        "_", "8", "\\",
                        "digit EIGHT",
                        "Asterisk",
                        "");
                }
                return vk_8;
            }
        }
        #endregion KeyVK_8 override

        #region KeyVK_9 override
        /// <summary>
        /// ç plain, 9 with Shift and ^ third; the same ^ is also the plain glyph of
        /// KeyVK_OemOpenBrackets, so a search of glyphs for ^ matches two keys.
        /// </summary>
        public override KeyModel KeyVK_9
        {
            get
            {
                if (vk_9 == null)
                {
                    vk_9 = new KeyModelWithThreeGlyphs(
                        "VK_9",
                        "ç", "9", "^",
                        "digit NINE",
                        "Left Parenthesis",
                        "");
                }
                return vk_9;
            }
        }
        #endregion KeyVK_9 override

        #region KeyVK_0 override
        /// <summary>
        /// à plain, 0 with Shift and @ third; this @ is the first character listed in the Ctrl+Alt
        /// key label at the end of the file.
        /// </summary>
        public override KeyModel KeyVK_0
        {
            get
            {
                if (vk_0 == null)
                {
                    vk_0 = new KeyModelWithThreeGlyphs(
                        "VK_0",
                        "à", "0", "@",
                        "digit ZERO",
                        "Right Parenthesis",
                        "");
                }
                return vk_0;
            }
        }
        #endregion KeyVK_0 override

        #region KeyVK_Oem8 override
        /// <summary>
        /// * plain and µ with Shift; among the glyph strings in this set, µ appears only on this
        /// key.
        /// </summary>
        public override KeyModel KeyVK_Oem8
        {
            get
            {
                if (vk_Oem8 == null)
                {
                    vk_Oem8 = new KeyModelWithThreeGlyphs(
                        "VK_Oem8",
                        "*", "µ", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_Oem8;
            }
        }
        #endregion KeyVK_Oem8 override

        #region KeyVK_Oem7 override
        /// <summary>
        /// ù plain and % with Shift; on AZERTY this is the home-row key just right of m, which here
        /// lives on KeyVK_Oem1.
        /// </summary>
        public override KeyModel KeyVK_Oem7
        {
            get
            {
                if (vk_Oem7 == null)
                {
                    vk_Oem7 = new KeyModelWithThreeGlyphs(
                        "VK_Oem7",
                        "ù", "%", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_Oem7;
            }
        }
        #endregion KeyVK_Oem7 override

        #region KeyVK_Oem1 override
        /// <summary>
        /// The letter m is placed on KeyVK_Oem1, not on KeyVK_M, because properties follow key
        /// positions and on AZERTY m occupies the position of the US semicolon key.
        /// </summary>
        public override KeyModel KeyVK_Oem1
        {
            get
            {
                if (vk_Oem1 == null)
                {
                    // Upper case comes from the second glyph string, M here; no case conversion is
                    // done in this class, so each letter key spells out both forms.
                    vk_Oem1 = new KeyModelWithThreeGlyphs(
                        "VK_Oem1",
                        "m", "M", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_Oem1;
            }
        }
        #endregion KeyVK_Oem1 override

        #region KeyVK_OemComma override
        /// <summary>
        /// Part of the bottom row, which spans eleven properties from KeyVK_Z to KeyVK_OemSlash
        /// holding &lt; w x c v b n , ; : ! in that order; this one gives , plain and ? with Shift.
        /// </summary>
        public override KeyModel KeyVK_OemComma
        {
            get
            {
                if (vk_OemComma == null)
                {
                    vk_OemComma = new KeyModelWithThreeGlyphs(
                        "vk_OemComma",
                        ",", "?", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_OemComma;
            }
        }
        #endregion KeyVK_OemComma override

        #region KeyVK_OemPeriod override
        /// <summary>
        /// ; plain and . with Shift, so on this layout the period is a shifted glyph.
        /// </summary>
        public override KeyModel KeyVK_OemPeriod
        {
            get
            {
                if (vk_OemPeriod == null)
                {
                    vk_OemPeriod = new KeyModelWithThreeGlyphs(
                        "vk_OemPeriod",
                        ";", ".", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_OemPeriod;
            }
        }
        #endregion KeyVK_OemPeriod override

        #region KeyVK_OemQuestion override
        /// <summary>
        /// : plain and / with Shift; the slash is reached only through Shift on this set.
        /// </summary>
        public override KeyModel KeyVK_OemQuestion
        {
            get
            {
                if (vk_OemQuestion == null)
                {
                    vk_OemQuestion = new KeyModelWithThreeGlyphs(
                        "vk_OemQuestion",
                        ":", "/", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_OemQuestion;
            }
        }
        #endregion KeyVK_OemQuestion override

        #region KeyVK_OemSlash override
        /// <summary>
        /// ! plain and § with Shift; this is the eleventh and last bottom-row position in the
        /// sequence started at KeyVK_Z.
        /// </summary>
        public override KeyModel KeyVK_OemSlash
        {
            get
            {
                if (vk_OemSlash == null)
                {
                    vk_OemSlash = new KeyModelWithThreeGlyphs(
                        "VK_OemSlash",
                        "!", "§", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_OemSlash;
            }
        }
        #endregion KeyVK_OemSlash override

        #region KeyVK_Z override
        /// <summary>
        /// KeyVK_Z holds &lt; and &gt; rather than a letter, which is why each later bottom-row
        /// property carries the letter one step back in QWERTY order, for example w on KeyVK_X.
        /// </summary>
        public override KeyModel KeyVK_Z
        {
            get
            {
                if (vk_Z == null)
                {
                    vk_Z = new KeyModelWithThreeGlyphs(
                        "vk_Z",
                        "<", ">", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_Z;
            }
        }
        #endregion KeyVK_Z override

        #region KeyVK_Q override
        /// <summary>
        /// KeyVK_Q gives a and A: AZERTY swaps a with q, and the swap is expressed by which
        /// property builds which glyphs, while the key name string stays VK_Q.
        /// </summary>
        public override KeyModel KeyVK_Q
        {
            get
            {
                if (vk_Q == null)
                {
                    vk_Q = new KeyModelWithThreeGlyphs(
                        "VK_Q",
                        "a", "A", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_Q;
            }
        }
        #endregion KeyVK_Q override

        #region KeyVK_W override
        /// <summary>
        /// KeyVK_W gives z and Z, since AZERTY puts z at the position QWERTY uses for w.
        /// </summary>
        public override KeyModel KeyVK_W
        {
            get
            {
                if (vk_W == null)
                {
                    vk_W = new KeyModelWithThreeGlyphs(
                        "VK_W",
                        "z", "Z", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_W;
            }
        }
        #endregion KeyVK_W override

        #region KeyVK_E override
        /// <summary>
        /// e plain, E with Shift and € in the third slot; among the letter keys of this set, only
        /// this one fills its third glyph string.
        /// </summary>
        public override KeyModel KeyVK_E
        {
            get
            {
                if (vk_E == null)
                {
                    vk_E = new KeyModelWithThreeGlyphs(
                        "VK_E",
                        "e", "E", "€",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_E;
            }
        }
        #endregion KeyVK_E override

        #region KeyVK_R override
        /// <summary>
        /// The letters r, t, y, u, i, o and p keep their QWERTY positions, so these properties
        /// produce the letter their name suggests.
        /// </summary>
        public override KeyModel KeyVK_R
        {
            get
            {
                if (vk_R == null)
                {
                    vk_R = new KeyModelWithThreeGlyphs(
                        "VK_R",
                        "r", "R", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_R;
            }
        }
        #endregion KeyVK_R override

        #region KeyVK_T override
        public override KeyModel KeyVK_T
        {
            get
            {
                if (vk_T == null)
                {
                    vk_T = new KeyModelWithThreeGlyphs(
                        "VK_T",
                        "t", "T", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                // Returns the model cached by the preceding null check, as every key property in
                // this class does.
                return vk_T;
            }
        }
        #endregion KeyVK_T override

        #region KeyVK_Y override
        public override KeyModel KeyVK_Y
        {
            get
            {
                if (vk_Y == null)
                {
                    vk_Y = new KeyModelWithThreeGlyphs(
                        "VK_Y",
                        "y", "Y", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_Y;
            }
        }
        #endregion KeyVK_Y override

        #region KeyVK_U override
        public override KeyModel KeyVK_U
        {
            get
            {
                if (vk_U == null)
                {
                    // Built only on the first read of KeyVK_U while the field is null; later reads
                    // go straight to the return.
                    vk_U = new KeyModelWithThreeGlyphs(
                        "VK_U",
                        "u", "U", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_U;
            }
        }
        #endregion KeyVK_U override

        #region KeyVK_I override
        public override KeyModel KeyVK_I
        {
            get
            {
                if (vk_I == null)
                {
                    vk_I = new KeyModelWithThreeGlyphs(
                        "VK_I",
                        "i", "I", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_I;
            }
        }
        #endregion KeyVK_I override

        #region KeyVK_O override
        public override KeyModel KeyVK_O
        {
            get
            {
                if (vk_O == null)
                {
                    vk_O = new KeyModelWithThreeGlyphs(
                        "VK_O",
                        "o", "O", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_O;
            }
        }
        #endregion KeyVK_O override

        #region KeyVK_P override
        /// <summary>
        /// p closes the top letter row; the two positions after it are overridden below with ^ ¨
        /// and $ £ ¤.
        /// </summary>
        public override KeyModel KeyVK_P
        {
            get
            {
                if (vk_P == null)
                {
                    vk_P = new KeyModelWithThreeGlyphs(
                        "VK_P",
                        "p", "P", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_P;
            }
        }
        #endregion KeyVK_P override

        #region KeyVK_OemOpenBrackets override
        /// <summary>
        /// ^ plain and ¨ with Shift, taking the US left-bracket position; the key name string
        /// passed here is VK_OemOpenBracket, as written.
        /// </summary>
        public override KeyModel KeyVK_OemOpenBrackets
        {
            get
            {
                if (vk_OemOpenBrackets == null)
                {
                    vk_OemOpenBrackets = new KeyModelWithThreeGlyphs(
                        "VK_OemOpenBracket",
                        "^", "¨", "",
                        "Left Square Bracket",
                        "Left Curly Bracket",
                        "");
                }
                return vk_OemOpenBrackets;
            }
        }
        #endregion KeyVK_OemOpenBrackets override

        #region KeyVK_Oem6 override
        /// <summary>
        /// $ plain, £ with Shift and ¤ in the third slot, the only third glyph on a key outside the
        /// digit row other than € on KeyVK_E.
        /// </summary>
        public override KeyModel KeyVK_Oem6
        {
            get
            {
                if (vk_Oem6 == null)
                {
                    vk_Oem6 = new KeyModelWithThreeGlyphs(
                        "VK_Oem6",
                        "$", "£", "¤",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_Oem6;
            }
        }
        #endregion KeyVK_Oem6 override

        #region KeyVK_A override
        /// <summary>
        /// KeyVK_A gives q and Q, the other half of the a and q swap with KeyVK_Q.
        /// </summary>
        public override KeyModel KeyVK_A
        {
            get
            {
                if (vk_A == null)
                {
                    vk_A = new KeyModelWithThreeGlyphs(
                        "VK_A",
                        "q", "Q", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_A;
            }
        }
        #endregion KeyVK_A override

        #region KeyVK_S override
        /// <summary>
        /// The letters s, d, f, g, h, j, k and l keep their QWERTY positions, so these home-row
        /// properties differ only in their letter.
        /// </summary>
        public override KeyModel KeyVK_S
        {
            get
            {
                if (vk_S == null)
                {
                    vk_S = new KeyModelWithThreeGlyphs(
                        "VK_S",
                        "s", "S", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_S;
            }
        }
        #endregion KeyVK_S override

        #region KeyVK_D override
        public override KeyModel KeyVK_D
        {
            get
            {
                if (vk_D == null)
                {
                    vk_D = new KeyModelWithThreeGlyphs(
                        "VK_D",
                        "d", "D", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_D;
            }
        }
        #endregion KeyVK_D override

        #region KeyVK_F override
        public override KeyModel KeyVK_F
        {
            get
            {
                if (vk_F == null)
                {
                    vk_F = new KeyModelWithThreeGlyphs(
                        "VK_F",
                        "f", "F", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_F;
            }
        }
        #endregion KeyVK_F override

        #region KeyVK_G override
        public override KeyModel KeyVK_G
        {
            get
            {
                if (vk_G == null)
                {
                    vk_G = new KeyModelWithThreeGlyphs(
                        "VK_G",
                        "g", "G", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_G;
            }
        }
        #endregion KeyVK_G override

        #region KeyVK_H override
        public override KeyModel KeyVK_H
        {
            get
            {
                if (vk_H == null)
                {
                    vk_H = new KeyModelWithThreeGlyphs(
                        "VK_H",
                        "h", "H", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_H;
            }
        }
        #endregion KeyVK_H override

        #region KeyVK_J override
        public override KeyModel KeyVK_J
        {
            get
            {
                if (vk_J == null)
                {
                    vk_J = new KeyModelWithThreeGlyphs(
                        "VK_J",
                        "j", "J", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_J;
            }
        }
        #endregion KeyVK_J override

        #region KeyVK_K override
        public override KeyModel KeyVK_K
        {
            get
            {
                if (vk_K == null)
                {
                    vk_K = new KeyModelWithThreeGlyphs(
                        "VK_K",
                        "k", "K", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_K;
            }
        }
        #endregion KeyVK_K override

        #region KeyVK_L override
        /// <summary>
        /// After l the home row continues with m on KeyVK_Oem1 and ù on KeyVK_Oem7.
        /// </summary>
        public override KeyModel KeyVK_L
        {
            get
            {
                if (vk_L == null)
                {
                    vk_L = new KeyModelWithThreeGlyphs(
                        "VK_L",
                        "l", "L", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_L;
            }
        }
        #endregion KeyVK_L override

        #region KeyVK_M override
        /// <summary>
        /// KeyVK_M gives n rather than m, because the bottom row sits one position after the letter
        /// names; m itself is on KeyVK_Oem1.
        /// </summary>
        public override KeyModel KeyVK_M
        {
            get
            {
                if (vk_M == null)
                {
                    vk_M = new KeyModelWithThreeGlyphs(
                        "VK_M",
                        "n", "N", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_M;
            }
        }
        #endregion KeyVK_M override

        #region KeyVK_X override
        /// <summary>
        /// Worked trace: KeyVK_Z holds &lt; and &gt;, so KeyVK_X takes w, KeyVK_C takes x, KeyVK_V
        /// takes c, KeyVK_B takes v and KeyVK_N takes b.
        /// </summary>
        public override KeyModel KeyVK_X
        {
            get
            {
                if (vk_X == null)
                {
                    vk_X = new KeyModelWithThreeGlyphs(
                        "VK_X",
                        "w", "W", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_X;
            }
        }
        #endregion KeyVK_X override

        #region KeyVK_C override
        /// <summary>
        /// x on KeyVK_C, following the one-step shift of the bottom row.
        /// </summary>
        public override KeyModel KeyVK_C
        {
            get
            {
                if (vk_C == null)
                {
                    vk_C = new KeyModelWithThreeGlyphs(
                        "VK_C",
                        "x", "X", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_C;
            }
        }
        #endregion KeyVK_C override

        #region KeyVK_V override
        /// <summary>
        /// c on KeyVK_V, following the same shift.
        /// </summary>
        public override KeyModel KeyVK_V
        {
            get
            {
                if (vk_V == null)
                {
                    vk_V = new KeyModelWithThreeGlyphs(
                        "VK_V",
                        "c", "C", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_V;
            }
        }
        #endregion KeyVK_V override

        #region KeyVK_B override
        /// <summary>
        /// v on KeyVK_B, following the same shift.
        /// </summary>
        public override KeyModel KeyVK_B
        {
            get
            {
                if (vk_B == null)
                {
                    vk_B = new KeyModelWithThreeGlyphs(
                        "VK_B",
                        "v", "V", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_B;
            }
        }
        #endregion KeyVK_B override

        #region KeyVK_N override
        /// <summary>
        /// b on KeyVK_N; the next position, KeyVK_M, continues with n.
        /// </summary>
        public override KeyModel KeyVK_N
        {
            get
            {
                if (vk_N == null)
                {
                    vk_N = new KeyModelWithThreeGlyphs(
                        "VK_N",
                        "b", "B", "",
                        "Right Square Bracket",
                        "Right Curly Bracket",
                        "");
                }
                return vk_N;
            }
        }
        #endregion KeyVK_N override

        #region KeyVK_CtrlAlt override
        /// <summary>
        /// Unlike the other keys, this one builds a CtrlAltKeyModel from a key name and two label
        /// strings instead of three glyphs and three texts.
        /// </summary>
        public override KeyModel KeyVK_CtrlAlt
        {
            get
            {
                if (vk_CtrlAlt == null)
                {
                    // The first label lists @, € and #, which are the third glyphs of KeyVK_0,
                    // KeyVK_E and KeyVK_3 in this set.
                    vk_CtrlAlt = new CtrlAltKeyModel(
                        "VK_CtrlAlt",
                        "@ € #",
                        "A b c");
                }
                // Returned on every read once built, like the glyph keys above.
                return vk_CtrlAlt;
            }
        }
        #endregion KeyVK_CtrlAlt override

    }
}
