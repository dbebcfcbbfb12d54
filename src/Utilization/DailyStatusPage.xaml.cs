/*
 * A XAML-defined view whose constructor just builds its compiled markup.
 */
using Microcharts;

namespace PrideTro.Utilization;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DailyStatusPage : ContentView
{
    public DailyStatusPage()
    {
        InitializeComponent();
    }
}
