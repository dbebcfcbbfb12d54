/*
 * Draws a percentage bar on a GraphicsView that is its own drawable. Each bindable property is
 * made by Create, whose change handler calls Invalidate, so any property change makes the view
 * redraw through Draw. Draw paints the rounded track, then a gradient-filled part sized by
 * FilledFraction, then the centred percentage text.
 */
namespace PrideTro.Controls
{
    /// <summary>
    /// A rounded bar filled from the left with a gradient up to Percentage (0-100); the value is
    /// written in TextColor over the filled part and in AlternativeTextColor over the rest.
    /// </summary>
    public class GradientProgressBar : GraphicsView, IDrawable
    {
        /// <summary>
        /// Defaults: black text over the unfilled part, a light grey track, square corners,
        /// 14-point text, a plain blue fill and white text over the fill.
        /// </summary>
        public static readonly BindableProperty AlternativeTextColorProperty = Create(nameof(AlternativeTextColor), typeof(Color), Colors.Black);
        public static readonly BindableProperty BarBackgroundColorProperty = Create(nameof(BarBackgroundColor), typeof(Color), Colors.LightGray);
        public static readonly BindableProperty CornerRadiusProperty = Create(nameof(CornerRadius), typeof(float), 0f);
        public static readonly BindableProperty FontSizeProperty = Create(nameof(FontSize), typeof(float), 14f);
        public static readonly BindableProperty GradientStartColorProperty = Create(nameof(GradientStartColor), typeof(Color), Colors.Blue);
        public static readonly BindableProperty GradientEndColorProperty = Create(nameof(GradientEndColor), typeof(Color), Colors.Blue);
        public static readonly BindableProperty PercentageProperty = Create(nameof(Percentage), typeof(double), 0d);
        public static readonly BindableProperty TextColorProperty = Create(nameof(TextColor), typeof(Color), Colors.White);

        /// <summary>
        /// Drawing is routed to this object's own Draw, so the control needs no separate IDrawable.
        /// </summary>
        public GradientProgressBar()
        {
            Drawable = this;
        }

        public Color AlternativeTextColor { get => (Color)GetValue(AlternativeTextColorProperty); set => SetValue(AlternativeTextColorProperty, value); }
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public float FontSize { get => (float)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public Color GradientStartColor { get => (Color)GetValue(GradientStartColorProperty); set => SetValue(GradientStartColorProperty, value); }
        public Color GradientEndColor { get => (Color)GetValue(GradientEndColorProperty); set => SetValue(GradientEndColorProperty, value); }
        public double Percentage { get => (double)GetValue(PercentageProperty); set => SetValue(PercentageProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        /// <summary>
        /// The share of the bar that is filled, 0 to 1.
        /// </summary>
        public float FilledFraction => (float)Math.Clamp(Percentage / 100, 0, 1);

        /// <summary>
        /// Every property is registered on GradientProgressBar with this handler, so setting any of
        /// them, Percentage included, invalidates the view and makes Draw run again.
        /// </summary>
        private static BindableProperty Create(string name, Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(GradientProgressBar), defaultValue, propertyChanged: (bindable, oldValue, newValue) => ((GradientProgressBar)bindable).Invalidate());

        public void Draw(ICanvas canvas, RectF dirtyRect)
        {
            canvas.FillColor = BarBackgroundColor;
            canvas.FillRoundedRectangle(dirtyRect, CornerRadius);

            // The filled part starts at the left edge and spans FilledFraction of the width. For
            // example, a Percentage of 150 is clamped to 1 and fills the whole bar, while -10
            // gives a zero-width rectangle.
            var filled = new RectF(dirtyRect.X, dirtyRect.Y, dirtyRect.Width * FilledFraction, dirtyRect.Height);
            // The gradient points are relative to the filled rectangle and run horizontally from
            // the start colour at its left to the end colour at its right, so the whole gradient
            // is squeezed into whatever width is filled.
            canvas.SetFillPaint(new LinearGradientPaint(new PaintGradientStop[]
            {
                new(0, GradientStartColor),
                new(1, GradientEndColor),
            }, new Point(0, 0.5), new Point(1, 0.5)), filled);
            canvas.FillRoundedRectangle(filled, CornerRadius);

            canvas.FontSize = FontSize;
            // One colour is chosen for the whole centred text. TextColor is used once at least
            // half the bar is filled, since the centre then lies on the fill; otherwise
            // AlternativeTextColor is used. For example, 49% gives AlternativeTextColor and 50%
            // gives TextColor.
            canvas.FontColor = FilledFraction >= 0.5f ? TextColor : AlternativeTextColor;
            // Percentage is rounded to a whole number for display without clamping, so 123.6 reads
            // 124% while the fill stops at full width.
            canvas.DrawString($"{Percentage:0}%", dirtyRect, HorizontalAlignment.Center, VerticalAlignment.Center);
        }
    }
}
