/*
 * A reusable MAUI view whose visual children come from its XAML, loaded by InitializeComponent. It
 * exposes bindable properties that callers set or bind: the command, the selected item and index,
 * a list of strings, an image, keyboard, text styling, placeholder text and color, and border and
 * underline colors. Every property setter compares the new value with the current one, returns
 * early if they are equal, and otherwise writes through SetValue and raises PropertyChanged by
 * name. Private handlers relay events from the inner controls as this view's own Completed,
 * Focused, Unfocused and SelectedIndexChanged events, passing the original sender and arguments
 * through unchanged.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Maui.Handlers;
using PrideTro.Utils;

namespace PrideTro.Calibration;

public partial class PickerIcon : ContentView
{
    #region E V E N T S

    /// <summary>
    /// Hides the inherited event with the same add and remove logic. Handlers attached through a
    /// PickerIcon reference or a base reference therefore land on the same invocation list.
    /// </summary>
    public new event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged { add => base.PropertyChanged += value; remove => base.PropertyChanged -= value; }
    /// <summary>
    /// Raised only from the forwarding handlers near the end of the class. They pass the inner
    /// control as sender, not this view.
    /// </summary>
    public event EventHandler<System.EventArgs>? Completed;
    public event EventHandler<System.EventArgs>? Focused;
    public event EventHandler<System.EventArgs>? Unfocused;
    public event EventHandler<System.EventArgs>? SelectedIndexChanged;

    #endregion

    #region P R O P E R T I E S

    /// <summary>
    /// Bindings write to this property through SetValue directly and bypass the CLR setter. The
    /// equality guard and explicit OnPropertyChanged call apply only when code assigns Command.
    /// </summary>
    public static readonly BindableProperty CommandProperty =
  BindableProperty.Create(
    propertyName: "Command",
    returnType: typeof(System.Windows.Input.ICommand),
    declaringType: typeof(PickerIcon),
    defaultValue: null,
    defaultBindingMode: BindingMode.OneWay
  );
    public System.Windows.Input.ICommand Command
    {
        get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
        set
        {
            // Skips the write when the same command is assigned again.
            if (Equals(Command, value))
            {
                return;
            }

            SetValue(CommandProperty, value);
            OnPropertyChanged(nameof(Command));
        }
    }

    public static readonly BindableProperty SelectedItemProperty =
  BindableProperty.Create(
    propertyName: "SelectedItem",
    returnType: typeof(object),
    declaringType: typeof(PickerIcon),
    defaultValue: default(object),
    defaultBindingMode: BindingMode.OneWay
  );
    /// <summary>
    /// Defaults to null, so no item is selected until one is set.
    /// </summary>
    public object SelectedItem
    {
        get { return GetValue(SelectedItemProperty); }
        set
        {
            // The static object.Equals accepts null on either side, so clearing an already null
            // selection returns early.
            if (object.Equals(SelectedItem, value)) return;
            SetValue(SelectedItemProperty, value);
            OnPropertyChanged(nameof(SelectedItem));
        }
    }

    public static readonly BindableProperty ImageSourceProperty =
    BindableProperty.Create(
      propertyName: "ImageSource",
      returnType: typeof(ImageSource),
      declaringType: typeof(PickerIcon),
      defaultValue: default(ImageSource),
      defaultBindingMode: BindingMode.OneWay
    );
    public ImageSource ImageSource
    {
        get { return (ImageSource)GetValue(ImageSourceProperty); }
        set
        {
            if (object.Equals(ImageSource, value)) return;
            SetValue(ImageSourceProperty, value);
            OnPropertyChanged(nameof(ImageSource));
        }
    }

    public static readonly BindableProperty ItemsSourceProperty =
    BindableProperty.Create(
      propertyName: "ItemsSource",
      returnType: typeof(ObservableCollection<string>),
      declaringType: typeof(PickerIcon),
      defaultValue: default(ObservableCollection<string>),
      defaultBindingMode: BindingMode.OneWay,
      propertyChanged: (s, o, n) =>
      {
      }
    );
    /// <summary>
    /// Equality here is the collection's own Equals, which ObservableCollection does not override,
    /// so only a different instance counts as a change. Adding or removing strings in the current
    /// collection never goes through this setter and raises no ItemsSource notification here.
    /// </summary>
    public ObservableCollection<string> ItemsSource
    {
        get { return (ObservableCollection<string>)GetValue(ItemsSourceProperty); }
        set
        {
            if (object.Equals(ItemsSource, value)) return;
            SetValue(ItemsSourceProperty, value);
            OnPropertyChanged(nameof(ItemsSource));
        }
    }

    /// <summary>
    /// Defaults to -1, the Picker convention for no selection.
    /// </summary>
    public static readonly BindableProperty SelectedIndexProperty =
    BindableProperty.Create(
      propertyName: "SelectedIndex",
      returnType: typeof(int),
      declaringType: typeof(PickerIcon),
      defaultValue: -1,
      defaultBindingMode: BindingMode.OneWay,
      propertyChanged: (s, o, n) =>
      {
      }
    );
    public int SelectedIndex
    {
        get { return (int)GetValue(SelectedIndexProperty); }
        set
        {
            // A plain integer comparison, so setting 2 when the index is already 2 does nothing.
            if (SelectedIndex == value) return;
            SetValue(SelectedIndexProperty, value);
            OnPropertyChanged(nameof(SelectedIndex));
        }
    }

    public static readonly BindableProperty KeyboardProperty =
    BindableProperty.Create(
      propertyName: "Keyboard",
      returnType: typeof(Keyboard),
      declaringType: typeof(PickerIcon),
      defaultValue: Keyboard.Default,
      defaultBindingMode: BindingMode.OneWay
    );
    public Keyboard Keyboard
    {
        get { return (Keyboard)GetValue(KeyboardProperty); }
        set
        {
            if (object.Equals(Keyboard, value)) return;
            SetValue(KeyboardProperty, value);
            OnPropertyChanged(nameof(Keyboard));
        }
    }

    public static readonly BindableProperty HorizontalTextAlignmentProperty =
    BindableProperty.Create(
      propertyName: "HorizontalTextAlignment",
      returnType: typeof(TextAlignment),
      declaringType: typeof(PickerIcon),
      defaultValue: default(TextAlignment),
      defaultBindingMode: BindingMode.OneWay
    );
    public TextAlignment HorizontalTextAlignment
    {
        get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
        set
        {
            if (HorizontalTextAlignment == value) return;
            SetValue(HorizontalTextAlignmentProperty, value);
            OnPropertyChanged(nameof(HorizontalTextAlignment));
        }
    }

    /// <summary>
    /// The default is computed once, when the type's static fields are initialized, from the
    /// platform's medium Entry font size. Every instance shares that value unless FontSize is set.
    /// </summary>
    public static readonly BindableProperty FontSizeProperty =
    BindableProperty.Create(
      propertyName: "FontSize",
      returnType: typeof(double),
      declaringType: typeof(PickerIcon),
      defaultValue: Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
      defaultBindingMode: BindingMode.OneWay
    );
    /// <summary>
    /// Lets XAML supply FontSize as a string, either a number such as "14" or a named size such as
    /// "Medium".
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(FontSizeConverter))]
    public double FontSize
    {
        get { return (double)GetValue(FontSizeProperty); }
        set
        {
            // An exact double comparison: 14.0 and 14.000001 count as different values and are
            // both written.
            if (FontSize == value) return;
            SetValue(FontSizeProperty, value);
            OnPropertyChanged(nameof(FontSize));
        }
    }

    public static readonly BindableProperty TextColorProperty =
    BindableProperty.Create(
      propertyName: "TextColor",
      returnType: typeof(Microsoft.Maui.Graphics.Color),
      declaringType: typeof(PickerIcon),
      defaultValue: Colors.White,
      defaultBindingMode: BindingMode.OneWay
    );
    public Microsoft.Maui.Graphics.Color TextColor
    {
        get { return (Microsoft.Maui.Graphics.Color)GetValue(TextColorProperty); }
        set
        {
            if (object.Equals(TextColor, value)) return;
            SetValue(TextColorProperty, value);
            OnPropertyChanged(nameof(TextColor));
        }
    }

    public static readonly BindableProperty TextProperty =
    BindableProperty.Create(
      propertyName: "Text",
      returnType: typeof(string),
      declaringType: typeof(PickerIcon),
      defaultValue: string.Empty,
      defaultBindingMode: BindingMode.OneWay
    );
    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set
        {
            // An ordinal comparison is case-sensitive and treats null and the empty string as
            // different. Changing "abc" to "ABC" is a change, and so is going from the default
            // empty string to null.
            if (string.Equals(Text, value, StringComparison.Ordinal)) return;
            SetValue(TextProperty, value);
            OnPropertyChanged(nameof(Text));
        }
    }

    public static readonly BindableProperty PlaceHolderProperty =
    BindableProperty.Create(
      propertyName: "PlaceHolder",
      returnType: typeof(string),
      declaringType: typeof(PickerIcon),
      defaultValue: string.Empty,
      defaultBindingMode: BindingMode.OneWay
    );
    public string PlaceHolder
    {
        get { return (string)GetValue(PlaceHolderProperty); }
        set
        {
            if (string.Equals(PlaceHolder, value, StringComparison.Ordinal)) return;
            SetValue(PlaceHolderProperty, value);
            OnPropertyChanged(nameof(PlaceHolder));
        }
    }

    public static readonly BindableProperty PlaceHolderColorProperty =
    BindableProperty.Create(
      propertyName: "PlaceHolderColor",
      returnType: typeof(Microsoft.Maui.Graphics.Color),
      declaringType: typeof(PickerIcon),
      defaultValue: Colors.White,
      defaultBindingMode: BindingMode.OneWay
    );
    public Microsoft.Maui.Graphics.Color PlaceHolderColor
    {
        get { return (Microsoft.Maui.Graphics.Color)GetValue(PlaceHolderColorProperty); }
        set
        {
            if (object.Equals(PlaceHolderColor, value)) return;
            SetValue(PlaceHolderColorProperty, value);
            OnPropertyChanged(nameof(PlaceHolderColor));
        }
    }

    /// <summary>
    /// The border defaults to blue, while the underline below defaults to transparent, which draws
    /// no visible line.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
    BindableProperty.Create(
      propertyName: "BorderColor",
      returnType: typeof(Microsoft.Maui.Graphics.Color),
      declaringType: typeof(PickerIcon),
      defaultValue: Colors.Blue,
      defaultBindingMode: BindingMode.OneWay
    );
    public Microsoft.Maui.Graphics.Color BorderColor
    {
        get { return (Microsoft.Maui.Graphics.Color)GetValue(BorderColorProperty); }
        set
        {
            if (object.Equals(BorderColor, value)) return;
            SetValue(BorderColorProperty, value);
            OnPropertyChanged(nameof(BorderColor));
        }
    }

    public static readonly BindableProperty UnderlineColorProperty =
    BindableProperty.Create(
      propertyName: "UnderlineColor",
      returnType: typeof(Microsoft.Maui.Graphics.Color),
      declaringType: typeof(PickerIcon),
      defaultValue: Colors.Transparent,
      defaultBindingMode: BindingMode.OneWay
        );
    public Microsoft.Maui.Graphics.Color UnderlineColor
    {
        get { return (Microsoft.Maui.Graphics.Color)GetValue(UnderlineColorProperty); }
        set
        {
            if (object.Equals(UnderlineColor, value)) return;
            SetValue(UnderlineColorProperty, value);
            OnPropertyChanged(nameof(UnderlineColor));
        }
    }

    #endregion

    #region C O N S T R U C T O R S

    /// <summary>
    /// Builds the XAML children. The inner controls and their event hookups exist only after this
    /// runs, so none of the forwarded events can fire before construction finishes.
    /// </summary>
    public PickerIcon()
    {
        InitializeComponent();
    }

    #endregion

    #region P R I V A T E   M E T H O D S

    /// <summary>
    /// Returns the label's height plus a per-platform gap: 0 on iOS and 5 elsewhere. For example, a
    /// label 20 units tall gives 20 on iOS and 25 on Android. Before layout, MAUI reports Height as
    /// -1, so the result would be -1 or 4.
    /// </summary>
    private double GetPlaceHolderDistance(Microsoft.Maui.Controls.Label control)
    {
        double temp = 0;
        if (Device.RuntimePlatform == Device.iOS)
        {
            temp = 0.0;
        }
        else
        {
            temp = 5.0;
        }

        // The offset is added after the platform branch, so both platforms start from the same
        // measured height.
        temp = control.Height + (temp);
        return temp;
    }
    /// <summary>
    /// Passes the inner control as sender. Subscribers that need the PickerIcon itself must not
    /// rely on sender.
    /// </summary>
    private void TextBox_Completed(object sender, EventArgs e)
    {
        Completed?.Invoke(sender, e);
    }

    /// <summary>
    /// The FocusEventArgs travels through an EventArgs-typed event. Subscribers can cast it back to
    /// read IsFocused.
    /// </summary>
    private void TextBox_Focused(object sender, FocusEventArgs e)
    {
        Focused?.Invoke(sender, e);
    }

    private void TextBox_Unfocused(object sender, FocusEventArgs e)
    {
        Unfocused?.Invoke(sender, e);
    }


    /// <summary>
    /// This handler only relays the notification. It does not change this view's SelectedIndex or
    /// SelectedItem properties.
    /// </summary>
    private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        SelectedIndexChanged?.Invoke(sender, e);
    }

    #endregion
}
