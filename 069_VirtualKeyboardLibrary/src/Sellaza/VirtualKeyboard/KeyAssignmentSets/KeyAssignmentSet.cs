using System.Collections.Generic;
using System.Windows;
using Sellaza.VirtualKeyboard.ViewModels;

namespace Sellaza.VirtualKeyboard.KeyAssignmentSets
{
    /// <summary>
    /// The characters one keyboard layout puts on each key. A set builds each key model on first
    /// read and keeps it in the matching vk_ field. Oem8, OemSlash and CtrlAlt only exist on the
    /// panel with the figured Enter key (de, fr, it); the other sets leave them blank.
    /// </summary>
    public abstract class KeyAssignmentSet
    {
        protected KeyModel vk_Oem3;
        protected KeyModel vk_1;
        protected KeyModel vk_2;
        protected KeyModel vk_3;
        protected KeyModel vk_4;
        protected KeyModel vk_5;
        protected KeyModel vk_6;
        protected KeyModel vk_7;
        protected KeyModel vk_8;
        protected KeyModel vk_9;
        protected KeyModel vk_0;
        protected KeyModel vk_OemMinus;
        protected KeyModel vk_OemPlus;
        protected KeyModel vk_Q;
        protected KeyModel vk_W;
        protected KeyModel vk_E;
        protected KeyModel vk_R;
        protected KeyModel vk_T;
        protected KeyModel vk_Y;
        protected KeyModel vk_U;
        protected KeyModel vk_I;
        protected KeyModel vk_O;
        protected KeyModel vk_P;
        protected KeyModel vk_OemOpenBrackets;
        protected KeyModel vk_Oem6;
        protected KeyModel vk_A;
        protected KeyModel vk_S;
        protected KeyModel vk_D;
        protected KeyModel vk_F;
        protected KeyModel vk_G;
        protected KeyModel vk_H;
        protected KeyModel vk_J;
        protected KeyModel vk_K;
        protected KeyModel vk_L;
        protected KeyModel vk_Oem1;
        protected KeyModel vk_Oem7;
        protected KeyModel vk_Oem8;
        protected KeyModel vk_Z;
        protected KeyModel vk_X;
        protected KeyModel vk_C;
        protected KeyModel vk_V;
        protected KeyModel vk_B;
        protected KeyModel vk_N;
        protected KeyModel vk_M;
        protected KeyModel vk_OemComma;
        protected KeyModel vk_OemPeriod;
        protected KeyModel vk_OemQuestion;
        protected KeyModel vk_OemSlash;
        protected KeyModel vk_CtrlAlt;

        /// <summary>
        /// True when keys of this layout carry a third (AltGr) glyph.
        /// </summary>
        public abstract bool IsAltGrKeyUsed { get; }

        public abstract VirtualKeyboardLibrary.WhichKeyboardLayout KeyboardLayout { get; }

        public virtual FlowDirection FlowDirection => FlowDirection.LeftToRight;

        public abstract KeyModel KeyVK_Oem3 { get; }
        public abstract KeyModel KeyVK_1 { get; }
        public abstract KeyModel KeyVK_2 { get; }
        public abstract KeyModel KeyVK_3 { get; }
        public abstract KeyModel KeyVK_4 { get; }
        public abstract KeyModel KeyVK_5 { get; }
        public abstract KeyModel KeyVK_6 { get; }
        public abstract KeyModel KeyVK_7 { get; }
        public abstract KeyModel KeyVK_8 { get; }
        public abstract KeyModel KeyVK_9 { get; }
        public abstract KeyModel KeyVK_0 { get; }
        public abstract KeyModel KeyVK_OemMinus { get; }
        public abstract KeyModel KeyVK_OemPlus { get; }
        public abstract KeyModel KeyVK_Q { get; }
        public abstract KeyModel KeyVK_W { get; }
        public abstract KeyModel KeyVK_E { get; }
        public abstract KeyModel KeyVK_R { get; }
        public abstract KeyModel KeyVK_T { get; }
        public abstract KeyModel KeyVK_Y { get; }
        public abstract KeyModel KeyVK_U { get; }
        public abstract KeyModel KeyVK_I { get; }
        public abstract KeyModel KeyVK_O { get; }
        public abstract KeyModel KeyVK_P { get; }
        public abstract KeyModel KeyVK_OemOpenBrackets { get; }
        public abstract KeyModel KeyVK_Oem6 { get; }
        public abstract KeyModel KeyVK_A { get; }
        public abstract KeyModel KeyVK_S { get; }
        public abstract KeyModel KeyVK_D { get; }
        public abstract KeyModel KeyVK_F { get; }
        public abstract KeyModel KeyVK_G { get; }
        public abstract KeyModel KeyVK_H { get; }
        public abstract KeyModel KeyVK_J { get; }
        public abstract KeyModel KeyVK_K { get; }
        public abstract KeyModel KeyVK_L { get; }
        public abstract KeyModel KeyVK_Oem1 { get; }
        public abstract KeyModel KeyVK_Oem7 { get; }
        public virtual KeyModel KeyVK_Oem8 => vk_Oem8 ??= new KeyModelWithThreeGlyphs("VK_Oem8", "", "", "", "", "", "");
        public abstract KeyModel KeyVK_Z { get; }
        public abstract KeyModel KeyVK_X { get; }
        public abstract KeyModel KeyVK_C { get; }
        public abstract KeyModel KeyVK_V { get; }
        public abstract KeyModel KeyVK_B { get; }
        public abstract KeyModel KeyVK_N { get; }
        public abstract KeyModel KeyVK_M { get; }
        public abstract KeyModel KeyVK_OemComma { get; }
        public abstract KeyModel KeyVK_OemPeriod { get; }
        public abstract KeyModel KeyVK_OemQuestion { get; }
        public virtual KeyModel KeyVK_OemSlash => vk_OemSlash ??= new KeyModelWithThreeGlyphs("VK_OemSlash", "", "", "", "", "", "");
        public virtual KeyModel KeyVK_CtrlAlt => vk_CtrlAlt ??= new CtrlAltKeyModel("VK_CtrlAlt", "", "");

        /// <summary>
        /// All keys in the order of the buttons of the figured-Enter panel (49 keys); the standard
        /// panel binds the same list and skips Oem8 and OemSlash.
        /// </summary>
        public List<KeyModel> GetKeyModels()
        {
            return new List<KeyModel>
            {
                KeyVK_Oem3,
                KeyVK_1,
                KeyVK_2,
                KeyVK_3,
                KeyVK_4,
                KeyVK_5,
                KeyVK_6,
                KeyVK_7,
                KeyVK_8,
                KeyVK_9,
                KeyVK_0,
                KeyVK_OemMinus,
                KeyVK_OemPlus,
                KeyVK_Q,
                KeyVK_W,
                KeyVK_E,
                KeyVK_R,
                KeyVK_T,
                KeyVK_Y,
                KeyVK_U,
                KeyVK_I,
                KeyVK_O,
                KeyVK_P,
                KeyVK_OemOpenBrackets,
                KeyVK_Oem6,
                KeyVK_A,
                KeyVK_S,
                KeyVK_D,
                KeyVK_F,
                KeyVK_G,
                KeyVK_H,
                KeyVK_J,
                KeyVK_K,
                KeyVK_L,
                KeyVK_Oem1,
                KeyVK_Oem7,
                KeyVK_Oem8,
                KeyVK_Z,
                KeyVK_X,
                KeyVK_C,
                KeyVK_V,
                KeyVK_B,
                KeyVK_N,
                KeyVK_M,
                KeyVK_OemComma,
                KeyVK_OemPeriod,
                KeyVK_OemQuestion,
                KeyVK_OemSlash,
                KeyVK_CtrlAlt
            };
        }
    }
}
