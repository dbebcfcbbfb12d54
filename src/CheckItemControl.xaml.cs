/*
 * Implements a tappable check item with a bindable checked flag, text and tag, plus two converters
 * that turn position comparisons into booleans for bindings. A tap flips IsChecked, and the
 * property-changed callback then moves the control between the "Check" and "UnCheck" visual
 * states. The converters compare a number from the binding against a parameter or a list position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace PrideTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckItemControl : ContentView
    {
        /// <summary>
        /// TwoWay by default, so a tap writes the new state back to a bound source. The callback
        /// fires on every stored change, including changes made by a binding that bypasses the CLR
        /// setter.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
        BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckItemControl), false, BindingMode.TwoWay, propertyChanged: IsCheckedPropertyChanged);

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set
            {
                // When the value is unchanged, this guard skips both SetValue and the extra
                // notification.
                if (IsChecked != value)
                {
                    SetValue(IsCheckedProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        private static void IsCheckedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CheckItemControl control)
            {
                // newValue is the bool just stored: true selects "Check" and false selects
                // "UnCheck".
                string stateName = (bool)newValue ? "Check" : "UnCheck";
                VisualStateManager.GoToState(control, stateName);
            }
        }

        public static readonly BindableProperty MyTextProperty =
        BindableProperty.Create(nameof(MyText), typeof(string), typeof(CheckItemControl), "", BindingMode.TwoWay);

        public string MyText
        {
            get { return (string)GetValue(MyTextProperty); }
            set
            {
                if (MyText != value)
                {
                    SetValue(MyTextProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        public static readonly BindableProperty MyTagProperty =
        BindableProperty.Create(nameof(MyTag), typeof(string), typeof(CheckItemControl), "", BindingMode.TwoWay);
        public string MyTag
        {
            get { return (string)GetValue(MyTagProperty); }
            set
            {
                if (MyTag != value)
                {
                    SetValue(MyTagProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The state is set here because the default false is never a change, so
        /// IsCheckedPropertyChanged does not run at startup.
        /// </summary>
        public CheckItemControl()
        {
            InitializeComponent();

            // 初始状态为未选择
            VisualStateManager.GoToState(this, "UnCheck");
        }

        private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        {
            // Going through the setter lets the changed callback update the visual state and lets
            // a TwoWay binding see the tap.
            IsChecked = !IsChecked;
        }
    }

    public class AxisVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var index = (int)value;
            // Returns true only when the parameter is strictly below the value. For example,
            // parameter "2" with value 3 gives true, and with value 2 gives false.
            return int.Parse(parameter.ToString()) < index;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }

    /// <summary>
    /// ProvideValue returns this instance, so XAML can create the converter inline.
    /// </summary>
    public class AxisVisibilityConverter2 : IMarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[1] == null)
                return false;
            var list = values[0] as List<Monitor.AxisLoc>;
            if (list == null)
                return false;
            // IndexOf gives -1 for an item absent from the list, so the result is then true for
            // any count of zero or more.
            var index = list.IndexOf((Monitor.AxisLoc)values[1]);
            var n = (int)values[2];
            // An item at index 1 with a count of 2 gives true, and the same item with a count of 1
            // gives false.
            return index < n;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

}
