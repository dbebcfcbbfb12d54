/*
 * Holds the captions of the flyout's machine-list actions, each read from the language resources
 * once, when the model is created.
 */
using PrideTro.Resources.Localization;

namespace PrideTro
{
    /// <summary>
    /// Captions of the flyout's machine list.
    /// </summary>
    internal class AppShellLanguageModel : ILanguage
    {
        public string Edit { get; set; } = language.StrEdit;

        public string Delete { get; set; } = language.StrDelete;

        public string Select { get; set; } = language.StrSelect;

        public string AddMachine { get; set; } = language.AddMachine;
    }
}
