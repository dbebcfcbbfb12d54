// Stand-in for the Microcharts.Maui package: a view that shows a chart, and the charts the app
// makes. Nothing draws here: a chart holds its entries, and shows them as text.
using SkiaSharp;

namespace Microcharts;

public class ChartEntry
{
    public ChartEntry(float? value)
    {
        Value = value;
    }

    public float? Value { get; }

    public string Label { get; set; }

    public string ValueLabel { get; set; }

    public SKColor Color { get; set; }
}

public abstract class Chart
{
    public IEnumerable<ChartEntry> Entries { get; set; } = Enumerable.Empty<ChartEntry>();

    public float? MinValue { get; set; }

    public float? MaxValue { get; set; }

    public override string ToString() =>
        $"{GetType().Name} " + string.Join(", ", Entries.Select(e => $"{e.Label}={e.ValueLabel ?? e.Value?.ToString()}"));
}

public class BarChart : Chart
{
}

public class LineChart : Chart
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
