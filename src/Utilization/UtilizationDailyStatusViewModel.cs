/*
 * Hosts a two-tab utilization screen for the machine currently selected in the app. It switches
 * between a daily-status view and a sub-utilization view, and each is built once with its own view
 * model. Appearing and disappearing events call Start and Stop, which start or stop the visible
 * view through ViewActivator. A tab tap swaps CurrentView, stopping the old view before starting
 * the new one. Start also launches a background fetch that rebuilds the shared shift list in
 * UtilizationSetting.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using PrideTro.Helpers;
using PrideTro.Models;
using PrideTro.Resources.Localization;
using PrideTro.Utils;
using Microsoft.Maui.Controls;

namespace PrideTro.Utilization
{
    internal class UtilizationDailyStatusViewModel : ViewModelBase, IDataCatcher
    {
        private INcLinkerWebApi webApi = NcLinkerWebApiFactory.CreateInstance();
        /// <summary>
        /// Holds the view started by the previous tab tap, so TapClickExecute can stop it before
        /// starting the next one.
        /// </summary>
        private ContentView lastView;
        private string? _pageTitle;
        private string? _currentTab;
        private ContentView? _currentView;
        private ContentView _dailystatusPage;
        private ContentView _subutilizationPage;
        private IDataCatcher _dailystatusVM;
        private IDataCatcher _subutilizationVM;


        public UtilizationDailyStatusViewModel()
        {
            // The address and title come from the machine selected when this view model is
            // constructed, and they are not updated afterwards.
            var machine = ((App)App.Current).CurrentMachine;
            webApi.IP = machine.IP;
            PageTitle = language.UtilizationTitle + " - " + ((App)App.Current).CurrentMachine.Name;

            // Both pages are created once here and reused on every tab switch.
            _dailystatusPage = new DailyStatusPage();
            _dailystatusVM = new DailyStatusViewModel();
            _dailystatusPage.BindingContext = _dailystatusVM;

            _subutilizationPage = new SubUtilizationPage();
            _subutilizationVM = new SubUtilizationViewModel();
            _subutilizationPage.BindingContext = _subutilizationVM;
        }

        public string? PageTitle
        {
            get => _pageTitle;
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public string? CurrentTab
        {
            get => _currentTab;
            set
            {
                if (string.Equals(_currentTab, value, StringComparison.Ordinal))
                {
                    return;
                }

                _currentTab = value;
                // Raising these notices makes bindings read the command properties again, and each
                // read returns a new Command instance.
                OnPropertyChanged(nameof(TabClickCommand));
                OnPropertyChanged(nameof(AppearingCommand));
                OnPropertyChanged(nameof(CurrentTab));
            }
        }

        public ContentView? CurrentView
        {
            get => _currentView;
            set
            {
                if (Equals(_currentView, value))
                {
                    return;
                }

                _currentView = value;
                OnPropertyChanged(nameof(TabClickCommand));
                OnPropertyChanged(nameof(AppearingCommand));
                OnPropertyChanged(nameof(DisappearingCommand));
                OnPropertyChanged(nameof(CurrentView));
            }
        }
        public ICommand TabClickCommand
        {
            get
            {
                return new Command<string>(TapClickExecute);
            }
        }
        public Command<ElementEventObject> AppearingCommand
        {
            get
            {
                return new Command<ElementEventObject>(AppearingExecute);
            }
        }

        public Command<ElementEventObject> DisappearingCommand
        {
            get
            {
                return new Command<ElementEventObject>(DisappearingExecute);
            }
        }

        public void TapClickExecute(string s)
        {
            // Tapping the tab already shown returns early, so its view is not stopped and
            // restarted.
            if (CurrentTab == s) { return; }
            CurrentTab = s;
            
            // Any other tab name leaves CurrentView unchanged, so after an earlier tap the same
            // view is stopped and then started again.
            if (s == "DailyStatus") CurrentView = _dailystatusPage;
            if (s == "Utilization") CurrentView = _subutilizationPage;
            // The outgoing view is stopped before lastView is overwritten, so it stops before the
            // incoming view starts.
            ViewActivator.Stop(lastView);
            lastView = CurrentView;
            ViewActivator.Start(CurrentView);
        }

        private void AppearingExecute(ElementEventObject obj)
        {
            Start();
        }
        private void DisappearingExecute(ElementEventObject obj)
        {
            Stop();
        }

        public void Start()
        {
            UtilizationSetting.IsGotShift = false;//進入頁面前重新載入班別名稱
            // The fetch runs in the background, so the view below starts before the shift list is
            // rebuilt and IsGotShift stays false until the fetch ends.
            UpdatePickerAndTarget();

            // On first appearance no tab is chosen yet, so the daily-status tab is selected, which
            // also starts its view.
            if (CurrentView == null)
            {
                TapClickExecute("DailyStatus");
                return;
            }
            ViewActivator.Start(CurrentView);
        }

        public void Stop()
        {
            // Only the visible view is stopped here, because the other page was stopped when the
            // tab last changed.
            ViewActivator.Stop(CurrentView);
        }
        private void UpdatePickerAndTarget()
        {
            //避免卡mainview 所以要thread   async是因為要await http要花時間
            _ = Task.Run(async () =>
            {
                //取得班次數
                var shiftNumber = await webApi.GetShiftNumber();
                // The two requests run one after the other on a pool thread, and the list changes
                // only when both report state 0.
                var workSetting = await webApi.GetWorkSetting();
                //HttpState Enum：Success=0
                if (shiftNumber.State == 0 && workSetting.State == 0)
                {
                    if (shiftNumber.Values > 0)
                    {
                        // The list is cleared only when a positive count arrived, so a failed or
                        // zero-shift response keeps the previous list.
                        UtilizationSetting.Shifts.Clear();
                        for (int i = 0; i < shiftNumber.Values; i++)
                        {
                            // Work-setting values are minutes from midnight: row i holds start and
                            // end of shift i, e.g. 480 and 1020 give "(08:00~17:00)". This assumes
                            // the array has at least shiftNumber.Values rows.
                            UtilizationSetting.Shifts.Add($"{language.Shift} {i + 1} " +
                                $"({(workSetting.Values[i, 0] / 60).ToString("D2")}:{(workSetting.Values[i, 0] % 60).ToString("D2")}~" +
                                $"{(workSetting.Values[i, 1] / 60).ToString("D2")}:{(workSetting.Values[i, 1] % 60).ToString("D2")})");
                        }
                        //設定預設選項，如果只有選項被清空，UI不會更動，所以只有被清空時，才保持UI的選項。Local var要限制在0~shiftNumber-1
                        if (UtilizationSetting.SelectedIndex == -1 || UtilizationSetting.SelectedIndex > shiftNumber.Values - 1)
                        {
                            // For example, with two shifts a saved index of 3 becomes 0, while an
                            // index of 1 is kept.
                            UtilizationSetting.SelectedIndex = 0;
                        }
                    }
                }
                // This flag is set even when a request fails or the count is zero, so it marks
                // that the attempt finished rather than that the list was refreshed.
                UtilizationSetting.IsGotShift = true;//完成存取班別與工作時間區間
            });
        }
    }
}
