/*
 * A label whose text tracks the bindable NewValue. Each change runs an animation from the old
 * value to the new one and rewrites the text on every frame, with three decimals when isMetric is
 * true and four when it is false. isMetric is read inside each frame rather than once, so flipping
 * it during an animation changes the format from the next frame on.
 */
namespace PrideTro.Calibration
{
    public class AxisLabel : Label
    {
        public static readonly BindableProperty isMetricProperty = BindableProperty.Create("IsMetric", typeof(bool), typeof(AxisLabel), true, BindingMode.OneWay);

        public bool isMetric
        {

            get => (bool)GetValue(isMetricProperty);
            set
            {

                if (isMetric == value)
                    return;

                SetValue(isMetricProperty, value);
                OnPropertyChanged(nameof(isMetric));
            }

        }
        /// <summary>
        /// The default of -1.5 is where the first animation starts, so assigning 2.0 first shows
        /// "-1.500" counting up to "2.000".
        /// </summary>
        public static readonly BindableProperty NewValueProperty = BindableProperty.Create("NewValue", typeof(double), typeof(AxisLabel), -1.5, BindingMode.OneWay, propertyChanged: OnNewValueChanged);

        public double NewValue
        {

            get => (double)GetValue(NewValueProperty);
            set
            {

                if (NewValue == value)
                    return;
                SetValue(NewValueProperty, value);
                OnPropertyChanged(nameof(NewValue));


            }


        }
        static void OnNewValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var myLabel = bindable as AxisLabel;

            var animation = new Animation(v => {
                if (myLabel.isMetric)
                {
                    if (double.IsNaN(v)) 
                        myLabel.Text = ((double)newValue).ToString("#0.000");
                    else
                        myLabel.Text = v.ToString("#0.000");
                }
                else
                {
                    if (double.IsNaN(v))
                        myLabel.Text = ((double)newValue).ToString("#0.0000");
                    else
                        myLabel.Text = v.ToString("#0.0000");
                }
            },
                                   (double)oldValue, (double)newValue);

            // A frame every 20 ms over 1000 ms. Reusing the name replaces an animation that is
            // still running on this label.
            animation.Commit(myLabel, "NewValueAnimation", 20, 1000);
        }
    }
}
