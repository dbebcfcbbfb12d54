/*
 * A Label whose bindable Percentage value drives its text. Each change animates the text from the
 * old number to the new one over 500 ms with sine easing, showing the absolute value rounded to a
 * whole number, followed by "%".
 */
namespace PrideTro.Controls
{
    internal class EffectLabel : Label
    {
        public static readonly BindableProperty PercentageProperty = BindableProperty.Create(
           nameof(Percentage),
           typeof(double),
           typeof(EffectLabel),
           -1.5,
           BindingMode.OneWay,
           propertyChanged: OnPercentageChanged);

        public double Percentage
        {
            get => (double)GetValue(PercentageProperty);
            set
            {
                // Equal values are skipped. SetValue itself triggers OnPercentageChanged, so the
                // animation starts only on a real change.
                if (Percentage != value)
                {
                    SetValue(PercentageProperty, value);
                    OnPropertyChanged(nameof(Percentage));
                }
            }
        }

        static void OnPercentageChanged(BindableObject view, object oldValue, object newValue)
        {
            var label = (Label)view;
            var animate = new Animation(
                value =>
                {
                    // Convert.ToInt32 rounds halves to even. For example, the default -1.5 becomes
                    // 1.5 and shows as "2%", while 2.5 shows as "2%".
                    label.Text = Convert.ToInt32(Math.Abs(value)) + "%";
                },
                (double)oldValue, (double)newValue, Easing.SinInOut);
            animate.Commit(label, "Label", length: 500, finished: (l, c) => { animate = null; });
        }
    }
}
