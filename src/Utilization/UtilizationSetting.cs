using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace PrideTro.Utilization
{
    /// <summary>
    /// The controller's shifts, shared by the utilization tabs: loaded once per visit of the page,
    /// and the shift that the operator chose.
    /// </summary>
    static class UtilizationSetting
    {
        public static bool IsGotShift { get; set; }

        public static ObservableCollection<string> Shifts { get; } = new();

        public static int SelectedIndex { get; set; } = -1;

        /// <summary>
        /// The start and end, in minutes from midnight, of a shift as its label shows them
        /// ("Shift 1 (08:00~17:00)"); a shift that ends past midnight ends at 24:00 here.
        /// </summary>
        public static (int Start, int End) ShiftMinutes(int index)
        {
            var match = Regex.Match(Shifts[index], @"\((\d+):(\d+)~(\d+):(\d+)\)");
            int Part(int group) => int.Parse(match.Groups[group].Value);
            var start = Part(1) * 60 + Part(2);
            var end = Part(3) * 60 + Part(4);
            return (start, end > start ? end : 24 * 60);
        }
    }
}
