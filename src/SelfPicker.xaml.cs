using System;
using System.Collections;
using System.ComponentModel;

namespace PrideTro;

/// <summary>
/// Provides a native style Picker with underline that sits more natural inside a app than the native Picker.
/// </summary>
public partial class SelfPicker
{
    #region BindableProperties

    /// <summary>
    /// Identifies the FontSize bindable property for the <see cref="SelfPicker"/> class."/>.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the FontSize value for a <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SelfPicker), Device.GetNamedSize(NamedSize.Medium, typeof(DatePicker)));

    /// <summary>
    /// Identifies the TextColor bindable property for the <see cref="SelfPicker"/> class."/>.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the TextColor value for a <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SelfPicker), Colors.White);

    /// <summary>
    /// Identifies the Text bindable property for the <see cref="SelfPicker"/> class.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the Text to be displayed in a <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(SelfPicker), string.Empty);
    
    /// <summary>
    /// Identifies the Title bindable property for the <see cref="SelfPicker"/> class.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the Title to be displayed in a <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(SelfPicker), string.Empty);
    
    /// <summary>
    /// Identifies the BorderColorProperty bindable property for the <see cref="SelfPicker"/> class."/>.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the border color of a <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SelfPicker), Colors.Blue);

    /// <summary>
    /// Identifies the UnderlineColorProperty bindable property for the <see cref="SelfPicker"/> class."/>.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the value of the Underline for a <see cref="SelfPicker"/> (Focused Underline).
    /// </remarks>
    public static readonly BindableProperty UnderlineColorProperty =
        BindableProperty.Create(nameof(UnderlineColor), typeof(Color), typeof(SelfPicker), Colors.DodgerBlue);

    /// <summary>
    /// The Collection to get pass trough to the CustomPicker
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the value of the items of the <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(SelfPicker), default(IList));

    /// <summary>
    /// The SelectedIndex property of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the Index of the selected Item of the <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty SelectedIndexProperty =
        BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SelfPicker), -1, BindingMode.TwoWay);

    /// <summary>
    /// The SelectedItem property of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This bindable property allows you to get or set the Item of the selected Item of the <see cref="SelfPicker"/>.
    /// </remarks>
    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(SelfPicker), "", BindingMode.TwoWay);

    /// <summary>
    /// Declared with a TwoWay default binding mode, like SelectedIndex and SelectedItem.
    /// </summary>
    public static readonly BindableProperty DisplayItemProperty =
        BindableProperty.Create(nameof(DisplayItem), typeof(string), typeof(SelfPicker), "", BindingMode.TwoWay);

    /// <summary>
    /// Indicates that the Selected Item of the CustomPicker has changed.
    /// </summary>
    public event EventHandler<EventArgs> SelectedIndexChanged;

    #endregion

    #region General Stuff

    ///<summary>
    /// Constructor for the SelfPicker Class
    /// </summary>
    public SelfPicker()
    {
        // Must run before any handler touches MyPicker or SelectedItemText, because those fields
        // are assigned here.
        InitializeComponent();
    }

    /// <summary>
    /// The FontSize property of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the FontSize of the <see cref="SelfPicker"/>.
    /// </remarks>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set
        {
            // Skips SetValue and the change notification when the value is unchanged.
            if (FontSize == value)
            {
                return;
            }

            SetValue(FontSizeProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The TextColor property of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the TextColor property value of the <see cref="SelfPicker"/>.
    /// </remarks>
    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set
        {
            if (Equals(TextColor, value))
            {
                return;
            }

            SetValue(TextColorProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The Text property of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the Text to be displayed in <see cref="SelfPicker"/>.
    /// </remarks>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set
        {
            if (string.Equals(Text, value, StringComparison.Ordinal))
            {
                return;
            }

            SetValue(TextProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The Title property of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the Title property value of the CustomPicker.
    /// </remarks>
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set
        {
            if (string.Equals(Title, value, StringComparison.Ordinal))
            {
                return;
            }

            SetValue(TitleProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The ValueLineColor property of the border.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the line colors of the border of the <see cref="SelfPicker"/>.
    /// </remarks>
    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set
        {
            if (Equals(BorderColor, value))
            {
                return;
            }

            SetValue(BorderColorProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The ValueLineColor property of the Underline of the <see cref="SelfPicker"/> (Focused).
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the line color of the Underline of the <see cref="SelfPicker"/> (Focused).
    /// </remarks>
    public Color UnderlineColor
    {
        get => (Color)GetValue(UnderlineColorProperty);
        set
        {
            if (Equals(UnderlineColor, value))
            {
                return;
            }

            SetValue(UnderlineColorProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The Collection, passed on to the CustomPicker
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the value of the items in the <see cref="SelfPicker"/>.
    /// </remarks>
    public IList ItemsSource
    {
        get => (IList)GetValue(ItemsSourceProperty);
        set
        {
            if (Equals(ItemsSource, value))
            {
                return;
            }

            SetValue(ItemsSourceProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The SelectedIndex of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the SelectedIndex of the CustomPicker.
    /// </remarks>
    public int SelectedIndex
    {
        get => (int)GetValue(SelectedIndexProperty);
        set
        {
            // -1 is the default and means no entry is selected.
            if (SelectedIndex == value)
            {
                return;
            }

            // XAML bindings write through SetValue on the bindable property and bypass this
            // setter, so the equality check only filters assignments made from code.
            SetValue(SelectedIndexProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The SelectedItem of the CustomPicker.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the SelectedItem of the CustomPicker.
    /// </remarks>
    public string SelectedItem
    {
        get => (string)GetValue(SelectedItemProperty);
        set
        {
            if (string.Equals(SelectedItem, value, StringComparison.Ordinal))
            {
                return;
            }

            // Stored as a string, with "" as the default rather than null.
            SetValue(SelectedItemProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Each ':' that has at least two characters after it is removed together with those two
    /// characters. "7:30" becomes "7", while "7:3" is left as it is because fewer than two
    /// characters follow the colon. A null input gives "" so the label never receives null.
    /// </summary>
    private string RemoveMinute(string ShiftString)
    {
        // SelectedItem can be null before anything is chosen or when the binding clears it.
        if (ShiftString == null)
        {
            return "";
        }

        string shift = ShiftString;
        for (int i = 0; i < shift.Length; i++)
        {
            if (shift[i] == ':')
            {
                // Guards Remove(i, 3), which would throw if the colon sat within the last two
                // characters.
                if (i + 2 < shift.Length)
                {
                    // After removal, index i holds the character that followed the removed pair,
                    // so it is looked at again.
                    shift = shift.Remove(i, 3);
                    i--;
                }

            }
        }

        return shift;
    }

    /// <summary>
    /// The DisplayItem of the <see cref="SelfPicker"/>.
    /// </summary>
    /// <remarks>
    /// This property allows you to get or set the DisplayItem of the <see cref="SelfPicker"/>.
    /// </remarks>
    public string DisplayItem
    {
        get => (string)GetValue(DisplayItemProperty);
        set
        {
            if (string.Equals(DisplayItem, value, StringComparison.Ordinal))
            {
                return;
            }

            SetValue(DisplayItemProperty, value);
            OnPropertyChanged();
        }
    }

    private void OnImageTapped(object sender, EventArgs e)
    {
        // Focusing the transparent MyPicker sets its IsFocused, which the arrow colour and the
        // thicker, coloured underline triggers depend on.
        MyPicker.Focus();
    }

    private void SelectedIndexChangedEH(object sender, EventArgs e)
    {
        // Strips minutes before display, so an item such as "08:00 - 16:00" shows as "08 - 16".
        // The label is set before the event is passed on, so the hosting page's handler already
        // sees the new text.
        SelectedItemText.Text = RemoveMinute(SelectedItem);
        // The forwarded sender is MyPicker, the inner picker, not this SelfPicker, so handlers
        // should not cast sender to SelfPicker.
        SelectedIndexChanged?.Invoke(sender, e);
    }

    private void OnStackTapped(object sender, EventArgs e)
    {
        // Taps on the grid go to the same hidden picker as the arrow, so the whole control acts as
        // a single tap target.
        MyPicker.Focus();
    }

    #endregion
}
