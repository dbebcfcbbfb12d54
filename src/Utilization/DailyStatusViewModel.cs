/*
 * Charts the machine's states over one shift. LoadAsync fetches the day's period rows and keeps
 * each row whose state is known and whose period overlaps the shift. Each kept row adds a bar
 * sized by its minutes inside the shift, labelled with its clipped start time and coloured by
 * state.
 */
using Microcharts;
using PrideTro.Resources.Localization;
using SkiaSharp;

namespace PrideTro.Utilization
{
    /// <summary>
    /// The Daily status tab: the machine's states (Run, Idle, Alarm, Closed) through the chosen
    /// shift of the chosen day, a bar for each period as long as its minutes.
    /// </summary>
    class DailyStatusViewModel : UtilizationTabViewModel
    {
        private static readonly Dictionary<string, (string Label, SKColor Color)> states = new()
        {
            ["Run"] = (language.Run, SKColor.Parse("#60B62F")),
            ["Idle"] = (language.Idle, SKColor.Parse("#F0C000")),
            ["Alarm"] = (language.Alarm, SKColor.Parse("#E03030")),
            ["Closed"] = (language.Closed, SKColor.Parse("#808080")),
        };

        private Chart dailyStatusChart;
        private double dailyStatusChartHeight = 300;

        public Chart DailyStatusChart { get => dailyStatusChart; set => SetProperty(ref dailyStatusChart, value); }

        public double DailyStatusChartHeight { get => dailyStatusChartHeight; set => SetProperty(ref dailyStatusChartHeight, value); }

        protected override async Task LoadAsync(string date, (int Start, int End) shift)
        {
            var result = await webApi.GetSpecDayUtilization(date);
            var entries = new List<ChartEntry>();
            // A refused answer (State not 0) yields no rows, so the chart is replaced by an empty
            // one rather than left as before.
            foreach (var row in result.State == 0 ? result.Values : new List<List<string>>())
            {
                int from = Minutes(row[0]), to = Minutes(row[1]);
                var minutes = Overlap(from, to, shift);
                // Skips periods outside the shift and state names the map lacks. For example,
                // 07:30-09:00 in an 08:00-17:00 shift gives Minutes 450 and 540, and Overlap
                // min(540,1020) - max(450,480) = 60.
                if (minutes == 0 || !states.TryGetValue(row[2], out var state)) continue;
                // The label shows where the bar begins inside the shift, so the 07:30-09:00 period
                // above reads 08:00.
                var start = Math.Max(from, shift.Start);
                entries.Add(new ChartEntry(minutes)
                {
                    Label = $"{start / 60:00}:{start % 60:00}",
                    ValueLabel = state.Label,
                    Color = state.Color,
                });
            }
            DailyStatusChart = new BarChart { Entries = entries, MinValue = 0 };
        }
    }
}
