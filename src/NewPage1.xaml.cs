/*
 * Code-behind that fills myP with a fixed list of six strings once the XAML is loaded.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace PrideTro;

public partial class NewPage1 : ContentPage
{
    public NewPage1()
    {
        InitializeComponent();
        var items = new System.Collections.Generic.List<string>
        {
        "Baboon",
        "Capuchin Monkey",
        "Squirrel Monkey",
        "Golden Lion Tamarin",
        "Howler Monkey",
        "Japanese Macaque"
        };
        // Must follow InitializeComponent, which creates myP from the XAML.
        myP.ItemsSource = items;
    }
}
