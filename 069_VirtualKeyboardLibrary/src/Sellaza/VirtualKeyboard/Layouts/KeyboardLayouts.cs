using Sellaza.overrideKeyboard.KeyAssignmentSets;
using Sellaza.VirtualKeyboard.KeyAssignmentSets;

namespace Sellaza.VirtualKeyboard.Layouts
{
    /// <summary>
    /// Picks the key assignment set for a language code: de, fr, it and he have their own sets,
    /// every other code gets English.
    /// </summary>
    public static class KeyboardLayouts
    {
        public static KeyAssignmentSet ForLanguage(string language)
        {
            switch (language)
            {
                case "de":
                    return new GermanKeyAssignmentSet();
                case "fr":
                    return new FrenchKeyAssignmentSet();
                case "it":
                    return new ItalianKeyAssigmentSet();
                case "he":
                    return new HebrewKeyAssignmentSet();
                default:
                    return new EnglishKeyAssigmentSet();
            }
        }
    }
}
