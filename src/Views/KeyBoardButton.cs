using PrideTro.Controls;

namespace PrideTro.Views
{
    /// <summary>
    /// A key of the remote keyboard: what kind of key it is and, for a control key, its code. It
    /// hands itself to its command, which reads both and the shown Text.
    /// </summary>
    public class KeyBoardButton : Button
    {
        public static readonly BindableProperty ButtonTypeProperty =
            BindableProperty.Create(nameof(ButtonType), typeof(KeyButtonTypes), typeof(KeyBoardButton), KeyButtonTypes.Alphabet);

        public static readonly BindableProperty KeycodeProperty =
            BindableProperty.Create(nameof(Keycode), typeof(ControlKeys), typeof(KeyBoardButton), ControlKeys.Enter);

        public KeyBoardButton()
        {
            CommandParameter = this;
        }

        public KeyButtonTypes ButtonType
        {
            get => (KeyButtonTypes)GetValue(ButtonTypeProperty);
            set => SetValue(ButtonTypeProperty, value);
        }

        public ControlKeys Keycode
        {
            get => (ControlKeys)GetValue(KeycodeProperty);
            set => SetValue(KeycodeProperty, value);
        }
    }
}
