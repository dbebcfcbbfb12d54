namespace PrideTro.Ccd.Views;

/// <summary>
/// The machine's CCD camera: its live frames and the buttons that zoom and move it.
/// </summary>
public partial class CcdPage : ContentPage
{
    public CcdPage()
    {
        InitializeComponent();
    }
}
