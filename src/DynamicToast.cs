/*
 * Lets view models show short messages without holding a view. A view model owns a ToastAction,
 * its page binds that to a DynamicToast's ShowToastAction, and the control then replaces the
 * action's delegate with its own Show. Each Show runs on the main thread, restyles and shows the
 * toast, and hides it after 2.5 seconds unless a newer message arrived meanwhile.
 */
namespace DynamicToast
{
    public enum DynamicToastTypes
    {
        Success,
        Error,
        Warning
    }

    /// <summary>
    /// Handed from a view model to its page's DynamicToast: the control fills ShowToastAction, and
    /// the view model calls it to show a message.
    /// </summary>
    public class ToastAction
    {
        /// <summary>
        /// Starts as a no-op, so a view model can call it before any toast is bound; the message is
        /// then simply dropped.
        /// </summary>
        public Action<DynamicToastTypes, string> ShowToastAction { get; set; } = (type, message) => { };
    }
}

namespace PrideTro
{
    using global::DynamicToast;

    /// <summary>
    /// A short message at the bottom of a page, with its type's icon and colour, hidden again after
    /// a while.
    /// </summary>
    public class DynamicToast : ContentView
    {
        public static readonly BindableProperty ShowToastActionProperty = BindableProperty.Create(
            nameof(ShowToastAction), typeof(ToastAction), typeof(DynamicToast), propertyChanged: OnShowToastActionChanged);

        private readonly Label message;
        private readonly Image icon;
        private int shown;

        public DynamicToast()
        {
            message = new Label { TextColor = Colors.White, VerticalTextAlignment = TextAlignment.Center };
            icon = new Image { WidthRequest = 20, HeightRequest = 20 };
            Content = new Border
            {
                Padding = new Thickness(20, 10),
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 10 },
                Content = new HorizontalStackLayout { Spacing = 10, Children = { icon, message } },
            };
            VerticalOptions = LayoutOptions.End;
            HorizontalOptions = LayoutOptions.Center;
            Margin = new Thickness(20, 40);
            InputTransparent = true;
            IsVisible = false;
        }

        public ToastAction ShowToastAction
        {
            get => (ToastAction)GetValue(ShowToastActionProperty);
            set => SetValue(ShowToastActionProperty, value);
        }

        /// <summary>
        /// Writing this control's Show into the bound ToastAction is what connects a view model's
        /// calls to this toast.
        /// </summary>
        private static void OnShowToastActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is ToastAction action)
            {
                action.ShowToastAction = ((DynamicToast)bindable).Show;
            }
        }

        private void Show(DynamicToastTypes type, string text)
        {
            // Each call takes a new sequence number. Interlocked keeps the numbers distinct when
            // callers run off the main thread.
            var id = Interlocked.Increment(ref shown);
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                message.Text = text;
                var (glyph, color) = type switch
                {
                    DynamicToastTypes.Success => ("\uf00c", Colors.Green),
                    DynamicToastTypes.Error => ("\uf00d", Colors.Red),
                    _ => ("\uf071", Colors.Orange),
                };
                // The icon is always drawn white; the type's colour goes to the Border background
                // instead.
                icon.Source = new FontImageSource { FontFamily = "FontSolid", Glyph = glyph, Color = Colors.White };
                ((Border)Content).BackgroundColor = color;
                IsVisible = true;
                await Task.Delay(2500);
                // Only the latest message hides the toast. If a second Show ran during the
                // 2.5-second delay, shown has moved on, and this older callback leaves the toast
                // visible for the newer message's full time.
                if (id == shown)
                {
                    IsVisible = false;
                }
            });
        }
    }
}
