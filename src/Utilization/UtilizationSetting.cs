using System.Collections.ObjectModel;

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
    }
}
