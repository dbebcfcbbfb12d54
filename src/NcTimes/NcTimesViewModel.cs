/*
 * View model for a page listing a machine's date, clock and accumulated counter times. The
 * appearing command starts a background loop that polls the machine's web API about once a second
 * and writes the results into the TimeItems rows; the disappearing command cancels that loop. Rows
 * are filled by position, so the row order set up in Initialization must match the order of the
 * API calls in Start.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using PrideTro.NcTimes;
using PrideTro.Utils;
using System.Windows.Input;

namespace PrideTro.NcTimes
{
    /// <summary>
    /// One display row: a 1-based Index, a label and the formatted time text; setters raise change
    /// notifications only when the value actually changes.
    /// </summary>
    class TimeItemModel : ViewModelBase
    {
        private int index;
        public int Index
        {
            get => index;
            set
            {
                if (index == value) return;
                index = value;
                OnPropertyChanged();
            }
        }

        private string itemName;
        public string ItemName
        {
            get => itemName;
            set
            {
                if (string.Equals(itemName, value, StringComparison.Ordinal)) return;
                itemName = value;
                OnPropertyChanged();
            }
        }

        private string times;
        public string Times
        {
            get => times;
            set
            {
                if (string.Equals(times, value, StringComparison.Ordinal)) return;
                times = value;
                OnPropertyChanged();
            }
        }
    }

    class NcTimesViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by every poll; its IP is set from the current machine each time Start runs.
        /// </summary>
        private NcLinkerWebApi webApi = new ();
        private CancellationTokenSource tokenSource;
        private CancellationToken cancelToken;

        public NcTimesViewModel()
        {
            Initialization();
        }

        private ObservableCollection<TimeItemModel> timeItems;
        public ObservableCollection<TimeItemModel> TimeItems
        {
            get => timeItems;
            set
            {
                if (Equals(timeItems, value)) return;
                timeItems = value;
                OnPropertyChanged();
            }
        }

        private string title;
        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                OnPropertyChanged();
            }
        }

        public ICommand AppearingCommand
        {
            get
            {
                return new Command<ElementEventObject>(AppearingExecute);
            }
        }

        public ICommand DisappearingCommand
        {
            get
            {
                return new Command<ElementEventObject>(DisappearingExecute);
            }
        }

        /// <summary>
        /// Appearing執行時取得詳細資訊
        /// </summary>
        /// <param name="args"></param>
        private void AppearingExecute(ElementEventObject args)
        {
            Start();
        }

        /// <summary>
        /// Disappearing執行中止詳細資訊
        /// </summary>
        /// <param name="args"></param>
        private void DisappearingExecute(ElementEventObject args)
        {
            Stop();
        }

        private void Start()
        {
            // Reads the machine chosen app-wide at the moment the page appears.
            var machineIp = ((App)App.Current).CurrentMachine.IP;
            webApi.IP = machineIp;
            Title = $"累積時間 - {machineIp}";
            //Get全部狀態回圈
            tokenSource = new CancellationTokenSource();
            // The loop keeps the token it started with, so cancelling a tokenSource created by a
            // later Start does not affect this loop.
            var token = cancelToken = tokenSource.Token;
            _ = Task.Run(async () =>
            {
                // Cancellation is checked only here, so a pass already running finishes its
                // requests and the one-second wait before the loop ends.
                while (!token.IsCancellationRequested)
                {
                    //NC時間放前兩筆日期&時間
                    var getNcClockResult = await webApi.GetCurrentTime();
                    // Only a State of 0 updates the rows; otherwise rows 0 and 1 keep their
                    // previous text. Values[0..2] form the date and Values[3..5] the time, each
                    // joined with dots.
                    if (getNcClockResult.State == 0)
                    {
                        TimeItems[0].Times = $"{getNcClockResult.Values[0]}.{getNcClockResult.Values[1]}.{getNcClockResult.Values[2]}";
                        TimeItems[1].Times = $"{getNcClockResult.Values[3]}.{getNcClockResult.Values[4]}.{getNcClockResult.Values[5]}";
                    }

                    //其餘依序放
                    var getTimeTask1 = webApi.GetPowerOnMin();
                    var getTimeTask2 = webApi.GetAutoOpTime();
                    var getTimeTask3 = webApi.GetStartUpTime();
                    var getTimeTask4 = webApi.GetExt1Time();
                    var getTimeTask5 = webApi.GetExt2Time();
                    var getTimeTask6 = webApi.GetCycleTime2();
                    var getTimeTask7 = webApi.GetCuttingTime();

                    // WhenAll keeps task order, so results[0] belongs to GetPowerOnMin and
                    // results[6] to GetCuttingTime.
                    var results = await Task.WhenAll(new[] { getTimeTask1, getTimeTask2, getTimeTask3, getTimeTask4, getTimeTask5, getTimeTask6, getTimeTask7 });
                    // Row i takes results[i - 2]; with nine rows, i runs 2 to 8 and uses all seven
                    // results. A failed call leaves its row unchanged.
                    for (int i = 2; i < TimeItems.Count; i++)
                    {
                        if (results[i - 2].State != 0)
                        {
                            continue;
                        }

                        var itemTime = results[i - 2].Values;
                        // Values packs hhmmss as one integer: 335127 gives 33 h, 51 min, 27 s,
                        // shown as 33:51:27; d2 pads single digits, and hours over 99 print in
                        // full.
                        var hour = itemTime / 10000;
                        var min = (itemTime % 10000) / 100;
                        var sec = itemTime % 100;
                        var hourMinsSec = $"{hour:d2}:{min:d2}:{sec:d2}";
                        TimeItems[i].Times = hourMinsSec;
                    }

                    await Task.Delay(1000);
                }
            });
        }

        private void Stop()
        {
            // Only signals the token; the loop exits at its next check.
            tokenSource.Cancel();
        }

        /// <summary>
        /// Seeds nine rows with starting text shown until the first successful poll; the date and
        /// time rows start from the device clock.
        /// </summary>
        private void Initialization()
        {
            TimeItems = new ObservableCollection<TimeItemModel>()
            { 
                new TimeItemModel(){ Index =1 , ItemName =$"日期",Times = DateTime.Now.ToString("yyyy.MM.dd") },
                new TimeItemModel(){ Index =2 , ItemName ="時間",Times = DateTime.Now.ToString("HH:mm:ss")},
                new TimeItemModel(){ Index =3 , ItemName ="電源開啟",Times = "00:00:00"},
                new TimeItemModel(){ Index =4 , ItemName ="自動運轉",Times= "0:00:00"},
                new TimeItemModel(){ Index =5 , ItemName ="自動啟動",Times= "0:00:00"},
                new TimeItemModel(){ Index =6 , ItemName ="外部累積 1",Times= "33:51:27"},
                new TimeItemModel(){ Index =7 , ItemName ="外部累積 2",Times= "0:00:00"},
                new TimeItemModel(){ Index =8 , ItemName ="加工時間",Times = "0:00:00.00"},
                new TimeItemModel(){ Index =9 , ItemName ="Cut Time",Times ="0:00:00.00"},
            };
        }
    }
}
