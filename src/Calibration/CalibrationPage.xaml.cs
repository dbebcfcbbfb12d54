namespace PrideTro.Calibration;

/// <summary>
/// The calibration page: the XY and Z measure tabs of CalibrationViewModel.
/// </summary>
public partial class CalibrationPage : ContentPage
{
    public CalibrationPage()
    {
        InitializeComponent();
    }
}
