/*
 * A MAUI content view whose contents are built from its XAML markup.
 */
using PrideTro.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace PrideTro.Monitor;

public partial class LoadPage : ContentView
{
    /// <summary>
    /// InitializeComponent must run before any XAML-declared child is used.
    /// </summary>
    public LoadPage() => InitializeComponent();
}
