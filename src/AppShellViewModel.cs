/*
 * View model behind the app shell's flyout. It loads the stored machines from the local database
 * into Machines, refreshes each machine's light and cycle-time values from the web API when the
 * flyout opens, and exposes commands that navigate to the registration and settings pages, delete
 * machines, and pick the current machine. It reloads the list and selects the sent machine when
 * the registration view model publishes "UpdateMachineList", and it broadcasts "CurrentMachine"
 * whenever a selection is made.
 */
using System.Collections.ObjectModel;
using PrideTro.Models;
using PrideTro.MachineRegistration;
using System.Linq;

namespace PrideTro
{
    class AppShellViewModel : ViewModelBase
    {
        private ObservableCollection<MachineModel> machines;
        private MachineModel currentSelectMachine;
        INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();
        public AppShellViewModel()
        {
            // The list is reloaded before the sent machine is selected. Reading Result blocks the
            // calling thread until the database query finishes.
            MessagingCenter.Subscribe<MachineRegistrationViewModel, MachineModel>(this, "UpdateMachineList", (sender, model) =>
            {
                Machines = new ObservableCollection<MachineModel>(App.Database.GetMachinesAsync().Result);
                MachineSelectionChanged(model);
            });
            // The initial load also blocks on Result, so the constructor returns only once every
            // stored machine has been read.
            Machines = new ObservableCollection<MachineModel>(App.Database.GetMachinesAsync().Result);
            Language = new AppShellLanguageModel();
        }

        public ObservableCollection<MachineModel> Machines
        {
            get => this.machines;
            set
            {
                // A reload always builds a new collection, so this reference check never skips it,
                // and every reload raises the notifications below.
                if (object.Equals(this.machines, value))
                {
                    return;
                }
                this.machines = value;
                // The getter of OpenItemChangedCommand builds a new Command on each read, so this
                // notification makes bindings fetch a fresh command along with the new list.
                this.OnPropertyChanged(nameof(OpenItemChangedCommand));

                this.OnPropertyChanged(nameof(Machines));
            }
        }

        public MachineModel CurrentSelectMachine
        {
            get => this.currentSelectMachine;
            set
            {
                if (object.Equals(this.currentSelectMachine, value))
                {
                    return;
                }
                this.currentSelectMachine = value;
                this.OnPropertyChanged(nameof(CurrentSelectMachine));
            }
        }

        private bool _isFlyoutPresented;

        public bool IsFlyoutPresented
        {
            get { return _isFlyoutPresented; }
            set
            {
                if (_isFlyoutPresented == value)
                    return;

                _isFlyoutPresented = value;
                OnPropertyChanged();
                // This is called after the property notification. Because the refresh is async
                // void, the setter returns before any web call completes.
                OnIsFlyoutPresentedChanging(value);
            }
        }

        private async void OnIsFlyoutPresentedChanging(bool newValue)
        {
            if (newValue)
            {
                // Machines are polled one after another. The loop keeps enumerating the collection
                // it started with, even if Machines is replaced during an await.
                foreach (var item in Machines)
                {
                    var lightResults = await _webApi.GetLight(item.IP);
                    item.Light = lightResults.Values;
                    // The cycle time is fetched only when Light equals 1. Any other value clears
                    // CYCTime to an empty string instead.
                    if (item.Light == 1)
                    {
                        var cycleTimeResults = await _webApi.GetCycleTime(item.IP);
                        item.CYCTime = cycleTimeResults.Values;
                    }
                    else
                    {
                        item.CYCTime = "";
                    }
                }
            }
        }
        /// <summary>
        /// Each of these getters returns a new Command instance on every read.
        /// </summary>
        public Command<MachineModel> OpenItemChangedCommand => new Command<MachineModel>(ChangeOpenMachineItem);
        public Command<MachineModel> MachineSelectionChangedCommand => new Command<MachineModel>(MachineSelectionChanged);
        public Command AddMachineClicked => new Command(AddMachineClick);
        public Command MachineRegisterClickCommand => new(MachineRegisterClickExecute);
        public Command SettingsCommand => new(SettingsExecute);
        public Command<MachineModel> EditMachineClickCommand => new(EditMachineClickExecute);
        public Command<MachineModel> DeleteMachineClickCommand => new(DeleteMachineClickExecute);

        async void EditMachineClickExecute(MachineModel model)
        {
            // The flyout is closed only after navigation has finished.
            // Escaped parameters, because Shell decodes each value it hands on: "+" in a name
            // would become a space.
            await Shell.Current.GoToAsync("//MachineRegistrationPage", new Dictionary<string, object>
            {
                ["IP"] = model.IP,
                ["MachineName"] = Uri.EscapeDataString(model.Name),
                ["Register"] = RegisterMode.Modify.ToString(),
            });
            Shell.Current.FlyoutIsPresented = false;
        }

        async void DeleteMachineClickExecute(MachineModel model)
        {
            await App.Database.DeleteMachineAsync(model);
            // The list is rebuilt from the database after the delete, rather than removing the
            // item in memory.
            Machines = new ObservableCollection<MachineModel>(App.Database.GetMachinesAsync().Result);
        }

        async void MachineRegisterClickExecute()
        {
            // The Add mode is passed in the query string, while editing passes Modify in a
            // parameter dictionary.
            await Shell.Current.GoToAsync((string)$"//MachineRegistrationPage?Register={RegisterMode.Add}");
            Shell.Current.FlyoutIsPresented = false;
        }

        async void SettingsExecute()
        {
            await Shell.Current.GoToAsync($"//SettingsPage");
            Shell.Current.FlyoutIsPresented = false;
        }

        void AddMachineClick()
        {
            // This command only closes the flyout and does no navigation.
            Shell.Current.FlyoutIsPresented = false;
        }

        void ChangeOpenMachineItem(MachineModel swipedMachine)
        {
            // A null item is ignored, leaving every IsOpen flag unchanged.
            if (swipedMachine == null) return;

            // assign swiped machine item to true
            swipedMachine.IsOpen = true;

            // assign all the other items to false
            var otherMachines = Machines.Where(x => x != swipedMachine && x.IsOpen);

            foreach (var item in otherMachines)
            {
                item.IsOpen = false;
            }
        }

        void MachineSelectionChanged(MachineModel model)
        {
            if (model == null) return;
            
            // TestMode is cleared before the new machine is stored on App and announced, so
            // anything handling "CurrentMachine" sees it already false.
            App.TestMode = false;
            (Microsoft.Maui.Controls.Application.Current as App).CurrentMachine = model;
            MessagingCenter.Send(this, "CurrentMachine", model);
            Shell.Current.FlyoutIsPresented = false;
        }
    }
}
