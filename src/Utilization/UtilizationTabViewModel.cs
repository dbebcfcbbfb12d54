using System.Collections.ObjectModel;
using System.Windows.Input;
using PrideTro.Resources.Localization;

namespace PrideTro.Utilization
{
    class UtilizationLanguageModel : ILanguage
    {
        public string ShiftPickerTitle { get; set; } = language.ShiftPickerTitle;
        public string DailyStatus { get; set; } = language.DailyStatus;
        public string MonthlyUtilizationRate { get; set; } = language.MonthlyUtilizationRate;
        public string Target { get; set; } = language.Target;
        public string DailyUtilizationRate { get; set; } = language.DailyUtilizationRate;
    }

    /// <summary>
    /// What both utilization tabs share: the date and shift pickers, and loading their charts
    /// once the page has read the shifts, again on each new date or shift.
    /// </summary>
    abstract class UtilizationTabViewModel : ViewModelBase, IDataCatcher
    {
        protected readonly INcLinkerWebApi webApi = NcLinkerWebApiFactory.CreateInstance();
        private CancellationTokenSource cancellation;
        private DateTime selectedDate = DateTime.Today;
        private int shiftSelectedIndex = -1;
        private string shiftSelectedItem;

        protected UtilizationTabViewModel()
        {
            Language = new UtilizationLanguageModel();
            webApi.IP = ((App)Application.Current).CurrentMachine.IP;
        }

        public DateTime SelectedDate { get => selectedDate; set => SetProperty(ref selectedDate, value); }

        public ObservableCollection<string> Shifts => UtilizationSetting.Shifts;

        public int ShiftSelectedIndex
        {
            get => shiftSelectedIndex;
            set
            {
                if (SetProperty(ref shiftSelectedIndex, value) && value >= 0)
                {
                    UtilizationSetting.SelectedIndex = value;
                }
            }
        }

        public string ShiftSelectedItem { get => shiftSelectedItem; set => SetProperty(ref shiftSelectedItem, value); }

        public ICommand OnDateSelectedCommand => new Command(() => _ = LoadAsync());

        public ICommand OnShiftSelectedCommand => new Command(() => _ = LoadAsync());

        /// <summary>
        /// Waits until the page has read the shifts, then shows the chosen shift's charts.
        /// </summary>
        public void Start()
        {
            cancellation = new CancellationTokenSource();
            var token = cancellation.Token;
            Task.Run(async () =>
            {
                while (!UtilizationSetting.IsGotShift && !token.IsCancellationRequested)
                {
                    await Task.Delay(100);
                }
                if (token.IsCancellationRequested) return;
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ShiftSelectedIndex = UtilizationSetting.SelectedIndex;
                    _ = LoadAsync();
                });
            });
        }

        public void Stop()
        {
            cancellation?.Cancel();
        }

        private Task LoadAsync()
        {
            if (ShiftSelectedIndex < 0 || ShiftSelectedIndex >= Shifts.Count)
            {
                return Task.CompletedTask;
            }
            return LoadAsync(SelectedDate.ToString("yyyy-MM-dd"), UtilizationSetting.ShiftMinutes(ShiftSelectedIndex));
        }

        /// <summary>
        /// Reads the controller's records of the day (yyyy-MM-dd) and charts them over the shift.
        /// </summary>
        protected abstract Task LoadAsync(string date, (int Start, int End) shift);

        protected static int Minutes(string time) => int.Parse(time[..2]) * 60 + int.Parse(time[3..]);

        /// <summary>
        /// How many minutes of the period [from, to) fall in the shift.
        /// </summary>
        protected static int Overlap(int from, int to, (int Start, int End) shift) =>
            Math.Max(0, Math.Min(to, shift.End) - Math.Max(from, shift.Start));
    }
}
