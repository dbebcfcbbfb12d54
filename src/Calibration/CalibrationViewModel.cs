/*
 * Switches the calibration page between an XY and a Z measurement view, each with its own view
 * model built once in the constructor and reused. Tab taps go through TapClickExecute, which sets
 * CurrentTab and CurrentView, stops the previously started view through ViewActivator and starts
 * the new one. The lastView field carries that previous view from one switch to the next.
 * Appearing selects the XY tab the first time and restarts the current view after that, and
 * disappearing stops it. ProgressItemData is a change-notifying data holder, and
 * ButtonAttachedProperty fills a MessageBox from a button's axis values when its animation is off.
 */
using PrideTro.Helpers;
using PrideTro.Utils;
using Microsoft.Maui.Graphics;
using System.Collections.Concurrent;
using System.Windows.Input;

namespace PrideTro.Calibration;

public class ProgressItemData : PropertyChangeBase
{
    private string _Title;
    public string Title
    {
        get => _Title;
        set
        {
            // Each setter returns early on an equal value, so no PropertyChanged is raised for a
            // no-op assignment.
            if (string.Equals(_Title, value))
                return;
            _Title = value;
            OnPropertyChanged(nameof(Title));
        }
    }
    private int _Index;
    public int Index                      
   {
        get => _Index;
        set
        {
            if (_Index == value)
                return;
            _Index = value;
            OnPropertyChanged(nameof(Index));
        }
    }
    private string _Name;
    public string Name                      
    {
        get => _Name;
        set
        {
            if (string.Equals(_Name, value))
                return;
            _Name = value;
            OnPropertyChanged(nameof(Name));
        }
    }
    private bool _IsEnable;
    public bool IsEnable
    {
        get => _IsEnable;
        set
        {
            if (_IsEnable == value)
                return;
            _IsEnable = value;
            OnPropertyChanged(nameof(IsEnable));
        }
    }

    private Color _Color;
    public Color Color
    {
        get => _Color;
        set
        {
            if (Equals(_Color, value))
                return;
            _Color = value;
            OnPropertyChanged(nameof(Color));
        }
    }
    private double[] _Values;
    public double[] Values
    {
        get => _Values;
        set
        {
            // Equals on arrays compares references. Assigning a new array with the same contents
            // still notifies, while changing elements of the current array in place notifies
            // nothing.
            if (Equals(_Values, value))
                return;
            _Values = value;
            OnPropertyChanged(nameof(Values));
        }
    }
    private bool _PlayAnimation;
    public bool PlayAnimation
    {
        get => _PlayAnimation;
        set
        {
            if (_PlayAnimation == value)
                return;
            _PlayAnimation = value;
            OnPropertyChanged(nameof(PlayAnimation));
        }
    }
    private MeasureStyle _MeasureStyle;
    public MeasureStyle MeasureStyle
    {
        get => _MeasureStyle;
        set
        {
            if (_MeasureStyle == value)
                return;
            _MeasureStyle = value;
            OnPropertyChanged(nameof(MeasureStyle));
        }
    }
}
internal class CalibrationViewModel : PropertyChangeBase
{
    private string _PageTitle;
    public string PageTitle
    {
        get => _PageTitle;
        set
        {
            if (string.Equals(_PageTitle, value))
                return;
            _PageTitle = value;
            OnPropertyChanged(nameof(PageTitle));
        }
    }
    public ICommand AppearingCommand
    {
        // Each read returns a new Command instance, which is why the CurrentTab and CurrentView
        // setters raise PropertyChanged for the command properties: bindings then fetch fresh
        // commands.
        get => new Command<ElementEventObject>(AppearingExecute);
    }
    private string _CurrentTab;
    public string CurrentTab
    {
        get => _CurrentTab;
        set
        {
            if (string.Equals(_CurrentTab, value))
                return;

            _CurrentTab = value;
            OnPropertyChanged(nameof(AppearingCommand));
            OnPropertyChanged(nameof(TabClickCommand));
            OnPropertyChanged(nameof(CurrentTab));
        }
    }
    /// <summary>
    /// Holds the view started by the last tab switch so the next switch can stop it. It stays null
    /// until the first switch.
    /// </summary>
    private ContentView lastView;
    private ContentView _CurrentView;
    public ContentView CurrentView
    {
        get => _CurrentView;
        set
        {
            if (Equals(_CurrentView, value))
                return;

            _CurrentView = value;
            OnPropertyChanged(nameof(AppearingCommand));
            OnPropertyChanged(nameof(TabClickCommand));
            OnPropertyChanged(nameof(DisappearingCommand));
            OnPropertyChanged(nameof(CurrentView));
        }
    }

    private ContentView _XYMeasurePage;
    private ContentView _ZMeasurePage;
    private IDataCatcher _XYMeasureVM;
    private IDataCatcher _ZMeasureVM;
    /// <summary>
    /// The cast must succeed, because a non-App Application.Current gives null and the
    /// CurrentMachine access then throws.
    /// </summary>
    public CalibrationViewModel()
    {
        PageTitle = Resources.Localization.language.TitleCalibration
            + " - "
            + (Application.Current as App).CurrentMachine.Name;
        _XYMeasurePage = new XYMeasurePage();
        _XYMeasureVM = new XYMeasureViewModel();
        _XYMeasurePage.BindingContext = _XYMeasureVM;

        _ZMeasurePage = new ZMeasurePage();
        _ZMeasureVM = new ZMeasureViewModel();
        _ZMeasurePage.BindingContext = _ZMeasureVM;
        (_ZMeasurePage as ZMeasurePage).setBindingImage();
    }
    public ICommand TabClickCommand
    {
        get => new Command<string>(TapClickExecute);
    }
    public void TapClickExecute(string s)
    {
        // Tapping the already selected tab does nothing, so the active view is not stopped and
        // restarted.
        if (CurrentTab == s)
            return;
        
        CurrentTab = s;
        
        // An unknown tab string still changes CurrentTab but leaves CurrentView as it was. For
        // example, "Foo" from XY stops the XY page, keeps it as lastView and starts it again.
        if (s == "XYMeasure")
        {
            CurrentView = _XYMeasurePage;
        }
        if (s == "ZMeasure")
        {
            CurrentView = _ZMeasurePage;
        }
        // The previous view is stopped before the new one starts, and lastView is updated in
        // between so the next switch stops the right view.
        ViewActivator.Stop(lastView);
        lastView = CurrentView;
        ViewActivator.Start(CurrentView);
    }
    private void AppearingExecute(ElementEventObject obj)
    {
        // On the first appearance no view is selected yet, so the XY tab is chosen through the tab
        // path, which also starts it.
        if (CurrentView is null)
        {
            TapClickExecute("XYMeasure");
            return;
        }
        ViewActivator.Start(CurrentView);
    }
    public ICommand DisappearingCommand
    {
        get => new Command<ElementEventObject>(DisappearingExecute);
    }
    private void DisappearingExecute(ElementEventObject obj)
    {
        // lastView still refers to this view, so a later tab switch passes it to Stop again.
        ViewActivator.Stop(CurrentView);
    }
}
public class ButtonAttachedProperty : TriggerAction<CustomButton>
{
    protected override void Invoke(CustomButton sender)
    {
        // The message box is filled only when the button's animation is off. AxisValue must hold
        // at least three values, read in order as X, Y and Z.
        if (!sender.AnimationIsEnable)
        {
            MessageBox messageBox = new(false);

            messageBox.XYZAxisShowHide(sender.MeasureStyle);
            messageBox.XAxisValue = sender.AxisValue[0].ToString();
            messageBox.YAxisValue = sender.AxisValue[1].ToString();
            messageBox.ZAxisValue = sender.AxisValue[2].ToString();
            messageBox.PointName = sender.PointTitle;
        }
    }
}
