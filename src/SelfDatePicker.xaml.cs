/*
 * Wraps a DatePicker named MyDatePicker in a view with bindable font size, text color, date, text,
 * border and underline color properties. Each setter returns early when the value is unchanged,
 * stores it with SetValue, then raises PropertyChanged. The constructor limits the inner picker to
 * dates from 1 January 2010 through today. Both tap handlers move focus to the inner picker, and
 * DateSelectedEH passes its date-changed event on through DateSelected.
 */
using Microsoft.Maui.Graphics;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PrideTro;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelfDatePicker : ContentView
{
    
    /// <summary>
    /// The default is the Medium named size for a DatePicker.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
        nameof(FontSize), typeof(double), typeof(SelfDatePicker), Device.GetNamedSize(NamedSize.Medium, typeof(DatePicker)));
    /// <summary>
    /// The converter lets XAML set the size as a named size as well as a number.
    /// </summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize
    {
        get { return (double)GetValue(FontSizeProperty); }
        set
        {
            // Returning early avoids raising PropertyChanged for a value that did not change.
            if (FontSize == value)
                return;

            SetValue(FontSizeProperty, value);
            OnPropertyChanged();
        }
    }

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor), typeof(Color), typeof(SelfDatePicker), Colors.White);
    public Color TextColor
    {
        get { return (Color)GetValue(TextColorProperty); }
        set
        {
            if (Equals(TextColor, value))
                return;

            SetValue(TextColorProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// TwoWay by default, so a binding on Date also writes back to its source.
    /// </summary>
    public static readonly BindableProperty DateProperty = BindableProperty.Create(
        nameof(Date), typeof(DateTime), typeof(SelfDatePicker), DateTime.Today,
        BindingMode.TwoWay);
    /// <summary>
    /// Raised with the inner picker as sender and its DateChangedEventArgs, not with this view.
    /// </summary>
    public event EventHandler<EventArgs> DateSelected;
    

    public DateTime Date
    {
        get { return (DateTime)GetValue(DateProperty); }
        set
        {
            // DateTime equality compares ticks only, so two dates differing only in Kind count as
            // equal and are skipped.
            if (DateTime.Equals(Date, value))
                return;

            SetValue(DateProperty, value);
            OnPropertyChanged();
        }
    }

    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SelfDatePicker), string.Empty);

    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
        nameof(BorderColor), typeof(Color), typeof(SelfDatePicker), Colors.Blue);

    public static readonly BindableProperty UnderlineColorProperty = BindableProperty.Create(
        nameof(UnderlineColor), typeof(Color), typeof(SelfDatePicker), Colors.DodgerBlue);
    
    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set
        {
            // Ordinal comparison: values differing only in case still count as changes.
            if (string.Equals(Text, value, StringComparison.Ordinal))
                return;
            SetValue(TextProperty, value);
            OnPropertyChanged();
        }
    }
    public Color BorderColor
    {
        get { return (Color)GetValue(BorderColorProperty); }
        set
        {
            if (Equals(BorderColor, value))
                return;

            SetValue(BorderColorProperty, value);
            OnPropertyChanged();
        }
    }
    public Color UnderlineColor
    {
        get { return (Color)GetValue(UnderlineColorProperty); }
        set
        {
            if (Equals(UnderlineColor, value))
                return;

            SetValue(UnderlineColorProperty, value);
            OnPropertyChanged();
        }
    }
    
    private void DateSelectedEH(object sender, DateChangedEventArgs e)
    {
        // The null-conditional call does nothing when no handler is attached.
        DateSelected?.Invoke(sender, e);
    }

    public SelfDatePicker()
    {
        InitializeComponent();
        MyDatePicker.MinimumDate = new DateTime(2010, 1, 1);
        // The maximum is set once, to the day the view is built, and does not move forward
        // afterwards.
        MyDatePicker.MaximumDate = DateTime.Today;
    }
    private void OnImageTapped(object sender, EventArgs e)
    {
        // Focusing the inner picker lets a tap outside it start a date pick.
        MyDatePicker.Focus();
    }
    private void OnStackTapped(object sender, EventArgs e)
    {
        MyDatePicker.Focus();
    }
}
