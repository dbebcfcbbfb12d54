/*
 * Polls the controller about once a second on a background task for main and sub program info, a
 * block of program lines, the cycle time and the control mode, and publishes each through a
 * bindable property. Start sets the API's IP from the current machine and launches the loop with a
 * new cancellation source; Stop cancels it. Each reading is applied only when its State is 0, so a
 * failed call leaves the previous value on screen.
 */
using PrideTro.Utils;
using PrideTro.Views;
using Microsoft.Maui.Layouts;
using Platform = Microsoft.Maui.ApplicationModel.Platform;

namespace PrideTro.Monitor;

internal class ProgramViewModel : ViewModelBase, IDataCatcher
{
    #region 参数及对应方法

    private CancellationTokenSource? cancellationTokenSource;

    /// <summary>
    /// 标记位，间断的时候查一下
    /// </summary>
    private int count = 0;

    private string cYCTime;
    private bool cSC;
    private bool sSS;
    private List<NcCodeLineModel> ncCode;
    private ONBPModel oNBPMain;

    private ONBPModel oNBPSub;


    /// <summary>
    /// Its IP is set in Start before GetData begins polling.
    /// </summary>
    private INcLinkerWebApi _webApi = NcLinkerWebApiFactory.CreateInstance();

    #endregion

    #region 属性绑定

    public string CYCTime
    {
        get => cYCTime;
        set
        {
            if (cYCTime == value)
                return;
            cYCTime = value;
            OnPropertyChanged();
        }
    }

    public bool CSC
    {
        get => cSC;
        set
        {
            if (cSC == value)
                return;
            cSC = value;
            OnPropertyChanged();
        }
    }

    public bool SSS
    {
        get => sSS;
        set
        {
            if (sSS == value)
                return;
            sSS = value;
            OnPropertyChanged();
        }
    }

    public List<NcCodeLineModel> NcCode
    {
        get => ncCode;
        set
        {
            if (Equals(ncCode, value))
            {
                return;
            }

            ncCode = value;
            OnPropertyChanged();
        }
    }

    public ONBPModel ONBPMain
    {
        get => oNBPMain;
        set
        {
            if (Equals(oNBPMain, value))
            {
                return;
            }

            oNBPMain = value;
            OnPropertyChanged();
        }
    }

    public ONBPModel ONBPSub
    {
        get => oNBPSub;
        set
        {
            if (Equals(oNBPSub, value))
                return;
            oNBPSub = value;
            OnPropertyChanged();
        }
    }

    #endregion

    public ProgramViewModel()
    {
        // Starts as an empty list so the bound view has no null list before the first poll.
        NcCode = new List<NcCodeLineModel>();
    }

    private void GetData(CancellationTokenSource cts)
    {
        count++;
        Task.Run(() =>
        {
            while (!cts.IsCancellationRequested)
            {
                // Calls run one after another, and each Result blocks the pool thread until the
                // controller answers.
                var mainProgram = _webApi.GetCurrentMainPrgInfo().Result;
                if (mainProgram.State == 0)
                {
                    ONBPMain = mainProgram.Values;
                }

                var subProgram = _webApi.GetCurrentSubPrgInfo().Result;
                if (subProgram.State == 0)
                {
                    ONBPSub = subProgram.Values;
                }

                // Asks for a block of 16 program lines.
                var programBlock = _webApi.GetCurrentPrgBlock(16).Result;
                if (programBlock.State == 0)
                {
                    var lst = programBlock.Values
                        .Select(line => new NcCodeLineModel()
                        {
                            myText = line
                        }).ToList();
                    // Only the second line (index 1) gets the highlight colour; with 0 or 1 lines
                    // returned, no line is highlighted.
                    if (lst is { Count: >= 2 })
                    {
                        lst[1].myBackgroundColor = Color.FromHex("#1F73B2");
                    }

                    // A new list instance fails the reference Equals check in the setter, so every
                    // successful poll raises the change notification.
                    NcCode = lst;
                }


                var cycleTime = _webApi.GetCycleTime().Result;
                if (cycleTime.State == 0)
                {
                    CYCTime = cycleTime.Values;
                }


                var controlMode = _webApi.GetNCControlMode().Result;
                if (controlMode.State == 0)
                {
                    string mode = controlMode.Values;
                    // Substring tests let both flags be true when the mode string contains both
                    // markers.
                    SSS = mode.Contains("SSS");
                    CSC = mode.Contains("CSC");
                }

                // Cancellation is seen only at the top of the loop, so Stop takes effect after the
                // current pass and this sleep finish.
                Thread.Sleep(1000);
            }
        });
    }

    public void Start()
    {
        var current = ((App)Application.Current).CurrentMachine;
        _webApi.IP = current.IP;

        // 创建新Token
        cancellationTokenSource = new CancellationTokenSource();

        GetData(cancellationTokenSource);
    }

    public void Stop()
    {
        cancellationTokenSource?.Cancel();
    }
}
