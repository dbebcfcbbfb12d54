namespace PrideTro.Calibration;

/// <summary>
/// The XY measure tab: bound to XYMeasureViewModel by CalibrationViewModel.
/// </summary>
public partial class XYMeasurePage : ContentView
{
    public XYMeasurePage()
    {
        InitializeComponent();
    }
}
