/*
 * Defines a key whose label switches between two fixed strings: Text returns the active-state
 * string while the inherited IsInAltGrState flag is set, and the normal-state string otherwise.
 */
namespace Sellaza.VirtualKeyboard.ViewModels;

public class CtrlAltKeyModel : KeyModel
{
    string _textInActiveState;

    public CtrlAltKeyModel(string displayAtDesignTime, string textInNormalState, string textInActiveState)
    {
        this.designTimeDisplayName = displayAtDesignTime;
        this.text = textInNormalState;
        this._textInActiveState = textInActiveState;
        IsLetter = false;
    }

    public override string Text
    {
        get
        {
            return IsInAltGrState ? _textInActiveState : text;
        }
    }
}
