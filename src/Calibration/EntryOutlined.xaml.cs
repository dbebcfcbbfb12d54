/*
 * Constructor half of the control, which builds its XAML-defined visual tree.
 */
namespace PrideTro.Calibration;

public partial class EntryOutlined : ContentView
{
    public EntryOutlined()
    {
        InitializeComponent();
    }
}
