// Stand-in for the Microcharts.Maui package: a view that shows a chart. Nothing draws here; the
// chart's own data is what the app computes and what the phone stand-in shows as text.
namespace Microcharts;

public abstract class Chart
{
}

public class ChartView : View
{
    public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView));

    public Chart Chart
    {
        get => (Chart)GetValue(ChartProperty);
        set => SetValue(ChartProperty, value);
    }
}
