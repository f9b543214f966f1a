/*
 * Lets a binding type into an element by setting a char attached property. Each new value other
 * than 0x02 is raised on the element as a TextInput event carrying that character, and 0x02 is
 * raised as a Backspace KeyDown.
 */
using System.Windows;
using System.Windows.Input;
using NLog;

namespace RALDATIA.Agent.Behaviours
{
    public class TextBoxCommander : DependencyObject
    {
        public static readonly DependencyProperty CharCommandProperty =
            DependencyProperty.RegisterAttached(
                "CharCommand",
                typeof(char),
                typeof(TextBoxCommander),
                new UIPropertyMetadata(
                    (char)0,
                    OnCharCommandChanged));

        public static void SetCharCommand(DependencyObject dependencyObject, char i)
        {
            dependencyObject.SetValue(CharCommandProperty, i);
        }

        /// <summary>
        /// Returns the char widened to int, although the setter takes a char.
        /// </summary>
        public static int GetCharCommand(DependencyObject dependencyObject)
        {
            return (char)dependencyObject.GetValue(CharCommandProperty);
        }

        private static void OnCharCommandChanged(DependencyObject dependency, DependencyPropertyChangedEventArgs e)
        {
            // The callback runs only when the value changes, so the same character set twice in a
            // row raises one event unless another value is set in between.
            if ((char)e.NewValue != 0x02)
            {
                var uiElement = dependency as UIElement;
                // Raised directly on the element, so its TextInput handlers see the character as
                // if typed on the primary keyboard.
                uiElement?.RaiseEvent(new TextCompositionEventArgs(
                    System.Windows.Input.Keyboard.PrimaryDevice,
                    new TextComposition(InputManager.Current, uiElement, (e.NewValue).ToString()))
                { RoutedEvent = TextCompositionManager.TextInputEvent });
            }
            else if ((char)e.NewValue == 0x02) //\x02 = 2 = STX = Start of Text
            {
                var uiElement = dependency as UIElement;
                uiElement?.RaiseEvent(new KeyEventArgs(
                    System.Windows.Input.Keyboard.PrimaryDevice,
                    PresentationSource.FromVisual(uiElement), 0, Key.Back)
                { RoutedEvent = Keyboard.KeyDownEvent });
            }
        }
    }
}
