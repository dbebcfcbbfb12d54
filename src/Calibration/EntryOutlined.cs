/*
 * Provides an outlined text-entry control whose look and text are exposed as bindable properties,
 * each with a default value. Each one has a property wrapper that skips a write of an equal value,
 * then stores the value and raises a change notification. Only Text flows two-way, so edits reach
 * the bound source. The other properties flow one-way into the control. The completion and focus
 * events of the inner entry are raised again as this control's own events.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace PrideTro.Calibration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EntryOutlined : ContentView
{
    #region Bindable Properties

    /// <summary>
    /// Defaults to true and is one-way, so a change made inside the control is not written back to
    /// the source.
    /// </summary>
    public static readonly BindableProperty isMetricProperty =
        BindableProperty.Create(
            nameof(isMetric),
            typeof(bool),
            typeof(EntryOutlined),
            true,
            BindingMode.OneWay);
    public bool isMetric
    {
        get => (bool)GetValue(isMetricProperty);
        // Bindings, styles and XAML attributes call SetValue directly and do not go through this
        // setter, so the equality check here only affects assignments made in code.
        set
        {
            if (isMetric == value)
                return;
            SetValue(isMetricProperty, value);
            OnPropertyChanged(nameof(isMetric));
        }
    }

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(
            nameof(Keyboard),
            typeof(Keyboard),
            typeof(EntryOutlined),
            Keyboard.Default,
            BindingMode.OneWay);

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set
        {
            // The static Equals is used because Keyboard is a reference type, and it also handles
            // a null on either side.
            if (Equals(Keyboard, value))
                return;
            SetValue(KeyboardProperty, value);
            OnPropertyChanged(nameof(Keyboard));
        }
    }

    public static readonly BindableProperty HorizontalTextAlignmentProperty =
        BindableProperty.Create(
            nameof(HorizontalTextAlignment),
            typeof(TextAlignment),
            typeof(EntryOutlined),
            TextAlignment.Start,
            BindingMode.OneWay);

    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set
        {
            if (HorizontalTextAlignment == value)
                return;
            SetValue(HorizontalTextAlignmentProperty, value);
            OnPropertyChanged(nameof(HorizontalTextAlignment));
        }
    }

    /// <summary>
    /// The default is computed once, when the type is first initialized, from the platform's medium
    /// named size for an Entry.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(
            nameof(FontSize),
            typeof(double),
            typeof(EntryOutlined),
            Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
            BindingMode.OneWay);

    /// <summary>
    /// The converter lets XAML give a named size such as Medium as well as a plain number.
    /// </summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set
        {
            // This is an exact double comparison, so a value that differs only by rounding still
            // counts as a change and is stored.
            if (FontSize == value)
                return;
            SetValue(FontSizeProperty, value);
            OnPropertyChanged(nameof(FontSize));
        }
    }

    /// <summary>
    /// The default is white text, which assumes a dark background behind the control.
    /// </summary>
    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(
            nameof(TextColor),
            typeof(Color),
            typeof(EntryOutlined),
            Colors.White,
            BindingMode.OneWay);

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set
        {
            if (Equals(TextColor, value))
                return;
            SetValue(TextColorProperty, value);
            OnPropertyChanged(nameof(TextColor));
        }
    }

    /// <summary>
    /// The default mode is two way, as an Entry's. The inner entry binds Text two-way with this
    /// control as its context, so typed text is written back here and on to the page's source.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(EntryOutlined),
            string.Empty,
            BindingMode.TwoWay);

    public string Text
    {
        // The default is an empty string rather than null, though a bound source can still push a
        // null in.
        get => (string)GetValue(TextProperty);
        set
        {
            if (Equals(Text, value))
                return;
            SetValue(TextProperty, value);
            OnPropertyChanged(nameof(Text));
        }
    }

    public static readonly BindableProperty PlaceHolderProperty =
        BindableProperty.Create(
            nameof(PlaceHolder),
            typeof(string),
            typeof(EntryOutlined),
            string.Empty,
            BindingMode.OneWay);

    public string PlaceHolder
    {
        get => (string)GetValue(PlaceHolderProperty);
        set
        {
            if (Equals(PlaceHolder, value))
                return;
            SetValue(PlaceHolderProperty, value);
            OnPropertyChanged(nameof(PlaceHolder));
        }
    }

    public static readonly BindableProperty PlaceHolderColorProperty =
        BindableProperty.Create(
            nameof(PlaceHolderColor),
            typeof(Color),
            typeof(EntryOutlined),
            Colors.White,
            BindingMode.OneWay);

    public Color PlaceHolderColor
    {
        get => (Color)GetValue(PlaceHolderColorProperty);
        set
        {
            if (Equals(PlaceHolderColor, value))
                return;
            SetValue(PlaceHolderColorProperty, value);
            OnPropertyChanged(nameof(PlaceHolderColor));
        }
    }

    /// <summary>
    /// The border is blue unless it is set.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(
            nameof(BorderColor),
            typeof(Color),
            typeof(EntryOutlined),
            Colors.Blue,
            BindingMode.OneWay);

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set
        {
            if (Equals(BorderColor, value))
                return;
            SetValue(BorderColorProperty, value);
            OnPropertyChanged(nameof(BorderColor));
        }
    }

    /// <summary>
    /// The default is transparent, so no underline shows unless a color is given.
    /// </summary>
    public static readonly BindableProperty UnderlineColorProperty =
        BindableProperty.Create(
            nameof(UnderlineColor),
            typeof(Color),
            typeof(EntryOutlined),
            Colors.Transparent,
            BindingMode.OneWay);

    public Color UnderlineColor
    {
        get => (Color)GetValue(UnderlineColorProperty);
        set
        {
            if (Equals(UnderlineColor, value))
                return;
            SetValue(UnderlineColorProperty, value);
            OnPropertyChanged(nameof(UnderlineColor));
        }
    }
    #endregion

    /// <summary>
    /// Returns the label's height plus a platform offset; for example, a label 20 units tall gives
    /// 20 on iOS and 25 elsewhere.
    /// </summary>
    private double GetPlaceHolderDistance(Label control)
    {
        var placeHolderDistance = 0.0;

        // iOS adds no extra gap, and every other platform adds 5.
        if (Device.RuntimePlatform == Device.iOS)
            placeHolderDistance = 0.0;
        else
            placeHolderDistance = 5.0;

        placeHolderDistance = control.Height + placeHolderDistance;
        return placeHolderDistance;
    }

    public event EventHandler<EventArgs> Completed;

    /// <summary>
    /// Passes the original sender through unchanged, so subscribers receive the sender of the
    /// underlying event rather than this control.
    /// </summary>
    private void TextBox_Completed(object sender, EventArgs e)
    {
        Completed?.Invoke(sender, e);
    }

    public event EventHandler<EventArgs> Focused;

    /// <summary>
    /// The FocusEventArgs is handed on typed as EventArgs, so a subscriber must cast it to read the
    /// focus state.
    /// </summary>
    private void TextBox_Focused(object sender, FocusEventArgs e)
    {
        Focused?.Invoke(sender, e);
    }

    public event EventHandler<EventArgs> Unfocused;

    private void TextBox_Unfocused(object sender, FocusEventArgs e)
    {
        Unfocused?.Invoke(sender, e);
    }
}
