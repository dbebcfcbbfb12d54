/*
 * A MAUI view shown as a popup message for a calibration point. It exposes the point name, the X,
 * Y and Z values, an angle and a variable index as bindable string properties for the XAML to
 * display. The constructor sets two mode flags as opposites: IsYesNoMode and IsYesMode. The button
 * handlers raise ConfirmClicked or CancelClicked and then call CloseMessage, which the host
 * subscribes to so it can close the popup. XYZAxisShowHide chooses which axis and angle fields are
 * visible for a measurement style, and the angle also depends on the yes/no mode.
 */
using Microsoft.Maui.Controls;

namespace PrideTro.Calibration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MessageBox : ContentView
{
    #region  -----------Y N create ------------
    bool isYesNoMode;
    bool isYesMode;
    /// <summary>
    /// Raised by Yes_Clicked before the close request, so handlers run while the view is still
    /// shown.
    /// </summary>
    public event EventHandler<EventArgs> ConfirmClicked;

    public event EventHandler<EventArgs> CancelClicked;
    /// <summary>
    /// Invoked without a null check by every handler and by ClosePopupPage, so a subscriber must be
    /// attached before any button is tapped.
    /// </summary>
    public event System.Action CloseMessage;
    public bool IsYesNoMode
    { 
        get => isYesNoMode;
        set
        {
            if (isYesNoMode == value) return;
            isYesNoMode = value;
            OnPropertyChanged();
        }
    }
    public bool IsYesMode
    {
        get => isYesMode;
        set
        {
            if (isYesMode == value) return;
            isYesMode = value;
            OnPropertyChanged();
        }
    }
    
    /// <summary>
    /// Both flags are set after InitializeComponent so that bindings created by the XAML receive
    /// the change notifications. Passing true gives IsYesNoMode true and IsYesMode false.
    /// </summary>
    public MessageBox(bool isYesNoMode)
    {
        InitializeComponent();
        IsYesNoMode = isYesNoMode;
        IsYesMode = !isYesNoMode;
    }
    #endregion
    #region--------------Binding property------------
    // 点位坐标初始值
    public static readonly BindableProperty XAxisValueProperty =
        BindableProperty.Create(nameof(XAxisValue), typeof(string), typeof(MessageBox), "160.75");
    // 二位坐标X轴
    public string XAxisValue
    {
        // Like the other bindable properties here, the setter skips equal values and then raises a
        // further property-changed notification after SetValue.
        get => (string)GetValue(XAxisValueProperty);
        set
        {
            if (XAxisValue == value) return;
            SetValue(XAxisValueProperty, value);
            OnPropertyChanged();
        }
    }
    // 二位坐标Y轴
    public static readonly BindableProperty YAxisValueProperty =
        BindableProperty.Create(nameof(YAxisValue), typeof(string), typeof(MessageBox), "120.5");

    public string YAxisValue
    {
        get => (string)GetValue(YAxisValueProperty);
        set
        {
            if (YAxisValue == value) return;
            SetValue(YAxisValueProperty, value);
            OnPropertyChanged();
        }
    }
    // 三维坐标Z轴
    public static readonly BindableProperty ZAxisValueProperty =
        BindableProperty.Create(nameof(ZAxisValue), typeof(string), typeof(MessageBox), "120.5");

    public string ZAxisValue
    {
        get => (string)GetValue(ZAxisValueProperty);
        set
        {
            if (ZAxisValue == value) return;
            SetValue(ZAxisValueProperty, value);
            OnPropertyChanged();
        }
    }
    // 点位名
    public static readonly BindableProperty PointNameProperty =
        BindableProperty.Create(nameof(PointName), typeof(string), typeof(MessageBox), "Coordinate P1");
    //角度
    public static readonly BindableProperty AngleValueProperty =
        BindableProperty.Create(nameof(AngleValue), typeof(string), typeof(MessageBox), "-1");
    // 变量下标
    public static readonly BindableProperty VarNoProperty =
        BindableProperty.Create(nameof(VarNo), typeof(string), typeof(MessageBox), "-1");
    public string PointName
    {
        get => (string)GetValue(PointNameProperty);
        set
        {
            if (PointName == value) return;
            SetValue(PointNameProperty, value);
            OnPropertyChanged();
        }
    }
    public string AngleValue
    {
        get => (string)GetValue(AngleValueProperty);
        set
        {
            if (AngleValue == value) return;
            SetValue(AngleValueProperty, value);
            OnPropertyChanged();
        }
    }
      
    public string VarNo
    {
        // The stored index is wrapped for display. With the default "-1", this reads "#-1：".
        get => "#"+(string)GetValue(VarNoProperty)+"：";
        set
        {
            // The guard compares the wrapped text with the incoming value. A plain index like "3"
            // is therefore written again even when it is already stored.
            if (VarNo == value) return;
            SetValue(VarNoProperty, value);
            OnPropertyChanged();
        }
    }
    #endregion
    #region----------click methods------------
    /// <summary>
    /// Closes the popup without raising ConfirmClicked or CancelClicked.
    /// </summary>
    void Button_Clicked(System.Object sender, System.EventArgs e)
    {
        CloseMessage();
    }
    /// <summary>
    /// Confirm is reported first and the popup closes afterwards, so confirm handlers can still
    /// read the bound values.
    /// </summary>
    void Yes_Clicked(System.Object sender, System.EventArgs e)
    {
        ConfirmClicked?.Invoke(sender, e);
        CloseMessage();
    }

    void No_Clicked(System.Object sender, System.EventArgs e)
    {
        // Cancel is reported before the close request, in the same order as Yes_Clicked.
        CancelClicked?.Invoke(sender, e);
        CloseMessage();
    }
    public void ClosePopupPage()
    {
        CloseMessage();
    }
    #endregion
    #region--------可见性-----------
    /// <summary>
    /// The visibility flags start false, so all axis and angle fields are hidden until
    /// XYZAxisShowHide runs.
    /// </summary>
    bool xAxisShow;
    public bool XAxisShow
    {
        get => xAxisShow;
        set
        {
            if (xAxisShow == value) return;
            xAxisShow = value;
            OnPropertyChanged();
        }
    }
    bool yAxisShow;
    public bool YAxisShow
    {
        get => yAxisShow;
        set
        {
            if (yAxisShow == value) return;
            yAxisShow = value;
            OnPropertyChanged();
        }
    }
    bool zAxisShow;
    public bool ZAxisShow
    {
        get => zAxisShow;
        set
        {
            if (zAxisShow == value) return;
            zAxisShow = value;
            OnPropertyChanged();
        }
    }
   
    bool angleShow;
    public bool AngleShow
    {
        get => angleShow;
        set
        {
            if (angleShow == value) return;
            angleShow = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// 坐标轴和角度的显示和隐藏
    /// </summary>
    public void XYZAxisShowHide(MeasureStyle style)
    {

        // All four flags are cleared first, so flags left on by an earlier style do not linger. A
        // style with no case below leaves everything hidden.
        XAxisShow = false;
        YAxisShow = false;
        ZAxisShow = false;
        AngleShow= false;
        switch (style)
        {
            case MeasureStyle.X_Center:
                XAxisShow = true;
                break;
            case MeasureStyle.Y_Center:
                YAxisShow = true;
                break;
            case MeasureStyle.XY_CircleCenter:
                XAxisShow = true;
                YAxisShow = true;
                break;
            case MeasureStyle.X_Angle:
                // In yes/no mode, X_Angle shows only the angle. Otherwise it shows X and Y and no
                // angle.
                if (IsYesNoMode)
                {
                    AngleShow = true;
                }
                else
                {
                    XAxisShow = true;
                    YAxisShow = true;
                }
                break;
            // This case always shows X and Y, and adds the angle only in yes/no mode.
            // Corner_XAngle and RECTCorner_XAngle follow the same rule.
            case MeasureStyle.XY_Center_XAngle:
                XAxisShow = true;
                YAxisShow = true;
                if (IsYesNoMode)
                {
                    AngleShow = true;
                }
                break;
            case MeasureStyle.XY_Center:
                XAxisShow = true;
                YAxisShow = true;
                break;
            // The two corner styles show X and Y the same way as XY_Center and XY_CircleCenter.
            case MeasureStyle.Corner_Outside:
                XAxisShow = true;
                YAxisShow = true;
                break;
            case MeasureStyle.Corner_Inside:
                XAxisShow = true;
                YAxisShow = true;
                break;
            case MeasureStyle.Corner_XAngle:
                XAxisShow = true;
                YAxisShow = true;
                if (IsYesNoMode)
                {
                    AngleShow = true;
                   
                }
                break;
            case MeasureStyle.RECTCorner_XAngle:
                XAxisShow = true;
                YAxisShow = true;
                if (IsYesNoMode)
                    AngleShow = true;
                break;
            // Z_Position is the only style that shows the Z field, and it shows nothing else.
            case MeasureStyle.Z_Position:
                ZAxisShow = true;
                break;
        }
    }
    #endregion
    
}
