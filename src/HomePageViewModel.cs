/*
 * Drives the home screen. It builds the app tiles, registers a Shell route for each tile's page,
 * and connects to the current machine whenever the page appears, the retry button is pressed or
 * the flyout publishes a new CurrentMachine. connectAttempt numbers each connection try, so a late
 * answer from a superseded or cancelled try is dropped. isConnected gates every tile tap unless
 * App.TestMode is set.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using DynamicToast;
using PrideTro.Models;
using PrideTro.Resources.Localization;

namespace PrideTro
{
    /// <summary>
    /// Captions bound by the home page, read from the language resources once when the model is
    /// built.
    /// </summary>
    class HomeLanguageModel : ILanguage
    {
        public string MsgUnableConnect { get; set; } = language.MsgUnableConnect;
        public string SelectMachine { get; set; } = language.SelectMachine;
        public string Reconnect { get; set; } = language.Reconnect;
        public string AskSelectMachine { get; set; } = language.AskSelectMachine;
        public string Connecting { get; set; } = language.Connecting;
    }

    /// <summary>
    /// Home: the app tiles, and the connection to the current machine, made each time the page
    /// appears or another machine is selected. A tile opens its page only while connected (or in
    /// test mode).
    /// </summary>
    class HomePageViewModel : ViewModelBase
    {
        private INcLinkerWebApi webApi = NcLinkerWebApiFactory.CreateInstance();
        private string pageTitle;
        private bool isConnected;
        private bool isConnectFail;
        private bool isMachineSelectMsgVsb;
        private bool isConnectingVsb;
        /// <summary>
        /// Sequence number of the latest connect try. Connect and ConnectCloseCommand both increase
        /// it, which makes any answer still pending stale.
        /// </summary>
        private int connectAttempt;

        public HomePageViewModel()
        {
            Language = new HomeLanguageModel();
            PageTitle = language.TitleHome;
            Apps = new ObservableCollection<AppItem>
            {
                NewApp(language.TitleMonitor, "\uf201", typeof(Monitor.MonitorPage)),
                NewApp(language.TitleToolOffset, "\uf0ad", typeof(ToolOffset.ToolOffsetPage)),
                NewApp(language.UtilizationTitle, "\uf080", typeof(Utilization.UtilizationDailyStatusPage)),
                NewApp("NC Times", "\uf017", typeof(NcTimes.NcTimesView)),
                NewApp(language.TitleQRCodeSearch, "\uf029", typeof(SearchProgramQRCodePage)),
                NewApp(language.TitleProgramImage, "\uf03e", typeof(ProgramImage.ProgramImageView)),
                NewApp("CCD", "\uf030", typeof(Ccd.Views.CcdPage)),
                NewApp(language.TitleVirtualPanel, "\uf11b", typeof(VirtualPanel.Views.VirtualPanelPage)),
                NewApp(language.TitleCalibration, "\uf545", typeof(Calibration.CalibrationPage)),
                NewApp(language.TitleKeyboard, "\uf11c", typeof(Views.KeyboardPage)),
            };
            foreach (var app in Apps)
            {
                // Each tile's route is its page type's bare name, for example "MonitorPage", which
                // AppClickCommand later hands to GoToAsync.
                Routing.RegisterRoute(app.AppPageType.Name, app.AppPageType);
            }
            // The message payload is ignored; Connect reads App.CurrentMachine instead.
            MessagingCenter.Subscribe<AppShellViewModel, MachineModel>(this, "CurrentMachine", (sender, machine) => Connect());
        }

        private static AppItem NewApp(string name, string glyph, Type page) => new()
        {
            AppName = name,
            AppIcon = new FontImageSource { FontFamily = "FontSolid", Glyph = glyph, Color = Colors.White },
            AppPageType = page,
        };

        public ObservableCollection<AppItem> Apps { get; }

        public string PageTitle { get => pageTitle; set => SetProperty(ref pageTitle, value); }

        public bool IsConnectFail { get => isConnectFail; set => SetProperty(ref isConnectFail, value); }

        public bool IsMachineSelectMsgVsb { get => isMachineSelectMsgVsb; set => SetProperty(ref isMachineSelectMsgVsb, value); }

        public bool IsConnectingVsb { get => isConnectingVsb; set => SetProperty(ref isConnectingVsb, value); }

        public ToastAction ShowToast { get; } = new ToastAction();

        /// <summary>
        /// AppearingCommand and ConnectCommand both start a new connect try, which supersedes any
        /// try still in flight.
        /// </summary>
        public ICommand AppearingCommand => new Command(Connect);

        public ICommand ConnectCommand => new Command(Connect);

        public ICommand SelectMachineCommand => new Command(() =>
        {
            IsConnectFail = false;
            Shell.Current.FlyoutIsPresented = true;
        });

        /// <summary>
        /// Gives up waiting for the machine: the answer of the attempt in progress is ignored.
        /// </summary>
        public ICommand ConnectCloseCommand => new Command(() =>
        {
            // Increasing the counter makes the pending Connect see a mismatch and return without
            // undoing the state set here.
            connectAttempt++;
            IsConnectingVsb = false;
            IsMachineSelectMsgVsb = true;
        });

        public ICommand AppClickCommand => new Command<AppItem>(async app =>
        {
            // Tiles stay closed until a connect try has succeeded. The flag is also reset to false
            // at the start of each new try.
            if (!isConnected && !App.TestMode)
            {
                ShowToast.ShowToastAction(DynamicToastTypes.Warning, language.MsgUnableConnect);
                return;
            }
            await Shell.Current.GoToAsync(app.AppPageType.Name);
        });

        /// <summary>
        /// Asks the current machine whether this phone is registered there; test mode needs no
        /// machine.
        /// </summary>
        private async void Connect()
        {
            var machine = (Application.Current as App).CurrentMachine;
            // attempt holds this try's number. Any later Connect or ConnectCloseCommand changes
            // connectAttempt and makes this result stale.
            var attempt = ++connectAttempt;
            IsConnectFail = false;
            // Test mode skips the network: no connecting view is shown and isConnected is left
            // unchanged. A null machine leaves the title ending in an empty name.
            if (App.TestMode)
            {
                IsMachineSelectMsgVsb = false;
                PageTitle = $"{language.TitleHome} - {machine?.Name}";
                return;
            }
            if (machine == null)
            {
                IsMachineSelectMsgVsb = true;
                return;
            }
            IsMachineSelectMsgVsb = false;
            IsConnectingVsb = true;
            // Cleared before the await, so tiles refuse taps while the answer is pending instead
            // of relying on the previous machine's state.
            isConnected = false;
            PageTitle = $"{language.TitleHome} - {machine.Name}";
            webApi.IP = machine.IP;
            var result = await webApi.Connect(DeviceInfo.Name, DeviceInfo.Model);
            // A newer try or a cancel happened while this call was waiting. Its state stands, so
            // this answer is discarded even if it succeeded.
            if (attempt != connectAttempt)
            {
                return;
            }
            IsConnectingVsb = false;
            // Connected only when the call succeeded (State 0) and the machine answered true. For
            // example, State 0 with false still shows the failure view.
            isConnected = result.State == 0 && result.Values;
            IsConnectFail = !isConnected;
        }
    }
}
