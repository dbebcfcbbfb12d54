/*
 * A reusable MAUI content view that exposes an axis list, a title, a metric flag and an axis
 * number as bindable properties, so a host page can bind them two-way. Each property wrapper
 * compares the incoming value with the current one and returns early when they match. Otherwise it
 * stores the value with SetValue and raises a change notification.
 */
using PrideTro.Monitor;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PrideTro.Calibration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CoordinatePanel : ContentView
{
    /// <summary>
    /// Two-way default binding lets changes made inside the panel flow back to the bound source.
    /// </summary>
    public static readonly BindableProperty AxesProperty = BindableProperty.Create(propertyName: "Axes",
        returnType: typeof(List<AxisLoc>), declaringType: typeof(CoordinatePanel),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

    public List<AxisLoc> Axes
    {
        get => (List<AxisLoc>)GetValue(AxesProperty);
        set
        {
            // List<T> does not override Equals, so this compares references. Reassigning the same
            // list instance after editing its items is ignored, and only a new list triggers an
            // update.
            if (Equals(Axes, value))
            {
                return;
            }

            SetValue(AxesProperty, value);
            OnPropertyChanged();
        }
    }


    public static readonly BindableProperty TitleProperty = BindableProperty.Create(propertyName: "Title",
        returnType: typeof(string), declaringType: typeof(CoordinatePanel),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

    // Title is at top of panel
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set
        {
            // Ordinal comparison is case-sensitive, so "x" to "X" counts as a change, while null
            // to null is skipped.
            if (string.Equals(Title, value, System.StringComparison.Ordinal))
            {
                return;
            }

            SetValue(TitleProperty, value);
            OnPropertyChanged();
        }
    }


    public static readonly BindableProperty IsMetricProperty = BindableProperty.Create(propertyName: "IsMetric",
        returnType: typeof(bool), declaringType: typeof(CoordinatePanel),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

    public bool IsMetric
    {
        get => (bool)GetValue(IsMetricProperty);
        set
        {
            if (IsMetric == value)
            {
                return;
            }

            SetValue(IsMetricProperty, value);
            OnPropertyChanged();
        }
    }

    public static readonly BindableProperty AxisNumProperty = BindableProperty.Create(propertyName: "AxisNum",
        returnType: typeof(int), declaringType: typeof(CoordinatePanel),
        defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

    public int AxisNum
    {
        get => (int)GetValue(AxisNumProperty);
        set
        {
            if (AxisNum == value)
            {
                return;
            }

            SetValue(AxisNumProperty, value);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Builds the XAML-defined layout, which the XamlCompilation attribute compiles ahead of time.
    /// </summary>
    public CoordinatePanel()
    {
        InitializeComponent();
    }
}
