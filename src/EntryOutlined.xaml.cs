/*
 * A reusable MAUI view that wraps an inner text input and exposes its look and input settings as
 * bindable properties, so pages can set or bind them in XAML. Each setter compares the new value
 * with the stored one and returns early when they match, so SetValue and the change notification
 * run only for real changes. The private handlers re-raise the inner control's completion, focus
 * and unfocus events as this view's own events.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.ComponentModel;

namespace PrideTro
{
    public partial class EntryOutlined : ContentView
    {
        #region PROPERTIES
        /// <summary>
        /// The default is Keyboard.Default; the setter compares with Equals, so two keyboards count
        /// as the same only when Keyboard reports them equal.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(EntryOutlined), Keyboard.Default);
        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set
            {
                if (Equals(Keyboard, value))
                {
                    return;
                }

                SetValue(KeyboardProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(EntryOutlined), TextAlignment.Start);
        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set
            {
                if (HorizontalTextAlignment == value)
                {
                    return;
                }

                SetValue(HorizontalTextAlignmentProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The default is the platform's Medium named size for an Entry, computed once when the
        /// static field is initialised, not per instance.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(EntryOutlined), Device.GetNamedSize(NamedSize.Medium, typeof(Entry)));
        /// <summary>
        /// The converter lets XAML give the size as a named size string as well as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value)
                {
                    return;
                }

                SetValue(FontSizeProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EntryOutlined), Colors.White);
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
        /// Only this property is created with BindingMode.TwoWay, so a binding to Text writes edits
        /// back to its source without the binding having to ask for it.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(EntryOutlined), string.Empty, BindingMode.TwoWay);
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // The comparison is ordinal, so "abc" to "ABC" counts as a change; null and an
                // empty string are not equal here, so going from one to the other still calls
                // SetValue.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(EntryOutlined), string.Empty);
        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set
            {
                if (string.Equals(PlaceHolder, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(PlaceHolderProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PlaceHolderColorProperty = BindableProperty.Create(nameof(PlaceHolderColor), typeof(Color), typeof(EntryOutlined), Colors.White);
        public Color PlaceHolderColor
        {
            get => (Color)GetValue(PlaceHolderColorProperty);
            set
            {
                if (Equals(PlaceHolderColor, value))
                {
                    return;
                }

                SetValue(PlaceHolderColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Border defaults to blue, while the underline below defaults to transparent, so only the
        /// border shows unless a page sets UnderlineColor.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EntryOutlined), Colors.Blue);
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
        public static readonly BindableProperty UnderlineColorProperty = BindableProperty.Create(nameof(UnderlineColor), typeof(Color), typeof(EntryOutlined), Colors.Transparent);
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
        #endregion

        /// <summary>
        /// Gives the label's current height plus a platform offset: 0 on iOS and 5 elsewhere. For
        /// example, a label 20 units high gives 20 on iOS and 25 on Android.
        /// </summary>
        private double GetPlaceHolderDistance(Label control)
        {
            double newheight = 0;
            if (Device.RuntimePlatform == Device.iOS)
                newheight = 0;
            else
                newheight = 5;
            newheight = control.Height + newheight;
            return newheight;
        }
        /// <summary>
        /// Subscribers receive the inner control as sender, not this EntryOutlined.
        /// </summary>
        public event EventHandler<EventArgs> Completed;
        public event EventHandler<EventArgs> Focused;
        public event EventHandler<EventArgs> Unfocused;

        public EntryOutlined()
        {
            // Builds the child controls from the markup; the handlers below can only fire after
            // this has run.
            InitializeComponent();
        }

        private void TextBox_Completed(object sender, EventArgs e)
        {
            // The null-conditional call does nothing when no one has subscribed.
            Completed?.Invoke(sender, e);
        }

        private void TextBox_Focused(object sender, FocusEventArgs e)
        {
            // The FocusEventArgs is passed on as plain EventArgs, so subscribers must cast it back
            // to read IsFocused.
            Focused?.Invoke(sender, e);
        }
        private void TextBox_Unfocused(object sender, FocusEventArgs e)
        {
            // Mirrors the focus handler; the same cast applies to read the focus state.
            Unfocused?.Invoke(sender, e);
        }
    }
}
