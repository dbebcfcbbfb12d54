using System.Globalization;
using Microcharts;
using SkiaSharp;

namespace PrideTro.Utilization
{
    /// <summary>
    /// The Utilization tab: the target rate, each day's rate over the chosen month and each
    /// hour's rate over the chosen day, for the chosen shift. A rate is the run time over the
    /// shift's time, in percent.
    /// </summary>
    class SubUtilizationViewModel : UtilizationTabViewModel
    {
        private static readonly SKColor barColor = SKColor.Parse("#1E72B2");
        private string targetUtilization;
        private Chart monthChart;
        private Chart dayChart;

        public SubUtilizationViewModel()
        {
            // The charts are as high as 60 % of the screen's width; the phone stand-in has no screen.
            var display = DeviceDisplay.Current.MainDisplayInfo;
            var width = display.Density > 0 ? display.Width / display.Density : 0;
            DevichWidth = width > 0 ? width * 0.6 : 250;
        }

        public double DevichWidth { get; }

        public string TargetUtilization { get => targetUtilization; set => SetProperty(ref targetUtilization, value); }

        public Chart MonthChart { get => monthChart; set => SetProperty(ref monthChart, value); }

        public Chart DayChart { get => dayChart; set => SetProperty(ref dayChart, value); }

        protected override async Task LoadAsync(string date, (int Start, int End) shift)
        {
            var target = await webApi.GetUtilizationRateObject();
            if (target.State == 0)
            {
                TargetUtilization = $"{target.Values:0.#} %";
            }

            var result = await webApi.GetHourOfSpecMonthUtilization(date);
            var days = result.State == 0 ? result.Values : new List<List<string>>();
            var shiftMinutes = shift.End - shift.Start;

            // A day's run minutes in the shift: each hour's run minutes, scaled to the part of the
            // hour that lies in the shift.
            double RunInShift(List<string> day, int hour) =>
                double.Parse(day[hour + 1], CultureInfo.InvariantCulture) * Overlap(hour * 60, hour * 60 + 60, shift) / 60;

            MonthChart = new LineChart
            {
                MinValue = 0,
                MaxValue = 100,
                Entries = days.Select(day =>
                {
                    var rate = (float)(Enumerable.Range(0, 24).Sum(hour => RunInShift(day, hour)) * 100 / shiftMinutes);
                    return new ChartEntry(rate) { Label = day[0][8..], ValueLabel = $"{rate:0}%", Color = barColor };
                }).ToList(),
            };

            var selected = days.FirstOrDefault(day => day[0] == date);
            DayChart = new BarChart
            {
                MinValue = 0,
                MaxValue = 100,
                Entries = selected == null ? new List<ChartEntry>() : Enumerable.Range(0, 24)
                    .Where(hour => Overlap(hour * 60, hour * 60 + 60, shift) > 0)
                    .Select(hour =>
                    {
                        var rate = (float)(RunInShift(selected, hour) * 100 / Overlap(hour * 60, hour * 60 + 60, shift));
                        return new ChartEntry(rate) { Label = $"{hour:00}", ValueLabel = $"{rate:0}%", Color = barColor };
                    }).ToList(),
            };
        }
    }
}
