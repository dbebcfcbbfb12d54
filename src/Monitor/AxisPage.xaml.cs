/*
 * A reusable MAUI view whose content is built from its compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace PrideTro.Monitor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AxisPage : ContentView
    {
        public AxisPage()
        {
            // Builds the children declared in XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
