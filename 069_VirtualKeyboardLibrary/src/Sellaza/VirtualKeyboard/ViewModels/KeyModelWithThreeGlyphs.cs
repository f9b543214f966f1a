namespace Sellaza.VirtualKeyboard.ViewModels;

/// <summary>
/// A character key with a normal, a shifted and an AltGr glyph, and a spoken name for each.
/// An empty shifted glyph means Shift does not change the key.
/// </summary>
public class KeyModelWithThreeGlyphs : KeyModel
{
    private readonly string _shiftedText;
    private readonly string _altGrText;
    private readonly string[] _names;

    public KeyModelWithThreeGlyphs(string displayAtDesignTime, string textNormal, string textShifted, string textAltGr,
                                   string nameNormal, string nameShifted)
        : this(displayAtDesignTime, textNormal, textShifted, textAltGr, nameNormal, nameShifted, "")
    {
    }

    public KeyModelWithThreeGlyphs(string displayAtDesignTime, string textNormal, string textShifted, string textAltGr,
                                   string nameNormal, string nameShifted, string nameAltGr)
    {
        this.designTimeDisplayName = displayAtDesignTime;
        this.text = textNormal;
        _shiftedText = textShifted;
        _altGrText = textAltGr;
        _names = new[] { nameNormal, nameShifted, nameAltGr };
        // A letter is a key whose shifted glyph is its normal glyph in capitals, e.g. "a" and "A".
        IsLetter = textNormal.Length == 1 && char.IsLetter(textNormal[0]) && textShifted == textNormal.ToUpperInvariant();
    }

    public override string Text
    {
        get
        {
            if (IsInAltGrState)
                return _altGrText;
            return IsShifted && !string.IsNullOrEmpty(_shiftedText) ? _shiftedText : text;
        }
    }
}
