/*
 * Localized texts for the QR code search page, set as the view model's Language; each is read from
 * the language resource when an instance is built.
 */
namespace PrideTro
{
    class SearchProgramQRCodeLanguageModel:ILanguage
    {
        /// <summary>
        /// Read once per instance, so a later culture change shows only in new instances.
        /// </summary>
        public string TitleQRCodeSearch { get; set; } = Resources.Localization.language.TitleQRCodeSearch;
        public string ExecuteProgram { get; set; } = Resources.Localization.language.ExecuteProgram;
        public string Scan { get; set; } = Resources.Localization.language.Scan;
        public string Scanning { get; set; } = Resources.Localization.language.Scanning;
        public string SearchPath { get; set; } = Resources.Localization.language.SearchPath;
        public string SearchFileName { get; set; } = Resources.Localization.language.SearchFileName;
        public string NoResult { get; set; } = Resources.Localization.language.NoResult;
    }
}
