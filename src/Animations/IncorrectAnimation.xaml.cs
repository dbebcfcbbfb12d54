/*
 * A content view that shakes its element named check whenever IsStartAnimation changes. The
 * bindable property's change callback starts a background task that rotates check back and forth,
 * then returns it to upright. ParentAnimate holds an Animation created in the constructor and
 * raises change notifications when a different instance is assigned.
 */
using Microsoft.Maui.Controls.Xaml;

namespace PrideTro.Animations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncorrectAnimation : ContentView
    {
        Animation parentAnimate;
        public IncorrectAnimation()
        {
            InitializeComponent();
            ParentAnimate = new Animation();
        }


        public Animation ParentAnimate
        {
            get
            {
                return parentAnimate;
            }
            set
            {
                // Assigning the same instance again returns early, so no change notification is
                // raised.
                if (Equals(parentAnimate, value)) return;

                parentAnimate = value;


                OnPropertyChanged(nameof(ParentAnimate));
            }
        }

        public static readonly BindableProperty IsStartAnimationProperty =
               BindableProperty.Create(nameof(IsStartAnimation),
             typeof(bool),
             typeof(IncorrectAnimation), propertyChanged: IsStartAnimatePropertyChanged);

        public bool IsStartAnimation
        {
            get { return (bool)GetValue(IsStartAnimationProperty); }
            set
            {
                // An unchanged value skips SetValue and the extra notification.
                if (IsStartAnimation == value) return;

                SetValue(IsStartAnimationProperty, value);
                OnPropertyChanged(nameof(IsStartAnimation));
            }
        }

        private static void IsStartAnimatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (IncorrectAnimation)bindable;

            // Runs on every change, including true to false, because newValue is never checked.
            Task.Run(async () =>
            {
                // Each pass swings to -15 and then to +15 degrees at 100 ms per swing, so four
                // passes take about 800 ms before the final 100 ms return to 0.
                for (int count = 0; count < 4; count++)
                {
                    await control.check.RotateTo(-15, 100, Easing.BounceIn);
                    await control.check.RotateTo(15, 100, Easing.BounceIn);
                }
                await control.check.RotateTo(0, 100);

            });
        }
    }
}
