/*
 * Holds the machine registration screen's localized strings as bindable properties. Each one is
 * copied once from the matching language entry when an instance is created, and Ok and Cancel read
 * StrOk and StrCancel.
 */
using PrideTro.Resources.Localization;

namespace PrideTro.MachineRegistration;
internal class MachineRegistrationLanguageModel : ILanguage
{
    public string MachineName { get; set; } = language.MachineName;

    public string MatchCode { get; set; } = language.MatchCode;

    public string MatchCodeScan { get; set; } = language.MatchCodeScan;

    public string Authenticating { get; set; } = language.Authenticating;

    public string Success { get; set; } = language.Success;

    public string Fail { get; set; } = language.Fail;

    public string Ok { get; set; } = language.StrOk;

    public string Cancel { get; set; } = language.StrCancel;
    public string MachineRegistration { get; set; } = language.MachineRegistration;
}
