namespace PrideTro.Calibration;

public partial class XYMeasurePage : ContentView
{
    public XYMeasurePage()
    {
        InitializeComponent();
    }

    public void setBindingImage()
    {
    }
}
