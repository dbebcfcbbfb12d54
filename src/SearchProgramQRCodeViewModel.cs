/*
 * Drives the QR code program search: the operator ticks search folders, scans a code, and the
 * scanned text plus those folders goes to the machine's web API, whose matches are listed for
 * choosing. Scan is enabled only while at least one folder is ticked and no scan runs; a detected
 * code stops scanning and calls DoSearchAsync, which opens the result panel and sets CanCall by
 * whether anything matched. CallExecute asks the machine to select the chosen file and shows the
 * outcome as a toast. Appearing points the API at the current machine and checks camera
 * permission; back, close and disappearing all close the result panel.
 */
using BarcodeScanning;
using DynamicToast;
using PrideTro.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using localization = PrideTro.Resources.Localization;

namespace PrideTro
{
    class SearchProgramQRCodeViewModel : ViewModelBase, IDataCatcher
    {
        /// <summary>
        /// True while the camera should decode; part of CanScanExecute.
        /// </summary>
        private bool _isScaning;
        /// <summary>
        /// Gates CallCommand; false during a select request and after an empty search.
        /// </summary>
        private bool _canCall;
        private string _title;
        /// <summary>
        /// Starts empty, so Scan stays disabled until a folder is ticked.
        /// </summary>
        private List<string> _searchPath = new List<string>();
        private List<FileModel> _searchResult;
        /// <summary>
        /// One client per view model; its IP is reset on each appearing.
        /// </summary>
        private INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();
        private bool _isSearching;
        private ToastAction _showToastAction = new ToastAction();
        private FileModel _selectedProgram;
        private string _scanResult = "888";
        private bool _searchNoResult;
        private bool _isSearchPanelShow;
        public SearchProgramQRCodeViewModel()
        {
            Language = new SearchProgramQRCodeLanguageModel();
            SearchResult = new List<FileModel>();
        }

        /// <summary>
        /// Each read builds a new Command, so raising PropertyChanged for a command name makes a
        /// binding fetch a fresh instance whose can-execute check sees current state.
        /// </summary>
        public ICommand ScanCommand => new Command(ScanExecute, CanScanExecute);
        public ICommand CallCommand => new Command(CallExecute, CanCallExecute);
        public ICommand OnDetectedCommand => new Command(OnDetectedExecute);
        public ICommand PathTapCommand => new Command<object>(PathTapExecute);
        public ICommand CloseSearchCommand => new Command(CloseSearchExecute);
        public ICommand AppearingCommand => new Command(AppearingExecute);
        public ICommand DisappearingCommand => new Command(DisappearingExecute);
        public string Title
        {
            get => _title;
            set
            {
                // An unchanged value raises no notification; the other setters follow the same
                // rule.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ToastAction ShowToast
        {
            get => _showToastAction;
            set
            {
                if (Equals(_showToastAction, value))
                {
                    return;
                }
                _showToastAction = value;
                OnPropertyChanged(nameof(ShowToast));
            }
        }

        public List<FileModel> SearchResult
        {
            get => _searchResult;
            set
            {
                if (Equals(_searchResult, value))
                {
                    return;
                }
                _searchResult = value;
                OnPropertyChanged(nameof(SearchResult));
            }
        }

        public bool IsSearching
        {
            get => _isSearching;
            set
            {
                if (_isSearching == value)
                {
                    return;
                }
                _isSearching = value;
                OnPropertyChanged(nameof(IsSearching));
            }
        }

        public FileModel SelectedProgram
        {
            get => _selectedProgram;
            set
            {
                if (Equals(_selectedProgram, value))
                {
                    return;
                }
                _selectedProgram = value;
                OnPropertyChanged(nameof(SelectedProgram));
            }
        }

        public string ScanResult
        {
            get => _scanResult;
            set
            {
                if (string.Equals(_scanResult, value, StringComparison.Ordinal))
                {
                    return;
                }
                _scanResult = value;
                OnPropertyChanged(nameof(ScanResult));
            }
        }

        public bool SearchNoResult
        {
            get => _searchNoResult;
            set
            {
                if (_searchNoResult == value)
                {
                    return;
                }
                _searchNoResult = value;
                OnPropertyChanged(nameof(SearchNoResult));
            }
        }

        public bool IsSearchPanelShow
        {
            get => _isSearchPanelShow;
            set
            {
                if (_isSearchPanelShow == value)
                {
                    return;
                }
                _isSearchPanelShow = value;
                // The command names are raised too so bound controls take fresh commands when the
                // panel opens or closes.
                OnPropertyChanged(nameof(CloseSearchCommand));
                OnPropertyChanged(nameof(DisappearingCommand));
                OnPropertyChanged(nameof(IsSearchPanelShow));
            }
        }

        public List<string> SearchPath
        {
            get => _searchPath;
            set
            {
                // Equals compares List references here, so a setter call with the same list object
                // does nothing; PathTapExecute relies on this.
                if (Equals(_searchPath, value))
                {
                    return;
                }
                _searchPath = value;
                OnPropertyChanged(nameof(ScanCommand));
                OnPropertyChanged(nameof(PathTapCommand));
                OnPropertyChanged(nameof(SearchPath));
                ((Command)ScanCommand).ChangeCanExecute();
            }
        }

        public bool IsScaning
        {
            get { return _isScaning; }
            set
            {
                if (_isScaning == value)
                {
                    return;
                }
                SetProperty(ref _isScaning, value);
                // CanExecuteChanged updates bound controls, so it is raised on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ((Command)ScanCommand).ChangeCanExecute();
                });
                OnPropertyChanged(nameof(ScanCommand));
            }
        }

        public bool CanCall
        {
            get => _canCall;
            set
            {
                if (_canCall == value)
                {
                    return;
                }
                SetProperty(ref _canCall, value);
                ((Command)CallCommand).ChangeCanExecute();
                
                OnPropertyChanged(nameof(CallCommand));
            }
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// True means the press was used to close the result panel; false leaves back handling to
        /// the caller.
        /// </summary>
        public bool BackButtonPress()
        {
            if (IsSearchPanelShow)
            {
                IsSearchPanelShow = false;
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Sets the panel and busy flags before awaiting so the page shows a searching state while
        /// the request runs.
        /// </summary>
        public async Task DoSearchAsync(string scanResult)
        {
            IsSearchPanelShow = true;
            IsSearching = true;
            SearchNoResult = false;

            ScanResult = scanResult;
            var result = await _webApi.SearchProgram<List<FileModel>>(scanResult, SearchPath);
            // A new list each time gives SearchResult a new reference, so the bound list refreshes
            // even if the matches are equal.
            List<FileModel> searchResult = new List<FileModel>();
            // Null and empty Values both take the else branch; for example, two matches enable
            // Call and show both, zero shows the no-result message.
            if (result.Values?.Count > 0)
            {
                CanCall = true;
                foreach (var item in result.Values)
                {
                    searchResult.Add(item);
                }
                SearchResult = searchResult;
                IsSearching = false;
            }
            else
            {
                // Nothing found: the earlier result must not stay executable.
                CanCall = false;
                SelectedProgram = null;
                SearchResult = searchResult;
                IsSearching = false;
                SearchNoResult = true;
            }
        }

        private async void AppearingExecute()
        {
            // CurrentMachine must be set before this page appears; its IP and Name feed the API
            // and title.
            MachineModel machineModel = ((App)Application.Current).CurrentMachine;
            _webApi.IP = machineModel.IP;
            Title = localization.language.TitleQRCodeSearch + " - " + machineModel.Name;

            // Without camera permission a warning shows for two seconds, then the shell goes to
            // the home route.
            if (!await Methods.AskForRequiredPermissionAsync())
            {
                ShowToast.ShowToastAction(DynamicToastTypes.Warning, "Need Camera Permission");
                await Task.Delay(2000);
                await Shell.Current.GoToAsync($"//{nameof(HomePage)}");

            }
        }

        private void DisappearingExecute()
        {
            // Closes the result panel so it is not open when the page is shown again.
            BackButtonPress();
        }

        private void ScanExecute()
        {
            // Test mode skips the camera: a made-up result with raw value Test runs the same path
            // as a real detection.
            if (App.TestMode)
            {
                OnDetectedExecute(new BarcodeResult[] { new BarcodeResult() { RawValue = "Test" } });
            }
            else
            {
                //switch to command bindable
                IsScaning = true;
            }
        }

        private bool CanScanExecute()
        {
            // Example: with no folder ticked, Count is 0 and Scan stays disabled even when not
            // scanning.
            return !IsScaning && SearchPath.Count > 0;
        }
        private async void CallExecute()
        {
            // With no program chosen there is nothing to send.
            if (SelectedProgram == null) return;
            // Disabled while the request runs so a second select cannot be sent; re-enabled
            // whatever the reply.
            CanCall = false;
            var response = await _webApi.SelectProgram(SelectedProgram.filePath, SelectedProgram.fileName);
            // State 0 is treated as success; any other value shows Fail.
            if (response.State == 0)
            {
                ShowToast.ShowToastAction(DynamicToastTypes.Success, "Success");
            }
            else
            {
                ShowToast.ShowToastAction(DynamicToastTypes.Error, "Fail");
            }
            CanCall = true;
        }
        private bool CanCallExecute()
        {
            return CanCall;
        }
        private async void OnDetectedExecute(object obj)
        {

            // Anything but a non-empty BarcodeResult array is ignored; when several codes are
            // read, only the first is searched.
            if (obj is BarcodeResult[] results && results.Length > 0)
            {
                // One code per scan: the camera goes off, and Scan can be pressed again.
                IsScaning = false;
                var result = results[0].RawValue;
                await DoSearchAsync(result);
            }
        }

        private async void OnDetectExecute(BarcodeResult[] args)
        {
            if (args.Length >= 2)
            {
                ShowToast.ShowToastAction(DynamicToastTypes.Warning, "More than one QRCode");
            }

            if (args.Length == 1)
            {
                await DoSearchAsync(args[0].DisplayValue);
            }
            else
            {
                IsScaning = true;
            }
        }

        private void PathTapExecute(object sender)
        {
            // Only a CheckItemControl with a non-empty MyTag changes the folders; each tap toggles
            // that tag in or out.
            CheckItemControl checkItem = sender as CheckItemControl;

            if (checkItem != null)
            {
                string checkItemValue = checkItem.MyTag;

                if (!string.IsNullOrEmpty(checkItemValue))
                {
                    if (SearchPath.Contains(checkItemValue))
                    {
                        SearchPath.Remove(checkItemValue);
                    }
                    else
                    {
                        SearchPath.Add(checkItemValue);
                    }
                    // The copy gives the setter a new reference, which raises the notifications
                    // and rechecks Scan; editing in place alone would not.
                    SearchPath = SearchPath.ToList();
                }
            }
        }

        private void CloseSearchExecute()
        {
           // Same as back: closes the result panel.
           BackButtonPress();
        }
    }
}
