/*
 * A content view that only loads its XAML-defined layout and adds no behavior.
 */
using System.Timers;

using Microcharts;
using PrideTro.Utils;
using PrideTro.Resources.Localization;

using Microsoft.Maui.Animations;

namespace PrideTro.Utilization;

public partial class SubUtilizationPage : ContentView {

    public SubUtilizationPage() {
        // Builds the controls from the paired XAML; skipping it leaves the view empty.
        InitializeComponent();
    }
}
