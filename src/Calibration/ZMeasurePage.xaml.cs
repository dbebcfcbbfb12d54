namespace PrideTro.Calibration;

/// <summary>
/// The Z measure tab: bound to ZMeasureViewModel by CalibrationViewModel.
/// </summary>
public partial class ZMeasurePage : ContentView
{
    public ZMeasurePage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Shows the diagram of the tool-setter measurement.
    /// </summary>
    public void setBindingImage()
    {
        diagram.Source = ImageSource.FromFile("calibration11_1.png");
    }
}
