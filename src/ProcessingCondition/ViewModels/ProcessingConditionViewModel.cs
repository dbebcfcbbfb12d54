/*
 * Works out the spindle speed and table feed as the user types. Every input setter and the
 * milling/drilling switch call Calculate. Calculate clears both results first and fills them only
 * when all inputs of the chosen operation parse as positive invariant-culture numbers. Diameter
 * serves both operations, so it is kept when the operation is switched, and both results are shown
 * as whole numbers.
 */
using System.Globalization;
using System.Windows.Input;
using PrideTro.Resources.Localization;

namespace PrideTro.ProcessingCondition.ViewModels
{
    /// <summary>
    /// Labels copied from the language resources once, when the model is made.
    /// </summary>
    internal class ProcessingConditionLanguageModel : ILanguage
    {
        public string Title { get; set; } = language.TitleMachiningCal;
        public string Milling { get; set; } = language.Milling;
        public string Drilling { get; set; } = language.Drilling;
        public string CuttingSpeed { get; set; } = language.CuttingSpeed;
        public string CutterDiameter { get; set; } = language.CutterDiameter;
        public string DrillDiameter { get; set; } = language.DrillDiameter;
        public string FeedTooth { get; set; } = language.FeedTooth;
        public string InsertNumber { get; set; } = language.InsertNumber;
        public string FeedRevolution { get; set; } = language.FeedRevolution;
        public string SpindleSpeed { get; set; } = language.SpindleSpeed;
        public string TableFeed { get; set; } = language.TableFeed;
    }

    /// <summary>
    /// The machining calculator: the spindle speed n = 1000 * Vc / (pi * D) rpm and the table
    /// feed, Vf = fz * z * n mm/min for milling and Vf = f * n mm/min for drilling. Until every
    /// input of the chosen operation is a positive number there is no result.
    /// </summary>
    internal class ProcessingConditionViewModel : ViewModelBase
    {
        private bool isMilling = true;
        private string cuttingSpeed;
        private string diameter;
        private string feedTooth;
        private string insertNumber;
        private string feedRevolution;
        private string spindleSpeed;
        private string tableFeed;

        public ProcessingConditionViewModel()
        {
            Language = new ProcessingConditionLanguageModel();
        }

        public bool IsMilling
        {
            get => isMilling;
            set
            {
                // SetProperty returns false for the same value, so repeating the current choice
                // neither notifies IsDrilling nor recalculates.
                if (!SetProperty(ref isMilling, value)) return;
                OnPropertyChanged(nameof(IsDrilling));
                Calculate();
            }
        }

        public bool IsDrilling => !IsMilling;

        /// <summary>
        /// A new Command on each read; it only sets IsMilling, whose setter does the rest.
        /// </summary>
        public ICommand MillingCommand => new Command(() => IsMilling = true);

        public ICommand DrillingCommand => new Command(() => IsMilling = false);

        /// <summary>
        /// These setters recalculate even when the value did not change, which only repeats the
        /// same result.
        /// </summary>
        public string CuttingSpeed { get => cuttingSpeed; set { SetProperty(ref cuttingSpeed, value); Calculate(); } }

        public string Diameter { get => diameter; set { SetProperty(ref diameter, value); Calculate(); } }

        public string FeedTooth { get => feedTooth; set { SetProperty(ref feedTooth, value); Calculate(); } }

        public string InsertNumber { get => insertNumber; set { SetProperty(ref insertNumber, value); Calculate(); } }

        public string FeedRevolution { get => feedRevolution; set { SetProperty(ref feedRevolution, value); Calculate(); } }

        public string SpindleSpeed { get => spindleSpeed; private set => SetProperty(ref spindleSpeed, value); }

        public string TableFeed { get => tableFeed; private set => SetProperty(ref tableFeed, value); }

        /// <summary>
        /// Invariant culture with NumberStyles.Float: "12.5" passes, while "12,5", "0", "-3", null
        /// and empty text all fail.
        /// </summary>
        private static bool Positive(string text, out double value) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > 0;

        private void Calculate()
        {
            // Cleared first, so each early return below leaves both results empty rather than
            // stale.
            SpindleSpeed = TableFeed = string.Empty;
            if (!Positive(CuttingSpeed, out var vc) || !Positive(Diameter, out var d)) return;
            // Example: Vc 200 and D 50 give n = 200000 / (π × 50) ≈ 1273.24. D is known to be
            // positive here, so there is no division by zero.
            var n = 1000 * vc / (Math.PI * d);
            double feedPerRevolution;
            if (IsMilling)
            {
                if (!Positive(FeedTooth, out var fz) || !Positive(InsertNumber, out var z)) return;
                // Milling example: fz 0.1 and z 4 give 0.4 mm per revolution, so the table feed is
                // 0.4 × 1273.24 ≈ 509.
                feedPerRevolution = fz * z;
            }
            else if (!Positive(FeedRevolution, out feedPerRevolution))
            {
                return;
            }
            SpindleSpeed = n.ToString("0", CultureInfo.InvariantCulture);
            // Uses the unrounded n, so the feed is rounded only once.
            TableFeed = (feedPerRevolution * n).ToString("0", CultureInfo.InvariantCulture);
        }
    }
}
