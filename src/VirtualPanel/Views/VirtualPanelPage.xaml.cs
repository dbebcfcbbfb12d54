namespace PrideTro.VirtualPanel.Views;

/// <summary>
/// The machine's panel: its status lights and PLC functions, each shown on or off.
/// </summary>
public partial class VirtualPanelPage : ContentPage
{
    public VirtualPanelPage()
    {
        InitializeComponent();
    }
}
