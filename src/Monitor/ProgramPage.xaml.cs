namespace PrideTro.Monitor;

/// <summary>
/// The Program tab of the monitor: bound to ProgramViewModel by MonitorViewModel.
/// </summary>
public partial class ProgramPage : ContentView
{
    public ProgramPage()
    {
        InitializeComponent();
    }
}
