/*
 * Backs the startup page: supplies localized text, reports whether any machine is stored, and
 * exposes commands that navigate the app shell. The constructor sets HasMachine from the database,
 * then registers the route that OpenAppClicked needs.
 */
using PrideTro.Models;
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace PrideTro.LoadingPage.ViewModels
{
    internal class LoadingLanguageModel : ILanguage
    {
        public string AskAddMachine { get; set; } = Resources.Localization.language.AskAddMachine;
        public string AddMachine { get; set; } = Resources.Localization.language.AddMachine;
        public string SelectMachine { get; set; } = Resources.Localization.language.SelectMachine;
        public string AskSelectOperate { get; set; } = Resources.Localization.language.AskSelectOperate;
        public string TitleMachiningCal { get; set; } = Resources.Localization.language.TitleMachiningCal;
    }

    internal class LoadingPageViewModel : ViewModelBase
    {
        private bool _hasMachine;

        public LoadingPageViewModel()
        {
            Language = new LoadingLanguageModel();

            // Waits synchronously for the query so HasMachine is already set when the constructor
            // returns.
            var machines = App.Database.GetMachinesAsync().Result;
            HasMachine = machines.Count > 0;

            // OpenAppClicked navigates to this relative route name, which Shell can only resolve
            // once it is registered here.
            Routing.RegisterRoute("ProcessingConditionPage", typeof(ProcessingCondition.Views.ProcessingConditionPage));
        }

        public bool HasMachine
        {
            get => _hasMachine;
            set
            {
                // Skips the notification when the value is unchanged.
                if (_hasMachine != value)
                {
                    _hasMachine = value;
                    OnPropertyChanged(nameof(HasMachine));
                }
            }
        }

        /// <summary>
        /// The leading "//" makes an absolute route that replaces the navigation stack; each
        /// property read builds a new Command.
        /// </summary>
        public ICommand AddMachineClicked => new Command(async () =>
        {
            await Shell.Current.GoToAsync("//MachineRegistrationPage");
        });

        public ICommand OpenAppClicked => new Command(async () =>
        {
            await Shell.Current.GoToAsync("ProcessingConditionPage");
        });

        public ICommand SelectMachineCommand => new Command(async () =>
        {
            await Shell.Current.GoToAsync("//HomePage");
            // Runs after the navigation completes, opening the flyout over the home page.
            Shell.Current.FlyoutIsPresented = true;
        });
    }
}
