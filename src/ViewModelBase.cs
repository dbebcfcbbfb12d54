namespace PrideTro
{
    /// <summary>
    /// Marks a class that holds a page's localized captions.
    /// </summary>
    public interface ILanguage
    {
    }

    /// <summary>
    /// Base of the page view models: adds the page's captions as Language.
    /// </summary>
    public class ViewModelBase : PropertyChangeBase
    {
        private ILanguage language;

        public ILanguage Language
        {
            get => language;
            set => SetProperty(ref language, value);
        }
    }
}
