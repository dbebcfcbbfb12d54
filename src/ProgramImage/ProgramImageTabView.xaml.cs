namespace PrideTro.ProgramImage;

/// <summary>
/// One folder's tab of the Program image page, bound to a ProgramImageTabViewModel.
/// </summary>
public partial class ProgramImageTabView : ContentView
{
    public ProgramImageTabView()
    {
        InitializeComponent();
    }
}
