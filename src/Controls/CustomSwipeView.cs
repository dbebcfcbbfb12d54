/*
 * Links SwipeView's own open and close to a bindable, two-way IsOpen. Finishing a swipe writes the
 * result back to IsOpen. Only a change of IsOpen to false reaches Close, so setting IsOpen to true
 * from a binding does not open the view.
 */
using System.Windows.Input;

namespace PrideTro.Controls
{
    /// <summary>
    /// A SwipeView whose open state can be bound: swiping it open sets IsOpen and runs Command with
    /// CommandParameter; setting IsOpen to false closes it.
    /// </summary>
    public class CustomSwipeView : SwipeView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(
            nameof(IsOpen), typeof(bool), typeof(CustomSwipeView), false, BindingMode.TwoWay, propertyChanged: OnIsOpenChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomSwipeView));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomSwipeView));

        public CustomSwipeView()
        {
            // Runs after every swipe gesture. IsOpen is written first, so the bound value is
            // current before Command runs, and Command fires only when the swipe leaves the view
            // open.
            SwipeEnded += (sender, e) =>
            {
                IsOpen = e.IsOpen;
                if (e.IsOpen)
                {
                    Command?.Execute(CommandParameter);
                }
            };
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        private static void OnIsOpenChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only false is acted on: a view model resetting IsOpen closes the view, and true has
            // no effect here.
            if (!(bool)newValue)
            {
                ((CustomSwipeView)bindable).Close();
            }
        }
    }
}
