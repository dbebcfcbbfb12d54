/*
 * Builds a MAUI content page whose layout comes from its paired XAML markup.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microcharts;

namespace PrideTro.Monitor;

public partial class MonitorPage : ContentPage
{
    public MonitorPage()
    {
        // Runs first so the controls declared in the XAML exist before they are used.
        InitializeComponent();
    }

    // Definición del método OnTapped
    private void OnTapped(object sender, TappedEventArgs e)
    {
    }
}
