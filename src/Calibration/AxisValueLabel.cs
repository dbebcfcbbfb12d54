/*
 * Shows a double on a label and animates every change of NewValue from the previous value to the
 * new one. Each frame is written as text with three decimals in metric mode and four otherwise.
 * The isMetric flag is checked on every frame rather than captured when the change starts.
 */
namespace PrideTro.Calibration
{
    public class AxisValueLabel : Label
    {

        public static readonly BindableProperty isMetricProperty = BindableProperty.Create("IsMetric", typeof(bool), typeof(AxisValueLabel), true, BindingMode.OneWay);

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
        /// Starts at -1.5, so the first assigned value animates from there.
        /// </summary>
        public static readonly BindableProperty NewValueProperty = BindableProperty.Create("NewValue", typeof(double), typeof(AxisValueLabel), -1.5, BindingMode.OneWay, propertyChanged: OnNewValueChanged);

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
            var myLabel = bindable as AxisValueLabel;

            var animation = new Animation(v => {
                if (myLabel.isMetric)
                {
                    // If a frame value is NaN, the target value is shown instead. "#0.000" keeps
                    // at least one integer digit, so 0.5 becomes "0.500".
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

            // 20 ms frame rate and 1000 ms duration. A second change before the end commits under
            // the same name and replaces the running animation.
            animation.Commit(myLabel, "NewValueAnimation", 20, 1000);
        }




    }
}
