namespace PrideTro.Calibration;

public class ZMeasureViewModel : PropertyChangeBase, IDataCatcher
{
    public void Start()
    {
    }

    public void Stop()
    {
    }
}
