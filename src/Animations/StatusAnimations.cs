namespace PrideTro.Animations
{
    /// <summary>
    /// A Font Awesome glyph that the animations below move; like IncorrectAnimation, each run
    /// happens off the caller's thread. Those with IsStartAnimate run when it turns true.
    /// </summary>
    public abstract class GlyphAnimation : ContentView
    {
        public static readonly BindableProperty IsStartAnimateProperty = BindableProperty.Create(
            nameof(IsStartAnimate), typeof(bool), typeof(GlyphAnimation), false,
            propertyChanged: (bindable, oldValue, newValue) => { if ((bool)newValue) Task.Run(((GlyphAnimation)bindable).Run); });

        protected readonly Image icon;

        public bool IsStartAnimate
        {
            get => (bool)GetValue(IsStartAnimateProperty);
            set => SetValue(IsStartAnimateProperty, value);
        }

        protected virtual Task Run() => Task.CompletedTask;

        protected GlyphAnimation(string glyph, Color color)
        {
            icon = new Image
            {
                Scale = 0.6,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = new FontImageSource { FontFamily = "FontSolid", Glyph = glyph, Color = color },
            };
            Content = icon;
        }
    }

    /// <summary>
    /// A check mark that pops up each time IsStartAnimate turns true (registration succeeded).
    /// </summary>
    public class CheckedAnimation : GlyphAnimation
    {
        public CheckedAnimation() : base("\uf00c", Colors.LimeGreen)
        {
        }

        protected override async Task Run()
        {
            icon.Scale = 0;
            await icon.ScaleTo(0.6, 300, Easing.SpringOut);
        }
    }

    /// <summary>
    /// A spinner that turns while IsStartAnimate is true (connecting to the machine).
    /// </summary>
    public class ConnectAnimation : GlyphAnimation
    {
        public ConnectAnimation() : base("\uf110", Colors.White)
        {
        }

        protected override async Task Run()
        {
            while (IsStartAnimate)
            {
                await icon.RotateTo(360, 1000);
                icon.Rotation = 0;
            }
        }
    }

    /// <summary>
    /// A warning sign that bounces a few times when it is loaded (unable to connect).
    /// </summary>
    public class BounceAnimation : GlyphAnimation
    {
        public BounceAnimation() : base("\uf071", Colors.Red)
        {
            Loaded += (sender, e) => Bounce();
        }

        private void Bounce() => Task.Run(async () =>
        {
            for (int count = 0; count < 3; count++)
            {
                await icon.TranslateTo(0, -10, 150, Easing.CubicOut);
                await icon.TranslateTo(0, 0, 150, Easing.BounceOut);
            }
        });
    }
}
