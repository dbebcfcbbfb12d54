/*
 * Shows axis position feedback as a MAUI view, with a layout built from compiled XAML. Four
 * bindable properties, each stored through BindableObject, back wrappers that ignore equal values
 * and otherwise store and announce the new one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace PrideTro.Monitor;

/// <summary>
/// Panel displaying axis position feedback with numeric displays.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AxisPanel : ContentView
{
    /// <summary>
    /// No default is given, so Axes reads null until assigned.
    /// </summary>
    public static readonly BindableProperty AxesProperty =
        BindableProperty.Create(
            nameof(Axes),
            typeof(List<AxisLoc>),
            typeof(AxisPanel)
        );
    
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(AxisPanel)
        );
    
    public static readonly BindableProperty IsMetricProperty =
        BindableProperty.Create(
            nameof(IsMetric),
            typeof(bool),
            typeof(AxisPanel)
        );
    
    public static readonly BindableProperty AxisNumProperty =
        BindableProperty.Create(
            nameof(AxisNum),
            typeof(int),
            typeof(AxisPanel)
        );
    
    public AxisPanel()
    {
        // Builds the XAML-declared tree; named children exist only after this runs.
        InitializeComponent();
    }
    
    public List<AxisLoc> Axes
    {
        get => (List<AxisLoc>)GetValue(AxesProperty);
        set 
        {
            // Equals compares list references, so reassigning the same list after editing it in
            // place returns here without notifying.
            if (Equals(Axes, value))
                return;
            
            SetValue(AxesProperty, value);
            OnPropertyChanged();
        }
    }
    
    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set
        {
            // Ordinal comparison: titles differing only in letter case still count as changes.
            if (string.Equals(Title, value, StringComparison.Ordinal))
                return;
            
            SetValue(TitleProperty, value);
            OnPropertyChanged();
        }
    }
    
    public bool IsMetric
    {
        get => (bool)GetValue(IsMetricProperty);
        set
        {
            if (IsMetric == value)
                return;
            
            SetValue(IsMetricProperty, value);
            OnPropertyChanged();
        }
    }
    
    public int AxisNum
    {
        get => (int)GetValue(AxisNumProperty);
        set
        {
            // A fresh panel already holds the int default 0, so assigning 0 does nothing.
            if (AxisNum == value)
                return;
            
            SetValue(AxisNumProperty, value);
            OnPropertyChanged();
        }
    }
}
