/*
 * Supplies the German and Austrian character assignments for an on-screen keyboard by overriding
 * the key properties of KeyAssignmentSet. Each key override builds its model lazily: on the first
 * read it creates a KeyModelWithThreeGlyphs, stores it in a backing member inherited from the base
 * class, and returns that same object on every later read. So each key has one model for the life
 * of the set. Each constructor call takes an identifier string, three glyph strings and three
 * further text strings. Two constant overrides report that AltGr is used and which layout enum
 * value the set stands for, and the last override builds a CtrlAltKeyModel for the combined
 * Ctrl+Alt key.
 */
using Sellaza.VirtualKeyboard;
using Sellaza.VirtualKeyboard.KeyAssignmentSets;
using Sellaza.VirtualKeyboard.Layouts;
using Sellaza.VirtualKeyboard.ViewModels;

namespace Sellaza.overrideKeyboard.KeyAssignmentSets
{
    /// <summary>
    /// Only overrides are declared here, so any key property not overridden keeps whatever the base
    /// class returns. The letters follow the German QWERTZ arrangement rather than the property
    /// names. KeyVK_Y carries z/Z, and the whole bottom row is moved one slot to the right (see
    /// KeyVK_Z). When you edit a key, go by the glyph arguments, not by the member name.
    /// </summary>
    public class GermanKeyAssignmentSet : KeyAssignmentSet
    {
        #region IsAltGrKeyUsed
        /// <summary>
        /// Constant true. It matches the non-empty third glyphs given on keys such as KeyVK_Q
        /// ("@"), KeyVK_E ("€") and KeyVK_7 ("{"), which a German keyboard reaches with AltGr.
        /// </summary>
        public override bool IsAltGrKeyUsed
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region KeyboardLayout
        /// <summary>
        /// Constant tag for this set: the GermanAustrian value of
        /// VirtualKeyboardLibrary.WhichKeyboardLayout. One glyph table serves both countries.
        /// </summary>
        public override VirtualKeyboardLibrary.WhichKeyboardLayout KeyboardLayout
        {
            get
            {
                return VirtualKeyboardLibrary.WhichKeyboardLayout.GermanAustrian;
            }
        }
        #endregion

        #region Vk_Oem3
        public override KeyModel KeyVK_Oem3
        {
            get
            {
                // Lazy creation, the pattern every override below repeats: the null test runs on
                // every read, but the model is built only when the inherited vk_Oem3 member is
                // still null. Later reads return the cached object, so changes a caller makes to
                // it stay visible on the next read. On this key the first glyph is "^", the second
                // "°", and no third glyph character is given.
                if (vk_Oem3 is null)
                    vk_Oem3 = new KeyModelWithThreeGlyphs("VK_Oem3", "^", "°", "", "Grace Accent", "Tilde", "");

                return vk_Oem3;
            }
        }
        #endregion

        #region Vk_OemMinus
        public override KeyModel KeyVK_OemMinus
        {
            get
            {
                if (vk_OemMinus is null)
                    vk_OemMinus = new KeyModelWithThreeGlyphs("VK_OemMinus", "ß", "?", "\\", "Sharp s", "Question Mark", "");

                return vk_OemMinus;
            }
        }
        #endregion

        #region VK_OemPlus
        public override KeyModel KeyVK_OemPlus
        {
            get
            {
                if (vk_OemPlus is null)
                    vk_OemPlus = new KeyModelWithThreeGlyphs("VK_OemPlus", "‘", "`", "", "Plus sign", "Equals sign", "");

                return vk_OemPlus;
            }
        }
        #endregion

        #region Vk_1
        public override KeyModel KeyVK_1
        {
            get
            {
                if (vk_1 is null)
                    vk_1 = new KeyModelWithThreeGlyphs("VK_1", "1", "!", "", "١ ONE", "Exclamation Mark", "");

                return vk_1;
            }
        }
        #endregion

        #region Vk_2
        public override KeyModel KeyVK_2
        {
            get
            {
                if (vk_2 is null)
                    vk_2 = new KeyModelWithThreeGlyphs("VK_2", "2", "\"", "²", "digit TWO", "At sign", "");

                return vk_2;
            }
        }
        #endregion

        #region Vk_3
        public override KeyModel KeyVK_3
        {
            get
            {
                // The second glyph "§" is a plain character and needs no escape. The third glyph
                // "³" pairs with "²" on KeyVK_2.
                if (vk_3 is null)
                    vk_3 = new KeyModelWithThreeGlyphs("VK_3", "3", "§", "³", "digit THREE", "Number sign", "");

                return vk_3;
            }
        }
        #endregion

        #region Vk_4
        public override KeyModel KeyVK_4
        {
            get
            {
                // Keys 4, 5 and 6 give only two glyphs: "$", "%" and "&" as the second glyph, with
                // empty third glyph strings.
                if (vk_4 is null)
                    vk_4 = new KeyModelWithThreeGlyphs("VK_4", "4", "$", "", "digit FOUR", "Dollar sign", "");

                return vk_4;
            }
        }
        #endregion

        #region Vk_5
        public override KeyModel KeyVK_5
        {
            get
            {
                if (vk_5 is null)
                    vk_5 = new KeyModelWithThreeGlyphs("VK_5", "5", "%", "", "digit FIVE", "Percent sign", "");

                return vk_5;
            }
        }
        #endregion

        #region Vk_6
        public override KeyModel KeyVK_6
        {
            get
            {
                if (vk_6 is null)
                    vk_6 = new KeyModelWithThreeGlyphs("VK_6", "6", "&", "", "digit SIX", "Circumflex accent", "");

                return vk_6;
            }
        }
        #endregion

        #region Vk_7
        public override KeyModel KeyVK_7
        {
            get
            {
                // Keys 7 to 0 carry the four brackets as third glyphs in the order {, [, ], }.
                // Each pair nests: curly on 7 and 0, square on 8 and 9. If you move one bracket,
                // check the other three so no bracket is lost or doubled.
                if (vk_7 is null)
                    vk_7 = new KeyModelWithThreeGlyphs("VK_7", "7", "/", "{", "digit SEVEN", "Ampersand", "");

                return vk_7;
            }
        }
        #endregion

        #region Vk_8
        public override KeyModel KeyVK_8
        {
            get
            {
                // The second glyph is "(" and the third is "[", the opening square bracket of the
                // 8/9 pair.
                if (vk_8 is null)
                    vk_8 = new KeyModelWithThreeGlyphs("VK_8", "8", "(", "[", "digit EIGHT", "Asterisk", "");

                return vk_8;
            }
        }
        #endregion

        #region Vk_9
        public override KeyModel KeyVK_9
        {
            get
            {
                // The second glyph is ")" and the third is "]", which closes the "[" on KeyVK_8.
                if (vk_9 is null)
                    vk_9 = new KeyModelWithThreeGlyphs("VK_9", "9", ")", "]", "digit NINE", "Left Parenthesis", "");

                return vk_9;
            }
        }
        #endregion

        #region Vk_0
        public override KeyModel KeyVK_0
        {
            get
            {
                // The second glyph is "=" and the third is "}", which closes the "{" on KeyVK_7.
                if (vk_0 is null)
                    vk_0 = new KeyModelWithThreeGlyphs("VK_0", "0", "=", "}", "digit ZERO", "Right Parenthesis", "");

                return vk_0;
            }
        }
        #endregion

        #region VK_Oem8
        public override KeyModel KeyVK_Oem8
        {
            get
            {
                // The slot named Oem8 holds "#" and "'"; its third glyph string is empty.
                if (vk_Oem8 is null)
                    vk_Oem8 = new KeyModelWithThreeGlyphs("VK_Oem8", "#", "'", "", "Right Square Bracket", "Right Curly Bracket", "");

                return vk_Oem8;
            }
        }
        #endregion

        #region VK_Oem1
        public override KeyModel KeyVK_Oem1
        {
            get
            {
                // The umlaut keys take the slots named Oem1 (ö), Oem7 (ä) and OemOpenBrackets (ü).
                // Their second glyph is the upper-case umlaut rather than a symbol, the same way
                // the letter keys pair their cases.
                if (vk_Oem1 is null)
                    vk_Oem1 = new KeyModelWithThreeGlyphs("VK_Oem1", "ö", "Ö", "", "Right Square Bracket", "Right Curly Bracket", "");

                return vk_Oem1;
            }
        }
        #endregion

        #region VK_Oem7
        public override KeyModel KeyVK_Oem7
        {
            get
            {
                if (vk_Oem7 is null)
                {
                    // The first two glyphs are ä and Ä. Like Oem1 and Oem8, it gets an empty third
                    // glyph string.
                    vk_Oem7 = new KeyModelWithThreeGlyphs("VK_Oem7",
                                                               "ä", "Ä",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_Oem7;
            }
        }
        #endregion

        #region KeyVK_OemComma
        public override KeyModel KeyVK_OemComma
        {
            get
            {
                if (vk_OemComma is null)
                {
                    // This is part of the shifted bottom row. The slot named OemComma shows m/M,
                    // with "µ" as its third glyph. The slots named OemPeriod, OemQuestion and
                    // OemSlash then carry the German punctuation keys: ",", "." and "-".
                    vk_OemComma = new KeyModelWithThreeGlyphs("vk_OemComma",
                                                               "m", "M",
                                                           "µ", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_OemComma;
            }
        }
        #endregion

        #region KeyVK_OemPeriod
        public override KeyModel KeyVK_OemPeriod
        {
            get
            {
                if (vk_OemPeriod is null)
                {
                    // The first glyph is "," and the second ";", the German comma key, one slot
                    // right of m.
                    vk_OemPeriod = new KeyModelWithThreeGlyphs("vk_OemPeriod",
                                                               ",", ";",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_OemPeriod;
            }
        }
        #endregion

        #region KeyVK_OemQuestion
        public override KeyModel KeyVK_OemQuestion
        {
            get
            {
                if (vk_OemQuestion is null)
                {
                    // The first glyph is "." and the second ":", the German period key.
                    vk_OemQuestion = new KeyModelWithThreeGlyphs("vk_OemQuestion",
                                                               ".", ":",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_OemQuestion;
            }
        }
        #endregion

        #region KeyVK_OemSlash
        public override KeyModel KeyVK_OemSlash
        {
            get
            {
                if (vk_OemSlash is null)
                {
                    // The first glyph is "-" and the second "_". This is the last glyph key of the
                    // bottom row, right of the period.
                    vk_OemSlash = new KeyModelWithThreeGlyphs("VK_OemSlash",
                                                               "-", "_",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_OemSlash;
            }
        }
        #endregion

        #region KeyVK_Z
        public override KeyModel KeyVK_Z
        {
            get
            {
                if (vk_Z is null)
                {
                    // The bottom-row shift starts here. The slot named Z holds "<", ">" and "|",
                    // the extra key a German keyboard has between left Shift and Y. The letters
                    // then follow one slot to the right: KeyVK_X shows y, KeyVK_C x, KeyVK_V c,
                    // KeyVK_B v, KeyVK_N b, KeyVK_M n and KeyVK_OemComma m. If you add or move a
                    // bottom-row glyph, keep this offset, or two slots will show the same letter.
                    vk_Z = new KeyModelWithThreeGlyphs("vk_Z",
                                                               "<", ">",
                                                           "|", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_Z;
            }
        }
        #endregion

        #region KeyVK_Q
        public override KeyModel KeyVK_Q
        {
            get
            {
                if (vk_Q is null)
                {
                    // The third glyph "@" is the first character in the KeyVK_CtrlAlt text.
                    vk_Q = new KeyModelWithThreeGlyphs("VK_Q",
                                                               "q", "Q",
                                                           "@", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_Q;
            }
        }
        #endregion

        #region KeyVK_W
        public override KeyModel KeyVK_W
        {
            get
            {
                if (vk_W is null)
                {
                    // Among the top-row keys, only Q, E and Oem6 get a non-empty third glyph. W,
                    // R, T, the z slot, U, I, O, P and ü give only the two cases.
                    vk_W = new KeyModelWithThreeGlyphs("VK_W",
                                                               "w", "W",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_W;
            }
        }
        #endregion

        #region KeyVK_E
        public override KeyModel KeyVK_E
        {
            get
            {
                if (vk_E is null)
                {
                    // The third glyph "€" is the middle character in the KeyVK_CtrlAlt text.
                    vk_E = new KeyModelWithThreeGlyphs("VK_E",
                                                               "e", "E",
                                                           "€", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_E;
            }
        }
        #endregion

        #region KeyVK_R
        public override KeyModel KeyVK_R
        {
            get
            {
                if (vk_R is null)
                {
                    // The first two glyphs are r and R, with an empty third glyph string.
                    vk_R = new KeyModelWithThreeGlyphs("VK_R",
                                                               "r", "R",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_R;
            }
        }
        #endregion

        #region KeyVK_T
        public override KeyModel KeyVK_T
        {
            get
            {
                if (vk_T is null)
                {
                    // The first two glyphs are t and T, with an empty third glyph string.
                    vk_T = new KeyModelWithThreeGlyphs("VK_T",
                                                               "t", "T",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_T;
            }
        }
        #endregion

        #region KeyVK_Y
        public override KeyModel KeyVK_Y
        {
            get
            {
                if (vk_Y is null)
                {
                    // This is the QWERTZ swap: the slot named Y shows z/Z. Together with KeyVK_X
                    // showing y, each of y and z appears once among these overrides.
                    vk_Y = new KeyModelWithThreeGlyphs("VK_Y",
                                                               "z", "Z",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_Y;
            }
        }
        #endregion

        #region KeyVK_U
        public override KeyModel KeyVK_U
        {
            get
            {
                if (vk_U is null)
                {
                    // The first two glyphs are u and U; from here the top row runs on unshifted as
                    // i, o, p.
                    vk_U = new KeyModelWithThreeGlyphs("VK_U",
                                                               "u", "U",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_U;
            }
        }
        #endregion

        #region KeyVK_I
        public override KeyModel KeyVK_I
        {
            get
            {
                if (vk_I is null)
                {
                    // The first two glyphs are i and I, with an empty third glyph string.
                    vk_I = new KeyModelWithThreeGlyphs("VK_I",
                                                               "i", "I",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_I;
            }
        }
        #endregion

        #region KeyVK_O
        public override KeyModel KeyVK_O
        {
            get
            {
                if (vk_O is null)
                {
                    // The first two glyphs are o and O, with an empty third glyph string.
                    vk_O = new KeyModelWithThreeGlyphs("VK_O",
                                                               "o", "O",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_O;
            }
        }
        #endregion

        #region KeyVK_P
        public override KeyModel KeyVK_P
        {
            get
            {
                if (vk_P is null)
                {
                    // The first two glyphs are p and P. The next slot to the right holds ü.
                    vk_P = new KeyModelWithThreeGlyphs("VK_P",
                                                               "p", "P",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_P;
            }
        }
        #endregion

        #region KeyVK_OemOpenBrackets
        public override KeyModel KeyVK_OemOpenBrackets
        {
            get
            {
                if (vk_OemOpenBrackets is null)
                {
                    // The first two glyphs are ü and Ü; its text strings differ from the other
                    // keys and use the left-bracket wording.
                    vk_OemOpenBrackets = new KeyModelWithThreeGlyphs("VK_OemOpenBracket",
                                                               "ü", "Ü",
                                                           "", "Left Square Bracket",
                                                                             "Left Curly Bracket",
                                                                              "");
                }

                return vk_OemOpenBrackets;
            }
        }
        #endregion

        #region KeyVK_Oem6
        public override KeyModel KeyVK_Oem6
        {
            get
            {
                if (vk_Oem6 is null)
                {
                    // The first glyph is "+", the second "*" and the third "~". This is the only
                    // key outside the number row and the Q/E/ß/</m keys with a non-empty third
                    // glyph.
                    vk_Oem6 = new KeyModelWithThreeGlyphs("VK_Oem6",
                                                               "+", "*",
                                                           "~", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_Oem6;
            }
        }
        #endregion

        #region KeyVK_A
        public override KeyModel KeyVK_A
        {
            get
            {
                if (vk_A is null)
                {
                    // The home row from A to L maps straight to a through l. None of these keys,
                    // nor Oem1, Oem7 or Oem8, has a non-empty third glyph.
                    vk_A = new KeyModelWithThreeGlyphs("VK_A",
                                                               "a", "A",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_A;
            }
        }
        #endregion

        #region KeyVK_S
        public override KeyModel KeyVK_S
        {
            get
            {
                if (vk_S is null)
                {
                    // The first two glyphs are s and S; "ß" is not here but on KeyVK_OemMinus.
                    vk_S = new KeyModelWithThreeGlyphs("VK_S",
                                                               "s", "S",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_S;
            }
        }
        #endregion

        #region KeyVK_D
        public override KeyModel KeyVK_D
        {
            get
            {
                if (vk_D is null)
                {
                    // The first two glyphs are d and D, with an empty third glyph string.
                    vk_D = new KeyModelWithThreeGlyphs("VK_D",
                                                               "d", "D",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_D;
            }
        }
        #endregion

        #region KeyVK_F
        public override KeyModel KeyVK_F
        {
            get
            {
                if (vk_F is null)
                {
                    // The first two glyphs are f and F, with an empty third glyph string.
                    vk_F = new KeyModelWithThreeGlyphs("VK_F",
                                                               "f", "F",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_F;
            }
        }
        #endregion

        #region KeyVK_G
        public override KeyModel KeyVK_G
        {
            get
            {
                if (vk_G is null)
                {
                    // The first two glyphs are g and G, with an empty third glyph string.
                    vk_G = new KeyModelWithThreeGlyphs("VK_G",
                                                               "g", "G",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_G;
            }
        }
        #endregion

        #region KeyVK_H
        public override KeyModel KeyVK_H
        {
            get
            {
                if (vk_H is null)
                {
                    // The first two glyphs are h and H, with an empty third glyph string.
                    vk_H = new KeyModelWithThreeGlyphs("VK_H",
                                                               "h", "H",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_H;
            }
        }
        #endregion

        #region KeyVK_J
        public override KeyModel KeyVK_J
        {
            get
            {
                if (vk_J is null)
                {
                    // The first two glyphs are j and J, with an empty third glyph string.
                    vk_J = new KeyModelWithThreeGlyphs("VK_J",
                                                               "j", "J",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_J;
            }
        }
        #endregion

        #region KeyVK_K
        public override KeyModel KeyVK_K
        {
            get
            {
                if (vk_K is null)
                {
                    // The first two glyphs are k and K, with an empty third glyph string.
                    vk_K = new KeyModelWithThreeGlyphs("VK_K",
                                                               "k", "K",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_K;
            }
        }
        #endregion

        #region KeyVK_L
        public override KeyModel KeyVK_L
        {
            get
            {
                if (vk_L is null)
                {
                    // The first two glyphs are l and L. The next slots to the right are ö (Oem1)
                    // and ä (Oem7).
                    vk_L = new KeyModelWithThreeGlyphs("VK_L",
                                                               "l", "L",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_L;
            }
        }
        #endregion

        #region KeyVK_X
        public override KeyModel KeyVK_X
        {
            get
            {
                if (vk_X is null)
                {
                    // The slot named X shows y/Y, one step into the bottom-row shift that starts
                    // at KeyVK_Z.
                    vk_X = new KeyModelWithThreeGlyphs("VK_X",
                                                               "y", "Y",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_X;
            }
        }
        #endregion

        #region KeyVK_C
        public override KeyModel KeyVK_C
        {
            get
            {
                if (vk_C is null)
                {
                    // The slot named C shows x/X; the shift continues one letter to the left of
                    // the name.
                    vk_C = new KeyModelWithThreeGlyphs("VK_C",
                                                               "x", "X",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_C;
            }
        }
        #endregion

        #region KeyVK_V
        public override KeyModel KeyVK_V
        {
            get
            {
                if (vk_V is null)
                {
                    // The slot named V shows c/C.
                    vk_V = new KeyModelWithThreeGlyphs("VK_V",
                                                               "c", "C",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_V;
            }
        }
        #endregion

        #region KeyVK_B
        public override KeyModel KeyVK_B
        {
            get
            {
                if (vk_B is null)
                {
                    // The slot named B shows v/V.
                    vk_B = new KeyModelWithThreeGlyphs("VK_B",
                                                               "v", "V",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_B;
            }
        }
        #endregion

        #region KeyVK_N
        public override KeyModel KeyVK_N
        {
            get
            {
                if (vk_N is null)
                {
                    // The slot named N shows b/B.
                    vk_N = new KeyModelWithThreeGlyphs("VK_N",
                                                               "b", "B",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_N;
            }
        }
        #endregion

        #region KeyVK_M
        public override KeyModel KeyVK_M
        {
            get
            {
                if (vk_M is null)
                {
                    // The slot named M shows n/N, and m/M goes on to KeyVK_OemComma.
                    vk_M = new KeyModelWithThreeGlyphs("VK_M",
                                                               "n", "N",
                                                           "", "Right Square Bracket",
                                                                             "Right Curly Bracket",
                                                                              "");
                }

                return vk_M;
            }
        }
        #endregion

        #region KeyVK_CtrlAlt
        public override KeyModel KeyVK_CtrlAlt
        {
            get
            {
                // Unlike the other overrides, this builds a CtrlAltKeyModel from an identifier and
                // two strings. The first, "@ € \\", reads "@ € \" once the escape is resolved.
                // These are the third glyphs of KeyVK_Q, KeyVK_E and KeyVK_OemMinus in that order.
                // On Windows, Ctrl+Alt acts as AltGr, so if you change one of those keys, update
                // this string too.
                if (vk_CtrlAlt is null)
                    vk_CtrlAlt = new CtrlAltKeyModel("VK_CtrlAlt", "@ € \\", "A b c");

                return vk_CtrlAlt;
            }
        }
        #endregion
    }
}
