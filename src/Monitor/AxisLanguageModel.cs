/*
 * Supplies the axis monitor's panel captions; each property starts from the matching entry of the
 * localization resource `language` and can be replaced through its setter.
 */
using PrideTro.Resources.Localization;

namespace PrideTro.Monitor
{
    internal class AxisLanguageModel : ILanguage
    {
        public string MachinePosition { get; set; } = language.MachinePosition;

        public string ProgramPosition { get; set; } = language.ProgramPosition;
        public string RemainCommand { get; set; } = language.RemainCommand;
        public string RelativePosition { get; set; } = language.RelativePosition;
        public string WorkPosition { get; set; } = language.WorkPosition;
    }
}
