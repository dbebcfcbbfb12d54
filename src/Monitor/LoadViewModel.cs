/*
 * Polls a machine controller about once a second on a background task for spindle load and servo
 * axis values, and exposes them as a bindable list of load meters whose first entry is the
 * spindle. Start points the web API at the current machine's IP and launches the loop with a new
 * cancellation source; Stop cancels it. The loop has two phases that share the isMeterListBuilt
 * flag. Until that flag is set, each pass builds a new list of the spindle plus at most five servo
 * axes and replaces LoadMeters. After that, each pass only writes new percentages into the
 * existing entries by position.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using PrideTro.Resources.Localization;
using PrideTro.Utils;
using PrideTro.Views;

namespace PrideTro.Monitor;

/*
 * 说明：
 *
 * 涨知识：async修饰的任务，运行途中如果到await会暂停，回到调用该异步函数的地方继续执行，执行完回来await下面的部分
 *
 */

public class LoadViewModel : PropertyChangeBase, IDataCatcher
{
    /// <summary>
    /// True once the meter list is built; while false, each pass rebuilds it from the servo axes,
    /// and once true the passes only update the percentages.
    /// </summary>
    private bool isMeterListBuilt; // 标记 ：是否是刚刚打开机床监测页
    /// <summary>
    /// Replaced on every Start; Stop cancels whichever source was created last.
    /// </summary>
    private CancellationTokenSource? cancellationTokenSource;

    /// <summary>
    /// Its IP is assigned in Start before the polling loop makes any call.
    /// </summary>
    private INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();

    public LoadViewModel()
    {
        // Seeding one spindle entry makes LoadMeters[0] exist before the first pass writes the
        // spindle load into it.
        LoadMeters = new ObservableCollection<AxisLoadModel>()
        {
            new() { ItemName = language.SpindleLoad }
        };
    }


    private ObservableCollection<AxisLoadModel> _loadMeters;

    public ObservableCollection<AxisLoadModel> LoadMeters
    {
        get => _loadMeters;
        set
        {
            // ObservableCollection compares by reference, so assigning any new collection raises
            // the change notification and the view rebinds to the new list.
            if (Equals(_loadMeters, value))
            {
                return;
            }

            _loadMeters = value;
            OnPropertyChanged();
        }
    }


    /// <summary>
    /// 外部调用，启动监听任务
    /// </summary>
    public void Start()
    {
        var current = ((App)Application.Current).CurrentMachine;
        // 创建新Token
        cancellationTokenSource = new CancellationTokenSource();
        _webApi.IP = current.IP;
        // DoWork returns at once and the loop runs on a thread-pool thread.
        DoWork(cancellationTokenSource);
    }

    /// <summary>
    /// 外部调用，关闭监听任务
    /// </summary>
    public void Stop()
    {
        // The loop checks the token only at the top of each pass, so a pass already running
        // finishes, including its one-second delay.
        cancellationTokenSource?.Cancel();
    }

    /// <summary>
    /// 周期抓取数据的任务
    /// </summary>
    /// <param name="cts"></param>
    private void DoWork(CancellationTokenSource cts)
    {
        Task.Run(async () =>
        {
            // 让任务一直在执行
            while (!cts.IsCancellationRequested)
            {
                Console.WriteLine("Monitor:DoWork");
                if (!isMeterListBuilt)
                {
                    //首次打开则向控制器发一次请求获取所有的负载
                    ObservableCollection<AxisLoadModel> meters = [];
                    //获取主轴负载
                    meters.Add(new AxisLoadModel
                        { ItemName = language.SpindleLoad, Percentage = 0 });
                    // The spindle value goes onto the current LoadMeters[0], not onto meters;
                    // meters' own spindle entry stays at 0 until the next pass writes it.
                    var spindleLoad = _webApi.GetSpindleLoad().Result;
                    // A State of 0 counts as success; any other state leaves the displayed spindle
                    // value unchanged.
                    if (spindleLoad.State == 0)
                    {
                        LoadMeters[0].Percentage = spindleLoad.Values;
                    }

                    try
                    {
                        // Result blocks this pool thread until the controller answers; an
                        // exception thrown here is caught below and the flag stays false.
                        var servoCurrent = _webApi.GetServoCurrent().Result;
                        if (servoCurrent.State == 0)
                        {
                            var list = servoCurrent.Values.Select(value => new AxisLoadModel
                                { ItemName = value.Key, Percentage = value.Value })
                                .ToList();
                            //只需要显示前5个轴
                            int showNumber;
                            // The cap keeps at most five axes after the spindle, e.g. 7 reported
                            // axes give 5 meters and 3 reported axes give 3.
                            if (list.Count >= 5)
                            {
                                showNumber = 5;
                            }
                            else
                            {
                                showNumber = list.Count;
                            }

                            list.Take(showNumber).ToList()
                                .ForEach(item => meters.Add(item));
                            LoadMeters = meters;
                            // The flag is set only after a successful servo read, so later passes
                            // switch to in-place updates.
                            isMeterListBuilt = true;
                        }
                        else
                        {
                            // Leaving the flag false makes the next pass try to build the list
                            // again.
                            isMeterListBuilt = false;
                        }
                    }
                    catch
                    {
                        isMeterListBuilt = false;
                    }
                }

                // 抓伺服负载及电流
                else
                {
                    try
                    {
                        var spindleLoad = _webApi.GetSpindleLoad().Result;
                        if (spindleLoad.State == 0)
                        {
                            LoadMeters[0].Percentage = spindleLoad.Values;
                        }

                        var servoCurrent = _webApi.GetServoCurrent().Result;
                        if (servoCurrent.State == 0)
                        {
                            var list = servoCurrent.Values.Select(value => new AxisLoadModel
                                { ItemName = value.Key, Percentage = value.Value })
                                .ToList();
                            // Servo values are matched to meters by position, not by name; e.g.
                            // with 6 meters and 8 reported axes, indexes 1 to 5 are written and
                            // the last three values are dropped.
                            int index = 1;
                            //LoadMeters中第一个是主轴，跳过不处理，list中每个都是伺服数据
                            foreach (var item in list)
                            {
                                if (index > LoadMeters.Count - 1)
                                    break;
                                LoadMeters[index++].Percentage = item.Percentage;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors are only logged, and the loop continues with the next pass.
                        Console.WriteLine(e.ToString());
                    }
                }

                //1s执行一次
                await Task.Delay(1000);
            }
        });
    }
}
