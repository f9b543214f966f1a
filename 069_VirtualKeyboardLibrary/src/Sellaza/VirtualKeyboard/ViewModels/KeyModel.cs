using System.ComponentModel;
using VirtualKeyboardLibrary.ViewModels;

namespace Sellaza.VirtualKeyboard.ViewModels;

/// <summary>
/// One key of the on-screen keyboard. A key button shows Text and, when pressed, the keyboard
/// view model types it. Which glyph Text gives depends on the Shift, Caps Lock and AltGr state of
/// the active keyboard view model.
/// </summary>
public class KeyModel : INotifyPropertyChanged
{
    /// <summary>
    /// The view model of the layout that is shown now; the keyboard window repoints it on every
    /// language switch.
    /// </summary>
    public static KeyboardViewModel theKeyboardViewModel;

    protected string designTimeDisplayName;
    protected string text;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The name of the button this key is shown on.
    /// </summary>
    public string KeyName { get; set; }

    /// <summary>
    /// Letters follow Caps Lock as well as Shift.
    /// </summary>
    public bool IsLetter { get; set; }

    public bool IsInAltGrState => theKeyboardViewModel?.IsInAltGrState == true;

    public bool IsShifted => theKeyboardViewModel != null && (theKeyboardViewModel.IsShiftLock ^ (IsLetter && theKeyboardViewModel.IsCapsLock));

    public virtual string Text => text;

    public override string ToString() => designTimeDisplayName;

    /// <summary>
    /// Tells the bound button that the shown glyph may have changed.
    /// </summary>
    public void NotifyTextChanged()
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
    }
}
