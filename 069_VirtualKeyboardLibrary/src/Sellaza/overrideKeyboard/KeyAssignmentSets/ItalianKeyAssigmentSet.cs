/*
 * Supplies the Italian key layout by overriding the base assignment set's key properties, each
 * returning a KeyModel for one virtual key. Each key property builds its model on first read and
 * stores it in its backing field, so later reads return that same instance and any state held on
 * it carries over. IsAltGrKeyUsed reports true and KeyboardLayout reports Italian. All key
 * properties except the CtrlAlt key build a KeyModelWithThreeGlyphs from an identifier, two glyph
 * strings, a third glyph string that is empty on most keys, and two descriptive names. The CtrlAlt
 * key instead uses CtrlAltKeyModel, whose label switches between two strings.
 */
using Sellaza.VirtualKeyboard.KeyAssignmentSets;
using Sellaza.VirtualKeyboard.ViewModels;

namespace Sellaza.overrideKeyboard.KeyAssignmentSets;

public class ItalianKeyAssigmentSet : KeyAssignmentSet
{
    /// <summary>
    /// This set reports true. Nine keys below carry a non-empty third glyph string: VK_3, VK_7,
    /// VK_8, VK_9, VK_0, VK_Oem8, VK_Q, VK_E and VK_Oem6.
    /// </summary>
    public override bool IsAltGrKeyUsed => true;
    /// <summary>
    /// Identifies this assignment set as the Italian member of the library's layout enumeration.
    /// </summary>
    public override VirtualKeyboardLibrary.WhichKeyboardLayout KeyboardLayout => VirtualKeyboardLibrary.WhichKeyboardLayout.Italian;

    public override KeyModel KeyVK_Oem3
    {
        get
        {
            // Lazy creation: the model is built only when the field is still null. Every later
            // read skips construction and returns the stored object, so the key keeps one identity
            // for the life of this set.
            if (vk_Oem3 == null)
            {
                // The C# literal "\\" is a single backslash character. The third glyph string is
                // empty, so this key supplies only the backslash and the pipe.
                vk_Oem3 = new KeyModelWithThreeGlyphs("VK_Oem3", "\\", "|", "", "Grace Accent", "Tilde");
            }

            return vk_Oem3;
        }
    }

    public override KeyModel KeyVK_OemMinus
    {
        get
        {
            if (vk_OemMinus == null)
            {
                // First glyph is an apostrophe and second is a question mark. The third glyph
                // string is empty.
                vk_OemMinus = new KeyModelWithThreeGlyphs("VK_OemMinus", "'", "?", "", "Apostrophe", "Question Mark");
            }

            return vk_OemMinus;
        }
    }

    public override KeyModel KeyVK_OemPlus
    {
        get
        {
            if (vk_OemPlus == null)
            {
                // Glyph strings are "ì" and "^". The descriptive names are passed exactly as
                // written and are not derived from the glyphs.
                vk_OemPlus = new KeyModelWithThreeGlyphs("VK_OemPlus", "ì", "^", "", "Plus sign", "Equals sign");
            }

            return vk_OemPlus;
        }
    }

    public override KeyModel KeyVK_1
    {
        get
        {
            if (vk_1 == null)
            {
                // Digit keys follow one pattern: the digit as the first glyph, a symbol as the
                // second, and an empty or bracket-like third glyph.
                vk_1 = new KeyModelWithThreeGlyphs("VK_1", "1", "!", "", "١ ONE", "Exclamation Mark");
            }

            return vk_1;
        }
    }

    public override KeyModel KeyVK_2
    {
        get
        {
            if (vk_2 == null)
            {
                // The literal "\"" is one double-quote character, so the second glyph of this key
                // is a double quote.
                vk_2 = new KeyModelWithThreeGlyphs("VK_2", "2", "\"", "", "digit TWO", "At sign");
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
                // First key in this set with a non-empty third glyph: "3", "£" and "#".
                vk_3 = new KeyModelWithThreeGlyphs("VK_3", "3", "£", "#", "digit THREE", "Number sign");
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
                vk_4 = new KeyModelWithThreeGlyphs("VK_4", "4", "$", "", "digit FOUR", "Dollar sign");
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
                vk_5 = new KeyModelWithThreeGlyphs("VK_5", "5", "%", "", "digit FIVE", "Percent sign");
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
                // Second glyph is "&" and the third glyph string is empty.
                vk_6 = new KeyModelWithThreeGlyphs("VK_6", "6", "&", "", "digit SIX", "Circumflex accent");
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
                // Second glyph is "/" and third is "{". The third glyphs of VK_7 through VK_0 are
                // the four characters "{", "[", "]" and "}" in that order.
                vk_7 = new KeyModelWithThreeGlyphs("VK_7", "7", "/", "{", "digit SEVEN", "Ampersand");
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
                // Glyphs are "8", "(" and "[".
                vk_8 = new KeyModelWithThreeGlyphs("VK_8", "8", "(", "[", "digit EIGHT", "Asterisk");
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
                // Glyphs are "9", ")" and "]".
                vk_9 = new KeyModelWithThreeGlyphs("VK_9", "9", ")", "]", "digit NINE", "Left Parenthesis");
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
                // Glyphs are "0", "=" and "}", which close the bracket set opened on VK_7 and
                // VK_8.
                vk_0 = new KeyModelWithThreeGlyphs("VK_0", "0", "=", "}", "digit ZERO", "Right Parenthesis");
            }

            return vk_0;
        }
    }

    public override KeyModel KeyVK_Oem8
    {
        get
        {
            if (vk_Oem8 == null)
            {
                // Accented-letter key with three glyphs: "ù", "§" and the backtick "`".
                vk_Oem8 = new KeyModelWithThreeGlyphs("VK_Oem8", "ù", "§", "`", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_Oem8;
        }
    }

    public override KeyModel KeyVK_Oem7
    {
        get
        {
            if (vk_Oem7 == null)
            {
                // Glyphs are "à" and "°", with an empty third glyph. Many keys from here on pass
                // the same two descriptive names; those names do not vary with the glyphs.
                vk_Oem7 = new KeyModelWithThreeGlyphs("VK_Oem7", "à", "°", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_Oem7;
        }
    }

    public override KeyModel KeyVK_Oem1
    {
        get
        {
            if (vk_Oem1 == null)
            {
                // Glyphs are "ò" and "ç", with an empty third glyph.
                vk_Oem1 = new KeyModelWithThreeGlyphs("VK_Oem1", "ò", "ç", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_Oem1;
        }
    }

    public override KeyModel KeyVK_OemComma
    {
        get
        {
            if (vk_OemComma == null)
            {
                // Glyphs are "m" and "M". The identifier string is written as "vk_OemComma", in
                // lower case, and is passed through as given.
                vk_OemComma = new KeyModelWithThreeGlyphs("vk_OemComma", "m", "M", "", "Right Square Bracket", "Right Curly Bracket");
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
                // Glyphs are "," and ";".
                vk_OemPeriod = new KeyModelWithThreeGlyphs("vk_OemPeriod", ",", ";", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_OemPeriod;
        }
    }

    public override KeyModel KeyVK_OemQuestion
    {
        get
        {
            if (vk_OemQuestion == null)
            {
                // Glyphs are "." and ":".
                vk_OemQuestion = new KeyModelWithThreeGlyphs("vk_OemQuestion", ".", ":", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_OemQuestion;
        }
    }

    public override KeyModel KeyVK_OemSlash
    {
        get
        {
            if (vk_OemSlash == null)
            {
                // Glyphs are "-" and "_".
                vk_OemSlash = new KeyModelWithThreeGlyphs("VK_OemSlash", "-", "_", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_OemSlash;
        }
    }

    public override KeyModel KeyVK_Z
    {
        get
        {
            if (vk_Z == null)
            {
                // The property named for Z carries "<" and ">". The letters z through n are placed
                // on the properties named X through M further down.
                vk_Z = new KeyModelWithThreeGlyphs("vk_Z", "<", ">", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_Z;
        }
    }

    public override KeyModel KeyVK_Q
    {
        get
        {
            if (vk_Q == null)
            {
                // Letter keys use the lower-case letter as the first glyph and the upper-case
                // letter as the second. VK_Q also has a third glyph, "@".
                vk_Q = new KeyModelWithThreeGlyphs("VK_Q", "q", "Q", "@", "Right Square Bracket", "Right Curly Bracket");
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
                vk_W = new KeyModelWithThreeGlyphs("VK_W", "w", "W", "", "Right Square Bracket", "Right Curly Bracket");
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
                // VK_E has "€" as its third glyph. It is the only letter key besides VK_Q with a
                // non-empty third glyph.
                vk_E = new KeyModelWithThreeGlyphs("VK_E", "e", "E", "€", "Right Square Bracket", "Right Curly Bracket");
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
                vk_R = new KeyModelWithThreeGlyphs("VK_R", "r", "R", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_T = new KeyModelWithThreeGlyphs("VK_T", "t", "T", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_Y = new KeyModelWithThreeGlyphs("VK_Y", "y", "Y", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_U = new KeyModelWithThreeGlyphs("VK_U", "u", "U", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_I = new KeyModelWithThreeGlyphs("VK_I", "i", "I", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_O = new KeyModelWithThreeGlyphs("VK_O", "o", "O", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_P = new KeyModelWithThreeGlyphs("VK_P", "p", "P", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_P;
        }
    }

    public override KeyModel KeyVK_Oem6
    {
        get
        {
            if (vk_Oem6 == null)
            {
                // Glyphs are "+", "*" and "~". This is the last key with a non-empty third glyph.
                vk_Oem6 = new KeyModelWithThreeGlyphs("VK_Oem6", "+", "*", "~", "Right Square Bracket", "Right Curly Bracket");
            }
            return vk_Oem6;
        }
    }

    public override KeyModel KeyVK_OemOpenBrackets
    {
        get
        {
            if (vk_OemOpenBrackets == null)
            {
                // Glyphs are "è" and "é". The identifier string is "VK_OemOpenBracket", without
                // the plural used in the property and field names.
                vk_OemOpenBrackets = new KeyModelWithThreeGlyphs("VK_OemOpenBracket", "è", "é", "", "Left Square Bracket", "Left Curly Bracket");
            }

            return vk_OemOpenBrackets;
        }
    }

    public override KeyModel KeyVK_A
    {
        get
        {
            if (vk_A == null)
            {
                // The home-row letters A through L follow the plain pattern: the lower-case
                // letter, then the upper-case letter, then an empty third glyph.
                vk_A = new KeyModelWithThreeGlyphs("VK_A", "a", "A", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_S = new KeyModelWithThreeGlyphs("VK_S", "s", "S", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_D = new KeyModelWithThreeGlyphs("VK_D", "d", "D", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_F = new KeyModelWithThreeGlyphs("VK_F", "f", "F", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_G = new KeyModelWithThreeGlyphs("VK_G", "g", "G", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_H = new KeyModelWithThreeGlyphs("VK_H", "h", "H", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_H;
        }
    }

    public override KeyModel KeyVK_J
    {
        get
        {
            if (vk_J == null)
            {
                vk_J = new KeyModelWithThreeGlyphs("VK_J", "j", "J", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_K = new KeyModelWithThreeGlyphs("VK_K", "k", "K", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_L = new KeyModelWithThreeGlyphs("VK_L", "l", "L", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_L;
        }
    }

    public override KeyModel KeyVK_M
    {
        get
        {
            if (vk_M == null)
            {
                // The property named for M carries "n" and "N". The letter m is found on
                // KeyVK_OemComma instead.
                vk_M = new KeyModelWithThreeGlyphs("VK_M", "n", "N", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_M;
        }
    }

    public override KeyModel KeyVK_X
    {
        get
        {
            if (vk_X == null)
            {
                // The property named for X carries "z" and "Z". In the order X, C, V, B, N, M,
                // each property holds the letter that comes just before its own name in the row Z
                // X C V B N M.
                vk_X = new KeyModelWithThreeGlyphs("VK_X", "z", "Z", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_C = new KeyModelWithThreeGlyphs("VK_C", "x", "X", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_V = new KeyModelWithThreeGlyphs("VK_V", "c", "C", "", "Right Square Bracket", "Right Curly Bracket");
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
                vk_B = new KeyModelWithThreeGlyphs("VK_B", "v", "V", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_B;
        }
    }

    public override KeyModel KeyVK_N
    {
        get
        {
            if (vk_N == null)
            {
                vk_N = new KeyModelWithThreeGlyphs("VK_N", "b", "B", "", "Right Square Bracket", "Right Curly Bracket");
            }

            return vk_N;
        }
    }

    public override KeyModel KeyVK_CtrlAlt
    {
        get
        {
            if (vk_CtrlAlt == null)
            {
                // Worked example: while IsInAltGrState is false, Text returns "@ € #". Once that
                // flag is set, Text returns "A b c". The identifier "VK_CtrlAlt" is stored as the
                // design-time display name.
                vk_CtrlAlt = new CtrlAltKeyModel("VK_CtrlAlt", "@ € #", "A b c");
            }

            // Returns the one cached CtrlAltKeyModel, so toggling AltGr state on it is seen by
            // every later reader of this property.
            return vk_CtrlAlt;
        }
    }
}
