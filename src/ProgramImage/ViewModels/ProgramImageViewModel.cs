/*
 * Switches between one ProgramImageTabView per ImagePath value. Each view is made once, with its
 * own view model, and kept, so a tab that is returned to keeps its list until it reloads.
 * TabClickExecute stops the shown tab before showing and starting the new one.
 */
using System.Windows.Input;
using PrideTro.Helpers;
using PrideTro.Resources.Localization;
using PrideTro.Utils;
using static PrideTro.ProgramImage.Models.ProgramModel;

namespace PrideTro.ProgramImage.ViewModels;

/// <summary>
/// The Program image page: an HD and a MEM tab; as on the monitor, the first appearance opens
/// HD, only the shown tab is started, and leaving the page stops it.
/// </summary>
internal class ProgramImageViewModel : ViewModelBase
{
    private readonly Dictionary<string, ContentView> tabs;
    private string pageTitle;
    private string currentTab;
    private ContentView currentView;

    public ProgramImageViewModel()
    {
        PageTitle = $"{language.TitleProgramImage} - {((App)Application.Current).CurrentMachine.Name}";
        // Keyed by the enum names, HD and MEM; the tab string a click passes in is looked up here.
        tabs = Enum.GetValues<ImagePath>().ToDictionary(
            path => path.ToString(),
            path => (ContentView)new ProgramImageTabView { BindingContext = new ProgramImageTabViewModel(path) });
    }

    public string PageTitle { get => pageTitle; set => SetProperty(ref pageTitle, value); }

    public string CurrentTab { get => currentTab; set => SetProperty(ref currentTab, value); }

    public ContentView CurrentView { get => currentView; set => SetProperty(ref currentView, value); }

    public ICommand TabClickCommand => new Command<string>(TabClickExecute);

    public ICommand AppearingCommand => new Command<ElementEventObject>(_ =>
    {
        // A null CurrentView marks the first appearance; later appearances restart the tab that
        // was shown.
        if (CurrentView == null) TabClickExecute(nameof(ImagePath.HD));
        else ViewActivator.Start(CurrentView);
    });

    public ICommand DisappearingCommand => new Command<ElementEventObject>(_ => ViewActivator.Stop(CurrentView));

    private void TabClickExecute(string tab)
    {
        // Clicking the tab already shown, or a name that is not a key, changes nothing.
        if (CurrentTab == tab || !tabs.TryGetValue(tab, out var view)) return;
        ViewActivator.Stop(CurrentView);
        CurrentTab = tab;
        CurrentView = view;
        ViewActivator.Start(CurrentView);
    }
}
