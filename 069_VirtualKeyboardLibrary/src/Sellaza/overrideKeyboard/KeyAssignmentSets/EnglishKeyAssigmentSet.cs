/*
 * Supplies the key definitions for an English virtual keyboard layout by overriding the key
 * properties of KeyAssignmentSet. Each property builds its KeyModelWithThreeGlyphs only on first
 * read, stores it in a field inherited from the base class, and returns that same object on every
 * later read. Every key here fills the first two glyph slots and leaves the third slot and its
 * description empty, which fits the layout reporting that AltGr is not used. No call order is
 * needed, since any property can be read first and builds only its own key.
 */
using Sellaza.VirtualKeyboard.KeyAssignmentSets;
using Sellaza.VirtualKeyboard.ViewModels;
using System.Xml.Serialization;
using VirtualKeyboardLibrary;

namespace Sellaza.overrideKeyboard.KeyAssignmentSets
{
    /// <summary>
    /// Reports English as the layout and AltGr as unused, and defines only the keys that differ
    /// between layouts. Because the class is not partial and declares no fields, every vk_ backing
    /// field it assigns comes from KeyAssignmentSet. Any base member not overridden here keeps the
    /// base class behaviour.
    /// </summary>
    public class EnglishKeyAssigmentSet : KeyAssignmentSet
    {
        /// <summary>
        /// False because no key in this set fills its third glyph slot, so there is nothing for an
        /// AltGr state to show.
        /// </summary>
        public override bool IsAltGrKeyUsed => false;

        /// <summary>
        /// Lets code holding only a KeyAssignmentSet reference tell which layout it has without
        /// checking the concrete type.
        /// </summary>
        public override WhichKeyboardLayout KeyboardLayout => WhichKeyboardLayout.English;

        /// <summary>
        /// The lazy pattern used by every property below. The field starts null, the first read
        /// builds the model and stores it, and later reads return the stored instance. Code that
        /// holds the returned KeyModel therefore shares one object with every other reader of this
        /// property. If the field is set back to null, the next read builds a fresh model rather
        /// than failing.
        /// </summary>
        public override KeyModel KeyVK_Oem3
        {
            get
            {
                if (vk_Oem3 == null)
                {
                    // The argument order, as the letter keys below show, is the key name, the
                    // unshifted glyph, the shifted glyph, an empty third glyph, and then one
                    // description for each glyph in the same order. Here the unshifted glyph is a
                    // backtick and the shifted glyph is a tilde.
                    vk_Oem3 = new KeyModelWithThreeGlyphs("VK_Oem3", "`", "~", "", "Grace Accent", "Tilde", "");
                }
                return vk_Oem3;
            }
        }

        /// <summary>
        /// The same null-check pattern applies; a second read finds vk_OemMinus already set and
        /// skips construction.
        /// </summary>
        public override KeyModel KeyVK_OemMinus
        {
            get
            {
                if (vk_OemMinus == null)
                {                       
                    // Pairs hyphen-minus with low line. The description strings sit in positions
                    // five and six, matching glyphs two and three.
                    vk_OemMinus = new KeyModelWithThreeGlyphs("VK_OemMinus", "-", "_", "", "Hyphen-minus", "Low line", "");
                }
                return vk_OemMinus;
            }
        }

        /// <summary>
        /// Follows the same lazy pattern, producing "=" normally and "+" as the shifted glyph.
        /// </summary>
        public override KeyModel KeyVK_OemPlus
        {
            get
            {
                if (vk_OemPlus == null)
                {
                    vk_OemPlus = new KeyModelWithThreeGlyphs("VK_OemPlus", "=", "+", "", "Equals sign", "Plus sign", "");
                }
                return vk_OemPlus;
            }
        }

        /// <summary>
        /// The number row, from here through KeyVK_0, puts the digit in the unshifted slot and its
        /// symbol in the shifted slot. For example, KeyVK_1 gives "1" and "!".
        /// </summary>
        public override KeyModel KeyVK_1
        {
            get
            {
                if (vk_1 == null)
                {
                    // The description strings are display text passed straight to the model and
                    // are not parsed here, so editing them changes only the label text.
                    vk_1 = new KeyModelWithThreeGlyphs("VK_1", "1", "!", "", "١ ONE", "Exclamation Mark", "");
                }
                return vk_1;
            }
        }

        /// <summary>
        /// Same pattern; the shifted glyph for the 2 key in this layout is "@".
        /// </summary>
        public override KeyModel KeyVK_2
        {
            get
            {
                if (vk_2 == null)
                {
                    // A descriptions slot left as "" means that glyph has no description, just as
                    // the empty fourth argument means the glyph itself is empty.
                    vk_2 = new KeyModelWithThreeGlyphs("VK_2", "2", "@", "", "digit TWO", "At sign", "");
                }
                return vk_2;
            }
        }

        public override KeyModel KeyVK_3
        {
            get
            {
                if (vk_3 == null)
                {
                    // Gives "3" unshifted and "#" shifted, each with its own description in the
                    // matching later slot.
                    vk_3 = new KeyModelWithThreeGlyphs("VK_3", "3", "#", "", "digit THREE", "Number sign", "");
                }
                return vk_3;
            }
        }

        public override KeyModel KeyVK_4
        {
            get
            {
                if (vk_4 == null)
                {
                    vk_4 = new KeyModelWithThreeGlyphs("VK_4", "4", "$", "", "digit FOUR", "Dollar sign", "");
                }
                return vk_4;
            }
        }

        public override KeyModel KeyVK_5
        {
            get
            {
                if (vk_5 == null)
                {
                    // Gives "5" unshifted and "%" shifted.
                    vk_5 = new KeyModelWithThreeGlyphs("VK_5", "5", "%", "", "digit FIVE", "Percent sign", "");
                }
                return vk_5;
            }
        }

        public override KeyModel KeyVK_6
        {
            get
            {
                if (vk_6 == null)
                {
                    // The caret is the shifted glyph of the 6 key in this layout.
                    vk_6 = new KeyModelWithThreeGlyphs("VK_6", "6", "^", "", "digit SIX", "Circumflex accent", "");
                }
                return vk_6;
            }
        }

        public override KeyModel KeyVK_7
        {
            get
            {
                if (vk_7 == null)
                {
                    vk_7 = new KeyModelWithThreeGlyphs("VK_7", "7", "&", "", "digit SEVEN", "Ampersand", "");
                }
                return vk_7;
            }
        }

        public override KeyModel KeyVK_8
        {
            get
            {
                if (vk_8 == null)
                {
                    vk_8 = new KeyModelWithThreeGlyphs("VK_8", "8", "*", "", "digit EIGHT", "Asterisk", "");
                }
                return vk_8;
            }
        }

        public override KeyModel KeyVK_9
        {
            get
            {
                if (vk_9 == null)
                {
                    // The 9 and 0 keys carry the parentheses as their shifted glyphs, so "(" comes
                    // from VK_9 and ")" from VK_0.
                    vk_9 = new KeyModelWithThreeGlyphs("VK_9", "9", "(", "", "digit NINE", "Left Parenthesis", "");
                }
                return vk_9;
            }
        }

        public override KeyModel KeyVK_0
        {
            get
            {
                if (vk_0 == null)
                {
                    vk_0 = new KeyModelWithThreeGlyphs("VK_0", "0", ")", "", "digit ZERO", "Right Parenthesis", "");
                }
                return vk_0;
            }
        }

        /// <summary>
        /// The apostrophe key's shifted glyph is a double quote, written with a C# escape.
        /// </summary>
        public override KeyModel KeyVK_Oem7
        {
            get
            {
                if (vk_Oem7 == null)
                {
                    // Inside the C# literal, "\"" is a single quotation mark character, so the
                    // shifted glyph is one character long.
                    vk_Oem7 = new KeyModelWithThreeGlyphs("VK_Oem7", "'", "\"", "", "Apostrophe", "Quotation Mark", "");
                }
                return vk_Oem7;
            }
        }

        /// <summary>
        /// Gives ";" unshifted and ":" shifted.
        /// </summary>
        public override KeyModel KeyVK_Oem1
        {
            get
            {
                if (vk_Oem1 == null)
                {
                    vk_Oem1 = new KeyModelWithThreeGlyphs("VK_Oem1", ";", ":", "", "Semicolon", "Colon", "");
                }
                return vk_Oem1;
            }
        }

        /// <summary>
        /// The comma and period keys carry the angle brackets as their shifted glyphs, with "&lt;"
        /// on the comma key and "&gt;" on the period key.
        /// </summary>
        public override KeyModel KeyVK_OemComma
        {
            get
            {
                if (vk_OemComma == null)
                {
                    vk_OemComma = new KeyModelWithThreeGlyphs("VK_OemComma", ",", "<", "", "Comma", "Less-than sign", "");
                }
                return vk_OemComma;
            }
        }

        public override KeyModel KeyVK_OemPeriod
        {
            get
            {
                if (vk_OemPeriod == null)
                {
                    vk_OemPeriod = new KeyModelWithThreeGlyphs("VK_OemPeriod", ".", ">", "", "Full Stop", "Greater-than sign", "");
                }
                return vk_OemPeriod;
            }
        }

        /// <summary>
        /// The slash key gives "/" unshifted and "?" shifted.
        /// </summary>
        public override KeyModel KeyVK_OemQuestion
        {
            get
            {
                if (vk_OemQuestion == null)
                {
                    vk_OemQuestion = new KeyModelWithThreeGlyphs("VK_OemQuestion", "/", "?", "", "Slash", "Question Mark", "");
                }
                return vk_OemQuestion;
            }
        }

        /// <summary>
        /// From here on, the letter keys put the lowercase letter first and the capital second. For
        /// example, KeyVK_Z yields "z" unshifted and "Z" shifted.
        /// </summary>
        public override KeyModel KeyVK_Z
        {
            get
            {
                if (vk_Z == null)
                {
                    // The first argument is the key name string passed to the model. It is text
                    // kept apart from the property and field names, and it is not derived from
                    // them.
                    vk_Z = new KeyModelWithThreeGlyphs("vk_Z", "z", "Z", "", "Latin Small Letter Z", "Latin Capital Letter Z", "");
                }
                return vk_Z;
            }
        }

        /// <summary>
        /// The letters follow the physical row order, Q through P, then A through L, then the
        /// bottom row.
        /// </summary>
        public override KeyModel KeyVK_Q
        {
            get
            {
                if (vk_Q == null)
                {
                    // Same construction as the other letters; only the letter and its two
                    // descriptions change.
                    vk_Q = new KeyModelWithThreeGlyphs("VK_Q", "q", "Q", "", "Latin Small Letter Q", "Latin Capital Letter Q", "");
                }
                return vk_Q;
            }
        }

        public override KeyModel KeyVK_W
        {
            get
            {
                if (vk_W == null)
                {
                    vk_W = new KeyModelWithThreeGlyphs("VK_W", "w", "W", "", "Latin Small Letter W", "Latin Capital Letter W", "");
                }
                return vk_W;
            }
        }

        public override KeyModel KeyVK_E
        {
            get
            {
                if (vk_E == null)
                {
                    vk_E = new KeyModelWithThreeGlyphs("VK_E", "e", "E", "", "Latin Small Letter E", "Latin Capital Letter E", "");
                }
                return vk_E;
            }
        }

        public override KeyModel KeyVK_R
        {
            get
            {
                if (vk_R == null)
                {
                    vk_R = new KeyModelWithThreeGlyphs("VK_R", "r", "R", "", "Latin Small Letter R", "Latin Capital Letter R", "");
                }
                return vk_R;
            }
        }

        public override KeyModel KeyVK_T
        {
            get
            {
                if (vk_T == null)
                {
                    vk_T = new KeyModelWithThreeGlyphs("VK_T", "t", "T", "", "Latin Small Letter T", "Latin Capital Letter T", "");
                }
                return vk_T;
            }
        }

        public override KeyModel KeyVK_Y
        {
            get
            {
                if (vk_Y == null)
                {
                    vk_Y = new KeyModelWithThreeGlyphs("VK_Y", "y", "Y", "", "Latin Small Letter Y", "Latin Capital Letter Y", "");
                }
                return vk_Y;
            }
        }

        public override KeyModel KeyVK_U
        {
            get
            {
                if (vk_U == null)
                {
                    vk_U = new KeyModelWithThreeGlyphs("VK_U", "u", "U", "", "Latin Small Letter U", "Latin Capital Letter U", "");
                }
                return vk_U;
            }
        }

        public override KeyModel KeyVK_I
        {
            get
            {
                if (vk_I == null)
                {
                    vk_I = new KeyModelWithThreeGlyphs("VK_I", "i", "I", "", "Latin Small Letter I", "Latin Capital Letter I", "");
                }
                return vk_I;
            }
        }

        public override KeyModel KeyVK_O
        {
            get
            {
                if (vk_O == null)
                {
                    vk_O = new KeyModelWithThreeGlyphs("VK_O", "o", "O", "", "Latin Small Letter O", "Latin Capital Letter O", "");
                }
                return vk_O;
            }
        }

        public override KeyModel KeyVK_P
        {
            get
            {
                if (vk_P == null)
                {
                    vk_P = new KeyModelWithThreeGlyphs("VK_P", "p", "P", "", "Latin Small Letter P", "Latin Capital Letter P", "");
                }
                return vk_P;
            }
        }

        /// <summary>
        /// The brackets key gives "[" unshifted and "{" shifted. Its name argument is a separate
        /// string from the property name KeyVK_OemOpenBrackets.
        /// </summary>
        public override KeyModel KeyVK_OemOpenBrackets
        {
            get
            {
                if (vk_OemOpenBrackets == null)
                {
                    // The model is built only once per instance. A later change to these arguments
                    // takes effect only for models built after it, such as in a new set.
                    vk_OemOpenBrackets = new KeyModelWithThreeGlyphs("VK_OemOpenBracket", "[", "{", "", "Left Square Bracket", "Left Curly Bracket", "");
                }
                return vk_OemOpenBrackets;
            }
        }

        /// <summary>
        /// The closing brackets key mirrors the opening one, giving "]" and "}".
        /// </summary>
        public override KeyModel KeyVK_Oem6
        {
            get
            {
                if (vk_Oem6 == null)
                {
                    vk_Oem6 = new KeyModelWithThreeGlyphs("VK_Oem6", "]", "}", "", "Right Square Bracket", "Right Curly Bracket", "");
                }
                return vk_Oem6;
            }
        }

        /// <summary>
        /// The home row starts here with the same lowercase-then-capital order as the row above.
        /// </summary>
        public override KeyModel KeyVK_A
        {
            get
            {
                if (vk_A == null)
                {
                    // Gives "a" unshifted and "A" shifted, with the descriptions "Latin Small
                    // Letter A" and "Latin Capital Letter A".
                    vk_A = new KeyModelWithThreeGlyphs("VK_A", "a", "A", "", "Latin Small Letter A", "Latin Capital Letter A", "");
                }
                return vk_A;
            }
        }

        public override KeyModel KeyVK_S
        {
            get
            {
                if (vk_S == null)
                {
                    vk_S = new KeyModelWithThreeGlyphs("VK_S", "s", "S", "", "Latin Small Letter S", "Latin Capital Letter S", "");
                }
                return vk_S;
            }
        }

        public override KeyModel KeyVK_D
        {
            get
            {
                if (vk_D == null)
                {
                    vk_D = new KeyModelWithThreeGlyphs("VK_D", "d", "D", "", "Latin Small Letter D", "Latin Capital Letter D", "");
                }
                return vk_D;
            }
        }

        public override KeyModel KeyVK_F
        {
            get
            {
                if (vk_F == null)
                {
                    vk_F = new KeyModelWithThreeGlyphs("VK_F", "f", "F", "", "Latin Small Letter F", "Latin Capital Letter F", "");
                }
                return vk_F;
            }
        }

        public override KeyModel KeyVK_G
        {
            get
            {
                if (vk_G == null)
                {
                    vk_G = new KeyModelWithThreeGlyphs("VK_G", "g", "G", "", "Latin Small Letter G", "Latin Capital Letter G", "");
                }
                return vk_G;
            }
        }

        public override KeyModel KeyVK_H
        {
            get
            {
                if (vk_H == null)
                {
                    vk_H = new KeyModelWithThreeGlyphs("VK_H", "h", "H", "", "Latin Small Letter H", "Latin Capital Letter H", "");
                }
                return vk_H;
            }
        }

        /// <summary>
        /// Same lazy pattern; any property may be read first because each one checks and fills only
        /// its own field.
        /// </summary>
        public override KeyModel KeyVK_J
        {
            get
            {
                if (vk_J == null)
                {
                    vk_J = new KeyModelWithThreeGlyphs("VK_J", "j", "J", "", "Latin Small Letter J", "Latin Capital Letter J", "");
                }
                return vk_J;
            }
        }

        public override KeyModel KeyVK_K
        {
            get
            {
                if (vk_K == null)
                {
                    vk_K = new KeyModelWithThreeGlyphs("VK_K", "k", "K", "", "Latin Small Letter K", "Latin Capital Letter K", "");
                }
                return vk_K;
            }
        }

        public override KeyModel KeyVK_L
        {
            get
            {
                if (vk_L == null)
                {
                    vk_L = new KeyModelWithThreeGlyphs("VK_L", "l", "L", "", "Latin Small Letter L", "Latin Capital Letter L", "");
                }
                return vk_L;
            }
        }

        /// <summary>
        /// The M key is defined between the home row keys and the rest of the bottom row, but the
        /// order of properties in the class has no effect on how they are built.
        /// </summary>
        public override KeyModel KeyVK_M
        {
            get
            {
                if (vk_M == null)
                {
                    vk_M = new KeyModelWithThreeGlyphs("VK_M", "m", "M", "", "Latin Small Letter M", "Latin Capital Letter M", "");
                }
                return vk_M;
            }
        }

        /// <summary>
        /// The bottom row continues from here with X, C, V, B and N, each built the same way.
        /// </summary>
        public override KeyModel KeyVK_X
        {
            get
            {
                if (vk_X == null)
                {
                    vk_X = new KeyModelWithThreeGlyphs("VK_X", "x", "X", "", "Latin Small Letter X", "Latin Capital Letter X", "");
                }
                return vk_X;
            }
        }

        public override KeyModel KeyVK_C
        {
            get
            {
                if (vk_C == null)
                {
                    // Gives "c" unshifted and "C" shifted.
                    vk_C = new KeyModelWithThreeGlyphs("VK_C", "c", "C", "", "Latin Small Letter C", "Latin Capital Letter C", "");
                }
                return vk_C;
            }
        }

        public override KeyModel KeyVK_V
        {
            get
            {
                if (vk_V == null)
                {
                    vk_V = new KeyModelWithThreeGlyphs("VK_V", "v", "V", "", "Latin Small Letter V", "Latin Capital Letter V", "");
                }
                return vk_V;
            }
        }

        public override KeyModel KeyVK_B
        {
            get
            {
                if (vk_B == null)
                {
                    vk_B = new KeyModelWithThreeGlyphs("VK_B", "b", "B", "", "Latin Small Letter B", "Latin Capital Letter B", "");
                }
                return vk_B;
            }
        }

        /// <summary>
        /// The last key in the set follows the same pattern as every other property. Reading any
        /// key not overridden here falls through to whatever KeyAssignmentSet provides.
        /// </summary>
        public override KeyModel KeyVK_N
        {
            get
            {
                if (vk_N == null)
                {
                    // Gives "n" unshifted and "N" shifted, with an empty third glyph and an empty
                    // third description.
                    vk_N = new KeyModelWithThreeGlyphs("VK_N", "n", "N", "", "Latin Small Letter N", "Latin Capital Letter N", "");
                }
                return vk_N;
            }
        }

    }
}
