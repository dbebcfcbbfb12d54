namespace PrideTro.Calibration;

public partial class ZMeasurePage : ContentView
{
    public ZMeasurePage()
    {
        InitializeComponent();
    }

    public void setBindingImage()
    {
    }
}
