/*
 * Hosts three monitor tabs (program, axis and load), each a ContentView paired with its own
 * data-catcher view model that is created once in the constructor and reused. Clicking a tab
 * switches CurrentView, stops polling on the previously shown view and starts it on the new one
 * through ViewActivator. When the page appears, Start resumes the current view or, if none has
 * been chosen yet, selects the program tab. When the page disappears, Stop halts the current view.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;
using PrideTro.Helpers;
using PrideTro.Resources.Localization;
using PrideTro.Utils;
using PrideTro.Views;
using Platform = Microsoft.Maui.ApplicationModel.Platform;

namespace PrideTro.Monitor;

internal class MonitorViewModel : ViewModelBase, IDataCatcher
{
    #region 参数及对应方法

    /// <summary>
    /// Holds the view whose polling was last started by a tab click; it is null before the first
    /// click.
    /// </summary>
    private ContentView? lastView;

    private ContentView _axisPage;
    private ContentView _loadPage;
    private ContentView _programPage;

    private IDataCatcher _axisVM;
    private IDataCatcher _loadVM;
    private IDataCatcher _programVM;

    #endregion

    #region 属性绑定

    /// <summary>
    /// tr backs PageTitle and tt backs CurrentView.
    /// </summary>
    private string tr;
    private string currentTab;
    private ContentView tt;

    public string PageTitle
    {
        get => tr;
        set
        {
            if (tr == value)
                return;
            tr = value;
            OnPropertyChanged();
        }
    }

    public string CurrentTab
    {
        get => currentTab;
        set
        {
            if (currentTab == value)
                return;
            currentTab = value;
            // The command properties build a new Command on every get, so raising their change
            // makes bindings fetch fresh instances.
            OnPropertyChanged(nameof(TabClickCommand));
            OnPropertyChanged(nameof(AppearingCommand));
            OnPropertyChanged();
        }
    }

    public ContentView? CurrentView
    {
        get => tt;
        set
        {
            if (Equals(tt, value)) return;
            tt = value;
            OnPropertyChanged(nameof(TabClickCommand));
            OnPropertyChanged(nameof(AppearingCommand));
            OnPropertyChanged(nameof(DisappearingCommand));
            OnPropertyChanged();
        }
    }

    #endregion

    #region 公开的命令

    /// <summary>
    /// 上侧tab点击时激发
    /// </summary>
    public ICommand TabClickCommand => new Command<string>(TapClickExecute);

    /// <summary>
    /// 该界面加载的时候
    /// </summary>
    public Command<ElementEventObject> AppearingCommand =>
        new Command<ElementEventObject>(AppearingExecute);

    /// <summary>
    /// 该界面退出的时候
    /// </summary>
    public Command<ElementEventObject> DisappearingCommand =>
        new Command<ElementEventObject>(DisappearingExecute);

    #endregion

    public MonitorViewModel()
    {
        // Built once; if CurrentMachine is null the name part interpolates as an empty string.
        PageTitle =
            $"{language.TitleMonitor} - {((App)Application.Current).CurrentMachine?.Name}";
        _axisPage = new AxisPage();
        _axisVM = new AxisViewModel();
        _axisPage.BindingContext = _axisVM;


        _loadPage = new LoadPage();
        _loadVM = new LoadViewModel();
        _loadPage.BindingContext = _loadVM;


        _programPage = new ProgramPage();
        _programVM = new ProgramViewModel();
        _programPage.BindingContext = _programVM;
    }


    /// <summary>
    /// 点击切换上方tab
    /// </summary>
    /// <param name="s"></param>
    public void TapClickExecute(string s)
    {
        // A repeated click on the same tab returns early so the view's polling is not restarted.
        if (CurrentTab == s)
            return;
        CurrentTab = s;
        // Tab keys are resource property names such as "TitleProgram", not translated text; an
        // unmatched key leaves CurrentView as it was, but the stop and start below still run on
        // it.
        if (s == nameof(language.TitleProgram)) // 加工程序
        {
            CurrentView = _programPage;
        }

        if (s == nameof(language.TitleAxis)) // 轴信息
        {
            CurrentView = _axisPage;
        }

        if (s == nameof(language.TitleLoad)) // 负载信息
        {
            CurrentView = _loadPage;
        }

        // The old view is stopped before lastView is overwritten; otherwise it would never be
        // stopped.
        ViewActivator.Stop(lastView); // 停止上次监听
        lastView = CurrentView;
        ViewActivator.Start(CurrentView); // 开始里监听
    }


    private void AppearingExecute(ElementEventObject obj)
    {
        Start();
    }

    private void DisappearingExecute(ElementEventObject obj)
    {
        Stop();
    }

    /// <summary>
    /// 外部调用，启动监听任务
    /// </summary>
    public void Start()
    {
        // On first appearance there is no view yet; the tab click starts the program view itself,
        // and the return avoids starting it twice.
        if (CurrentView == null)
        {
            TapClickExecute(nameof(language.TitleProgram));
            return;
        }

        ViewActivator.Start(CurrentView);
    }

    /// <summary>
    /// 外部调用，关闭监听任务
    /// </summary>
    public void Stop() => ViewActivator.Stop(CurrentView);
}
